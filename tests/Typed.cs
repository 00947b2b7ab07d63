using System.Linq;
using Example;
using UnityEngine;

/// <summary>
/// Typed input through the example, as a player gives it, and what the tests read back.
/// </summary>
static class Typed
{
	public static void Play(params string[] lines)
	{
		foreach (string line in lines) Host.Line(line);
	}

	public static string[] Hold(string keys, int frames) { return Enumerable.Repeat(keys, frames).ToArray(); }

	public static bool Shown(string name) { return GameObject.Find(name) != null; }

	public static PlayerScript Fighter(int id) { return globalValues.matchCharacters[id].GetComponent<PlayerScript>(); }
}
