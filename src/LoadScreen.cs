/*
 * Shows a load-screen overlay made from LoadScreenPrefab that survives scene loads, and hides it
 * through LoadScreenObject, with its state in static fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadScreen : MonoBehaviour
{
	public static LoadScreen instance;
	private static GameObject currentScreen;
	/// <summary>
	/// Must be assigned before Show is first called.
	/// </summary>
	public static GameObject LoadScreenPrefab;

	void Awake()
	{
		if (instance == null)
			instance = this;
	}


	public static void Show()
	{
		// Only one overlay is created; calls while it is shown do nothing.
		if (currentScreen == null){
			currentScreen = GameObject.Instantiate (LoadScreenPrefab, new Vector3 (0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
			currentScreen.GetComponent<LoadScreenObject> ().Show ();
			// Keeps the overlay alive while scenes change underneath it.
			DontDestroyOnLoad(currentScreen);

		}
	}

	public static void Hide()
	{
		if (currentScreen != null){
			currentScreen.GetComponent<LoadScreenObject> ().Hide ();
			// Clearing the reference lets the next Show make a new overlay.
			currentScreen = null;
		}
	}
}
