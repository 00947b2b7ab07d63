/// <summary>
/// The four warriors are 0..3 and index globalValues.characterPrefabs and the HUD portraits; None
/// leaves a slot empty and Any draws one of the four.
/// </summary>
public enum RumbleWarrior
{
	Spartacus,
	Thor,
	Wukong,
	Rugby,
	None,
	Any
}
