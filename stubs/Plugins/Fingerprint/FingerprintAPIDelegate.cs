// Stand-in for the Fingerprint SDK's FingerprintAPIDelegate: turns a callback JSON {"method": name, ...} into a call.
using SimpleJSON;

public abstract class FingerprintAPIDelegate
{
    public abstract void onLoginComplete();
    public abstract void onUIOpen();
    public abstract void onUIComplete(string mode);
    public abstract void onUploadComplete(int uploadID, bool success, string url);
    public abstract string onResolve(string dataID, JSONNode server, JSONNode client);
    public abstract void onSendMessageResponse(JSONNode data);
    public abstract void onGameUpdate(JSONNode game);
    public abstract void onLoading(bool loading);
    public abstract void onParentGate(bool isParent, JSONNode details);

    public void processCallback(string data)
    {
        JSONNode n = JSON.Parse(data);
        if (n == null) return;
        switch (n["method"].Value)
        {
            case "onLoginComplete": onLoginComplete(); break;
            case "onUIOpen": onUIOpen(); break;
            case "onUIComplete": onUIComplete(n["mode"].Value); break;
            case "onUploadComplete": onUploadComplete(int.TryParse(n["uploadID"].Value, out int id) ? id : 0, n["success"].Value == "true", n["url"].Value); break;
            case "onResolve": onResolve(n["dataID"].Value, n["server"], n["client"]); break;
            case "onSendMessageResponse": onSendMessageResponse(n["data"]); break;
            case "onGameUpdate": onGameUpdate(n["game"]); break;
            case "onLoading": onLoading(n["loading"].Value == "true"); break;
            case "onParentGate": onParentGate(n["isParent"].Value == "true", n["details"]); break;
        }
    }
}
