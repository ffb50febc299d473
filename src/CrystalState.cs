/// <summary>
/// The three states a HUD crystal shows: active, inactive, empty.
/// </summary>
public enum CrystalState
{
	Active,
	Inactive,
	Empty
}
