/*
 * Asset holding one challenge's definition: identity, type, spawn settings, per-slot warrior setup
 * and star time limits.
 */
using UnityEngine;

[System.Serializable]
public class ChallengeSettings : ScriptableObject
{
	public int ID;

	public string AndroidID;

	public ChallengeType Type;

	public string stageName;

	public string challengeName;

	public string description;

	public GameObject spawnObject;

	public int spawnRate;

	public int maxObject;

	public RumbleWarrior[] Warriors = new RumbleWarrior[4];

	public characterHandlers[] WarriorTypes = new characterHandlers[4];

	public int[] WarriorLives = new int[4];

	public float[] WarriorDifficulties = new float[4];

	/// <summary>
	/// Each slot defaults to its own team, so unchanged slots all fight each other.
	/// </summary>
	public int[] WarriorTeams = new int[4] {
		1,
		2,
		3,
		4
	};

	public int[] WarriorTextures = new int[4];

	/// <summary>
	/// In seconds; starOneTime is also the match time limit for non-Survival types.
	/// </summary>
	public float starOneTime = 120f;

	public float starTwoTime = 90f;

	public float starThreeTime = 60f;
}
