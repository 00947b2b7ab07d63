/*
 * Keeps shared match and session state in static fields, so any script can read and write it
 * without a reference. Because the fields are static, the values persist across scene loads rather
 * than resetting with each scene.
 */
using UnityEngine;

public class globalValues : MonoBehaviour
{
 
	public static Vector2 inputVelocity;
	public static GameObject[] characterPrefabs;
	public static RumbleWarrior[] Warriors;
	public static characterHandlers[] WarriorTypes;
	public static int[] WarriorLives;
	public static float[] WarriorDifficulties;
	public static int[] WarriorTeams;
	public static int[] WarriorTextures;		
	public static GameObject[] matchCharacters;
	
	public static float[] damagePercentage;
	public static GameState currentGameState;
	public static GameMode currentGameMode;
	
	public static int spawnRate;
	public static bool ForceTips = false;
	public static bool HighQuality;
	public static float MusicVolume;
 
    public static int newUnlockedChallengeID = -1;

	public static bool SessionLoginRequested = false;
 
}
