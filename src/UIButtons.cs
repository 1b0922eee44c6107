/// <summary>
/// Names seven UI buttons, with the default values 0 for Magneto through 6 for Progress.
/// </summary>
public enum UIButtons
{
	Magneto,
	Wiki,
	Upgrades,
	CatShop,
	CrystalShop,
	Settings,
	Progress
}
