/*
 * Holds per-player state as public fields with no methods: input flags grouped as Down, Held and
 * Release, the player's ID, team and handler type, references to its animator, avatar, renderer
 * and action components, and movement, knockback, damage and status values that other code reads
 * and writes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class playerHeader : MonoBehaviour {

	/// <summary>
	/// Down and Release mark one event, while Held stays true from press to release; all are hidden
	/// in the Inspector yet still public.
	/// </summary>
	[HideInInspector] public bool OnActionDown;
	[HideInInspector] public bool OnActionHeld;
	[HideInInspector] public bool OnActionRelease;

	[HideInInspector] public bool OnSpecialDown;
	[HideInInspector] public bool OnSpecialHeld;
	[HideInInspector] public bool OnSpecialRelease;

	[HideInInspector] public bool OnDefendDown;
	[HideInInspector] public bool OnDefendHeld;
	[HideInInspector] public bool OnDefendRelease;

	/// <summary>
	/// Jump has Down and Held flags but no Release flag.
	/// </summary>
	[HideInInspector] public bool OnJumpDown;
	[HideInInspector] public bool OnJumpHeld;

	[HideInInspector] public bool ForceSpecialHeld;

	[HideInInspector] public bool ForceDefendHeld;

	/// <summary>
	/// NonSerialized keeps this reference out of Unity's saved data, so it must be assigned at run
	/// time.
	/// </summary>
	[NonSerialized]
	public ArenaManager ArenaManager;

	public int ID;
	public characterHandlers Handler;

	public Animator myAnimator;
	public avatarController myAvatarController;
	public Renderer myRenderer;
	public playerActions actionScript;
	public CommandHandler commandsHandler;
	public cs_charActions stateAction;
	public cs_charActions currentAction;
	public GameObject myAllyLabel;

	/// <summary>
	/// Lists start empty rather than null, so they can be read or appended to before anything fills
	/// them.
	/// </summary>
	public List<cs_charActions> lastActions = new List<cs_charActions>();

	public int team;
	public float myWeight = 80.0f;
	public float jumpSpeedGrounded = 13.0f;
	public float jumpSpeedAir = 15.0f;
	public float airControlSpeed = 6.0f;
	/// <summary>
	/// Stored as a negative number.
	/// </summary>
	public float maxGravityVelocity = -18.0f;
	public float hitStun;
	/// <summary>
	/// Starts at -1 rather than zero.
	/// </summary>
	public float kbsTime = -1.0f;
	public float kbsSpeed = 1.0f;
	public float kbsSpeedStart = 1.0f;
	public float kbsAngle;
	public bool isGrounded = true;
	public bool canJump = true;
	public bool canAirJump = true;
	public bool inFreeze;
	public bool inAttackFreeze;
	public bool inKO;
	public bool isHoldingEdge;
	public bool airStunned;
	public bool isStunned;
	public bool canClimb;
	public bool chainPeriod;
	public bool stackedAttack;
	public bool dead;
	public bool allowAttacks = true;
	public bool allowSpecials = true;
	public bool allowBlocks = true;

	public List<HitBox> myHitboxes = new List<HitBox>();
	public List<Collider> platformColliders = new List<Collider> ();

	/// <summary>
	/// The movement handlers and joystick write components in the range -1 to 1 into the matching
	/// field on the player.
	/// </summary>
	public Vector2 inputVelocity;

	public float SmashDuration = 0.3f;

	public int currentFacing;

	public float myDamage;
	public float defaultDamage;
	public float inAirTime;
	public float castedAttackTimeStamp;

	public ParticleSystem kbs_effect;
	public GameObject charFx_spawn;
	public GameObject charFx_explode;
	public Transform rawPos_spawn;
	public AudioClip sfx_onDeath;
}
