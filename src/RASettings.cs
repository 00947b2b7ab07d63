/*
 * Holds developer toggles in a single ScriptableObject, loaded lazily from a Resources asset and
 * exposed through static properties. If no asset loads, a fresh in-memory instance with the field
 * defaults is used instead, so every flag reads false except PlayGameMusic. Each setter writes its
 * field only when the value changes, and then calls DirtyEditor, whose body is empty.
 */
using UnityEngine;
public class RASettings : ScriptableObject {
	/// <summary>
	/// Passed to Resources.Load, which expects a path relative to a Resources folder and without
	/// the file extension.
	/// </summary>
	const string rumblearenaSettingsAssetName = "RumblearenaSettings";
	const string rumblearenaSettingsPath = "Resources";
	const string rumblearenaSettingsAssetExtension = ".asset";

	static RASettings instance;

	/// <summary>
	/// Caches the first instance it loads or creates. The null check uses Unity's object equality,
	/// so an instance that has been destroyed is loaded or created again on the next access.
	/// </summary>
	static RASettings Instance {
		get {
			if (instance == null) {
				instance = Resources.Load(rumblearenaSettingsAssetName) as RASettings;
				if (instance == null) {
					instance = ScriptableObject.CreateInstance<RASettings>();
				}
			}
			return instance;
		}
	}

    [SerializeField]
    private bool logHurtBoxHitBox;
	[SerializeField]
    private bool _enableJoystickInEditor;
	[SerializeField]
    private bool _joystickRelative;
	[SerializeField]
    private bool _unlockEveryChallenge;
	[SerializeField]
	private bool _hideHudOnStart;
	/// <summary>
	/// Defaults to true, unlike the other flags, so a freshly created fallback instance still plays
	/// music.
	/// </summary>
	[SerializeField]
	private bool _playGameMusic = true;
	[SerializeField]
	private bool _logAi;
	
	public static bool LogHurtHitBoxes
	{
		get { return Instance.logHurtBoxHitBox; }
		set { 
			if (Instance.logHurtBoxHitBox != value) {
				Instance.logHurtBoxHitBox = value;
				DirtyEditor();
			}
		}
	}
	
	public static bool EnableJoystickInEditor
	{
		get { return Instance._enableJoystickInEditor; }
		set { 
			if (Instance._enableJoystickInEditor != value) {
				Instance._enableJoystickInEditor = value;
				DirtyEditor();
			}
		}
	}
	
	public static bool EnableJoystickRelative
	{
		get { return Instance._joystickRelative; }
		set { 
			if (Instance._joystickRelative != value) {
				Instance._joystickRelative = value;
				DirtyEditor();
			}
		}
	}
	
	public static bool UnlockEveryChallenge
	{
		get { return Instance._unlockEveryChallenge; }
		set { 
			if (Instance._unlockEveryChallenge != value) {
				Instance._unlockEveryChallenge = value;
				DirtyEditor();
			}
		}
	}
	
	public static bool HideHudOnStart
	{
		get { return Instance._hideHudOnStart; }
		set { 
			if (Instance._hideHudOnStart != value) {
				Instance._hideHudOnStart = value;
				DirtyEditor();
			}
		}
	}

	public static bool PlayGameMusic
	{
		get { return Instance._playGameMusic; }
		set { 
			if (Instance._playGameMusic != value) {
				Instance._playGameMusic = value;
				DirtyEditor();
			}
		}
	}

	public static bool LogAi
	{
		get { return Instance._logAi; }
		set { 
			if (Instance._logAi != value) {
				Instance._logAi = value;
				DirtyEditor();
			}
		}
	}
	
	static void DirtyEditor()
	{
	}
}
