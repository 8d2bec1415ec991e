// Stand-in for the Facebook SDK's FacebookDelegate: a Graph API callback.
public delegate void FacebookDelegate(FBResult result);
