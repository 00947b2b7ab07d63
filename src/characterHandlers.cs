/// <summary>
/// Two handlers: P1, the default zero, and bot, valued one.
/// </summary>
public enum characterHandlers
{
	P1,
	bot
}
