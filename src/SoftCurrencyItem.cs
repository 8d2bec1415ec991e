/// <summary>
/// Items bought with carrots; price assets are named after the members.
/// </summary>
public enum SoftCurrencyItem
{
	NONE,
	INVALID_ITEM,
	BunnyWings,
	BunnyBook,
	BunnyCarpet,
	BunnyHelicopter,
	BroomBunny,
	BunnyHoverboard,
	RocketBunny,
	DragonBunny,
	FlamesSkin,
	HeartsSkin,
	PirateSkin,
	SpotsSkin,
	StripeSkin,
	VillainMaskSkin,
	WindSuitSkin,
	ATV,
	JetPack,
	TimeMachine
}
