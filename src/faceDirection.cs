/// <summary>
/// The same -1 / 1 facing that FacingControl uses.
/// </summary>
public enum faceDirection
{
	left = -1,
	right = 1
}
