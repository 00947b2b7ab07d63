/// <summary>
/// The particle systems of a cast: fxID and fxGroundID index avatarController.myParticleSystems, and
/// a fxGroundID of -1 means the cast has no ground effect.
/// </summary>
public class CastVFX
{
	public int fxID;
	public int fxGroundID = -1;
}
