/// <summary>
/// Two paces: Walking with value zero and Running with one.
/// </summary>
public enum PaceMode
{
	Walking,
	Running
}
