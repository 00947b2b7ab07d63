/// <summary>
/// Rugby is 0: ArenaManager tells the Rugby challenge's respawning bots by (int)Type == 0.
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
