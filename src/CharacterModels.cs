/// <summary>
/// 3D character models (bunny with or without a vehicle), loaded by name.
/// </summary>
public enum CharacterModels
{
	Bunny,
	BunnyWings,
	BunnyBook,
	BunnyCarpet,
	BunnyHelicopter,
	BroomBunny,
	BunnyHoverboard,
	RocketBunny,
	DragonBunny,
	Boy,
	ATV,
	JetPack,
	TimeMachine,
	BMV2_Rabbit_Bicycle,
	BMV2_Rabbit_Broom,
	BMV2_Rabbit_Dragonfly,
	BMV2_Rabbit_FlyingCushion,
	BMV2_Rabbit_Hoverboard,
	BMV2_Rabbit_Jetpack,
	BMV2_Rabbit_MagicBook,
	BMV2_Rabbit_MagicCarpet,
	BMV2_Rabbit_Rocket
}
