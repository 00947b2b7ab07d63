/// <summary>
/// Two states: Idling, the default zero, and Attacking, one.
/// </summary>
public enum aiState
{
	Idling,
	Attacking
}
