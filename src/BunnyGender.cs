/// <summary>
/// Bunny body textures, loaded from Resources "BunnyGender/" by name.
/// </summary>
public enum BunnyGender
{
	BoyBunny,
	GirlBunny,
	Male,
	Hero
}
