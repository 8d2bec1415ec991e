/// <summary>
/// Rewards handed out by GameManager.RewardPlayer.
/// </summary>
public enum RewardID
{
	SubscribeNewsletter,
	LinkFacebook,
	LinkTwitter,
	LinkGooglePlus,
	ShareApp,
	ShareScore
}
