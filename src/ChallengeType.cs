/// <summary>
/// The kinds of challenge: seven, from Rugby at zero to General.
/// </summary>
public enum ChallengeType
{
	Rugby,
	TargetSmash,
	RumbleArena,
	Drone,
	Survival,
	Showcase,
	General
}
