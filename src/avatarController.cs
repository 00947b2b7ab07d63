/*
 * Sits on the animated avatar and turns animation events into gameplay effects. Root motion from
 * the Animator is copied onto the rigidbody's transform, so the animation moves the physics body.
 * Animation events name the current move through SetAction, which finds the record in the player's
 * playerActions, plays its sound and spawns any projectile. Other events switch the damageDealer
 * hurtboxes and weapon trails on and off by index, start particle and dust effects, and change
 * facing, velocity and hitbox layers on the shared PlayerScript. disableAllWeapons ends an attack
 * by turning all of these off and clearing the current action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Xft;
using PigeonCoopToolkit.Effects.Trails;

[RequireComponent(typeof(Animator))]

public class avatarController : MonoBehaviour
{
    /// <summary>
    /// Fade time given to StopSmoothly each time a weapon trail is stopped.
    /// </summary>
    private const float kStopTrailDelay = 0.01f;

    public PlayerScript pScript;
    public Rigidbody myRigidbody;
    /// <summary>
    /// Indexed by the weapon number sent from animation events; myWeapTrails, when it is not empty,
    /// is read with the same index.
    /// </summary>
    public damageDealer[] hurtBoxes;
    public bool AirControlEnabled;

    public AudioClip[] characterAudio;
    public AudioClip[] charSFX_footsteps;
    public XWeaponTrail[] myWeapTrails;
    public TrailRenderer_Base[] supportTrails;
    /// <summary>
    /// Indexed both by doEffect_CharacterFX and by the fxID and fxGroundID of currentVFX.
    /// </summary>
    public ParticleSystem[] myParticleSystems;
    public GameObject fx_Flare_Smash;
    public GameObject fx_Dust_Jump;
    public GameObject fx_Dust_Feet;
    public GameObject fx_Dust_Fall;
    public Transform fxLocation_Feet;
    public GameObject handItem;
    public CastVFX currentVFX;

    private Animator myAnimator;

    // Use this for initialization
    void Awake()
    {
        myAnimator = GetComponent<Animator>();
    }


    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < myWeapTrails.Length; i++)
        {
            if (myWeapTrails[i] != null)
            {
            }
        }
    }


    /// <summary>
    /// Clears playOnAwake so the particle systems stay still when their objects are next activated;
    /// doEffect_CharacterFX sets it back to true before restarting one.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < myParticleSystems.Length; i++)
        {
            if (myParticleSystems[i] != null)
            {
                myParticleSystems[i].playOnAwake = false;
            }
        }
    }


    /// <summary>
    /// Fades out every weapon trail on enable, so no trail keeps drawing from before the avatar was
    /// disabled.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < myWeapTrails.Length; i++)
        {
            if (myWeapTrails.Length > 0 && myWeapTrails[i] != null)
            {
                myWeapTrails[i].StopSmoothly(kStopTrailDelay);
            }
        }
    }


    /// <summary>
    /// Having this callback hands root motion to the script; copying the root pose onto the
    /// rigidbody's transform makes the animation, not physics, move the character.
    /// </summary>
    void OnAnimatorMove()
    {
        myRigidbody.transform.position = myAnimator.rootPosition;
        myRigidbody.transform.rotation = myAnimator.rootRotation;
    }

    #region Animator Events

    /// <summary>
    /// ID indexes characterAudio, so each animation event must send an index that is inside the
    /// array.
    /// </summary>
    public void OnPlayAudio(int ID)
    {
        GetComponent<AudioSource>().PlayOneShot(characterAudio[ID], 1.0f);
    }

    public void OnFootstep()
    {
        // Picks a random footstep clip; the integer max is excluded, so every clip can play.
        GetComponent<AudioSource>().PlayOneShot(charSFX_footsteps[Random.Range(0,charSFX_footsteps.Length)], 1.0f);
    }

    void OnAnimationJump()
    {
        pScript.OnJump();
		// The jump sound is always characterAudio index 0.
		OnPlayAudio(0);
    }

    public void SetAirStun()
    {
        pScript.airStunned = true;
    }

    public void OnEdgeRelease()
    {
        // The coroutine runs on pScript, so it lasts as long as that object and not this avatar.
        pScript.StartCoroutine(pScript.OnEdgeRelease(true));
    }

    public void MatchInputDirection()
    {
        pScript.FacingMatchInput();
    }

    /// <summary>
    /// Reverses facing first and then re-matches it to the input, so the turn is taken before the
    /// input decides the final direction.
    /// </summary>
    public void ReverseAndUpdateFacing()
    {
        pScript.GetComponent<FacingControl>().ReverseFacing();
        pScript.FacingMatchInput();
    }

    public void ResetFacing()
    {
        pScript.GetComponent<FacingControl>().ResetFacing();
    }

    public void ReverseFacing()
    {
        pScript.GetComponent<FacingControl>().ReverseFacing();
    }

    public void ResetVelocityY()
    {
        Debug.Log("ResetVelocityY");
        // Keeps only the X velocity; both Y and Z become zero.
        pScript.GetComponent<Rigidbody>().velocity = new Vector3(pScript.GetComponent<Rigidbody>().velocity.x,0,0);
    }

    public void DisableKeyActions()
    {
        Debug.Log("listener DisableKeyActions called");
    }

    #endregion

    #region VFX/SFX

    public void initiateWeapon(int Weap)
    {
        if (RASettings.LogHurtHitBoxes)
            Debug.Log("[AvatarController] initiateWeapon: " + Weap);
        // Enabling the hurtbox runs damageDealer.OnEnable, which turns its colliders on only when
        // a current action is set.
        hurtBoxes[Weap].enabled = true;

        if (myWeapTrails.Length > 0 && myWeapTrails[Weap] != null)
        {

            // With no current action the hurtbox stays enabled but its trail is not activated.
            if (pScript.currentAction == null)
            {
                Debug.LogWarning("Null action");
                return;
            }

            myWeapTrails[Weap].Activate();

        }

    }

    public void disableWeapon(int Weap)
    {

        hurtBoxes[Weap].enabled = false;
        if (myWeapTrails.Length > 0 && myWeapTrails[Weap] != null)
            myWeapTrails[Weap].StopSmoothly(kStopTrailDelay);
    }

    /// <summary>
    /// Ends an attack: clears the fourth material's tint, deactivates the current VFX, disables
    /// every hurtbox, stops all trails and clears the current action.
    /// </summary>
    public void disableAllWeapons()
    {
        if (RASettings.LogHurtHitBoxes)
            Debug.Log("[AvatarController] Disable all weapons");

        // The tint is cleared only when the renderer has at least four materials.
        if (pScript.myRenderer.materials.Length > 3)
        {
            pScript.myRenderer.materials[3].SetColor("_TintColor", Color.clear);
        }

        if (currentVFX != null)
        {
            myParticleSystems[currentVFX.fxID].gameObject.SetActive(false);

            // An fxGroundID of -1 means the effect has no ground part.
            if (currentVFX.fxGroundID != -1)
            {
                myParticleSystems[currentVFX.fxGroundID].gameObject.SetActive(false);
            }

            currentVFX = null;
        }

        for (int i = 0; i < hurtBoxes.Length; i++)
        {

            hurtBoxes[i].enabled = false;
            // myWeapTrails is read with each hurtBox index, so a non-empty trail array must be at
            // least as long as hurtBoxes.
            if (myWeapTrails.Length > 0 && myWeapTrails[i] != null)
                myWeapTrails[i].StopSmoothly(kStopTrailDelay);
        }

        for (int i=0; i < supportTrails.Length; i++)
        {
            if (supportTrails[i] != null)
            {
                supportTrails[i].Emit = false;
            }
        }

        // With the action cleared, a hurtbox enabled later skips its setup in
        // damageDealer.OnEnable until SetAction runs again.
        pScript.currentAction = null;

    }

    public void doEffect_CharacterFX(int Weap)
    {
        if (myParticleSystems[Weap] != null)
        {
            myParticleSystems[Weap].playOnAwake = true;
            // Deactivating and then reactivating the object, with playOnAwake on, restarts the
            // particle system from its beginning.
            myParticleSystems[Weap].gameObject.SetActive(false);
            myParticleSystems[Weap].gameObject.SetActive(true);
        }
    }

    public void doEffect_SmashFlash(int Weap)
    {
    }

    public void doEffect_FeetDust()
    {
        Instantiate(fx_Dust_Feet, fxLocation_Feet.position, fxLocation_Feet.transform.rotation);
    }

    public void doEffect_JumpDust()
    {
        // Jump and fall dust keep the prefab's own rotation, while feet dust takes the rotation of
        // the feet marker.
        Instantiate(fx_Dust_Jump, fxLocation_Feet.position, fx_Dust_Jump.transform.rotation);
    }

    public void doEffect_FallDust()
    {
        Instantiate(fx_Dust_Fall, transform.position, fx_Dust_Fall.transform.rotation);
    }
    #endregion

    /// <summary>
    /// Called by animation events with a move name. It matches facing, makes the named record the
    /// current and state action, stamps the cast time, plays the move's sound and spawns its
    /// projectile if it has one.
    /// </summary>
    public void SetAction(string a)
    {
        if (RASettings.LogHurtHitBoxes)
            Debug.Log("[avatarController] SetAction: " + a);

        pScript.facingControl.MatchFacing();
        pScript.currentAction = pScript.actionScript.allActions.Find(cs_charActions => cs_charActions.name == a);
        if (pScript.currentAction == null)
        {
            // On an unknown name the action stays null and nothing else is set up, so hurtboxes
            // enabled after this will not activate.
            Debug.LogError(string.Format("[avatarController] Wrong action name {0} . Check paramenters sent from Animation Events.", a));
            return;
        }
		pScript.StaleMoveCalculator();
		pScript.stateAction = pScript.currentAction;
		// Time at which this move began, kept on the player.
		pScript.castedAttackTimeStamp = Time.time;
        if (pScript.currentAction.actionAudio != null)
        {
            pScript.GetComponent<AudioSource>().clip = pScript.currentAction.actionAudio;
            pScript.GetComponent<AudioSource>().Play();
        }
        if(pScript.currentAction.Projectile != null)
        {
            Debug.Log("Instantiate projectile. Current Action: " + pScript.currentAction.name);
            // The projectile spawns at projectileSource with the player's rotation, so any move
            // that has a Projectile must also set projectileSource.
            GameObject newProj = Instantiate(pScript.currentAction.Projectile, pScript.currentAction.projectileSource.position, pScript.transform.rotation) as GameObject;
            //projectile
            if(newProj.GetComponent<projectileHitBox>() != null)
            {
                // projectileHitBox is checked first; a prefab carrying both scripts only gets that
                // one initialised.
                newProj.GetComponent<projectileHitBox>().init(pScript);

            }
            else if (newProj.GetComponent<lightningHitBox>() != null)
            {
                newProj.GetComponent<lightningHitBox>().init(pScript);
            }
            else //But there is a projectile prefab, so yeah :V
            {
                Debug.LogWarning("Wrong hitbox in projectile prefab");
            }
        }
    }

    /// <summary>
    /// Moves every collider tagged HitBox onto the IgnorePlayer layer and raises the brightness of
    /// the second material; StopInvinsible undoes both.
    /// </summary>
    public void StartInvinsible()
    {
        Collider[] allColliders = pScript.GetComponentsInChildren<Collider>();
        foreach (Collider Hurt in allColliders)
        {
            pScript.myRenderer.materials[1].SetFloat("_Brightness", 4f);
            if (Hurt.tag == "HitBox")
            {
                Hurt.gameObject.layer = LayerMask.NameToLayer("IgnorePlayer");
            }
        }
    }

    public void StopInvinsible()
    {
        Collider[] allColliders = pScript.GetComponentsInChildren<Collider>();
        foreach (Collider Hurt in allColliders)
        {
            pScript.myRenderer.materials[1].SetFloat("_Brightness", 0f);
            if (Hurt.tag == "HitBox")
            {
                // The layer is set to HitBox on exit whatever layer the collider had before.
                Hurt.gameObject.layer = LayerMask.NameToLayer("HitBox");
            }
        }
    }

	public void DisableEffect() 
	{
		EffectController effect = pScript.gameObject.GetComponent<EffectController>();

		if(effect != null)
		{
			effect.Stop();
		}
	}
    /// <summary>
    /// Hides the hand item and shows it again after 0.5 seconds; calling ShowWeapon sooner does not
    /// cancel that coroutine.
    /// </summary>
    public void HideWeapon()
    {
        handItem.SetActive(false);
        StartCoroutine(ShowWeaponAfter());
    }


    IEnumerator ShowWeaponAfter()
    {
        yield return new WaitForSeconds(0.5f);
        ShowWeapon();
    }

    
    public void ShowWeapon()
    {
        handItem.SetActive(true);
    }

    public void Stop()
    {
        pScript.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    /// <summary>
    /// Stops all motion only when the player is grounded and has no horizontal input; in the air it
    /// does nothing.
    /// </summary>
    public void StopIfNoSteering()
    {
        if (pScript.isGrounded == false)
        {
            return;
        }

        if (pScript.inputVelocity.x == 0)
        {
            Stop();
        }
    }

    public void StopHorizontalVelocity()
    {
        Vector3 velocity = pScript.GetComponent<Rigidbody>().velocity;
        // Only X is cleared; vertical and Z velocity are kept.
        pScript.GetComponent<Rigidbody>().velocity = new Vector3(0, velocity.y, velocity.z);
    }
}
