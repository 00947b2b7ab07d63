using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Typed input through the example, as a player gives it, and what the tests read back.
/// </summary>
static class Typed
{
	/// <summary>
	/// Before every test: the engine afresh, no records, no ad ready and nobody signed in.
	/// </summary>
	public static void Reset()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Advertisement.ResetForTest();
		Social.ResetForTest();
	}

	/// <summary>A new session at the menu, as the program starts one.</summary>
	public static void Start(bool unlockAll)
	{
		Reset();
		Host.Start(1, unlockAll);
	}

	public static void Play(params string[] lines)
	{
		foreach (string line in lines) Host.Line(line);
	}

	public static string[] Hold(string keys, int frames) { return Enumerable.Repeat(keys, frames).ToArray(); }

	public static bool Shown(string name) { return GameObject.Find(name) != null; }

	public static PlayerScript Fighter(int id) { return globalValues.matchCharacters[id].GetComponent<PlayerScript>(); }
}
