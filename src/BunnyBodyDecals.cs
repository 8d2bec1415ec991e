/// <summary>
/// Bunny skins, loaded from Resources "BunnySkins/" by name; the twelve skins are cast from 0..11.
/// </summary>
public enum BunnyBodyDecals
{
	Blank,
	Giraffe,
	Square,
	Stripe,
	Spots,
	WindSuit,
	Star,
	Flames,
	Heart,
	Flower,
	Pirate,
	VillainMask,
	INVALID_SKIN
}
