/*
 * Drives one fighter in an arena locked to a single z plane: FixedUpdate smooths horizontal input,
 * applies air control and edge grabbing, and Update ticks knockback state into Animator speed and
 * gravity. The customUpdate coroutine, started by SpawnRoutine, does the ground check by box cast
 * and turns button edges into Animator parameters each frame. takeDamage sets isStunned, inKO,
 * kbsTime, kbsSpeed and hitStun, and SetKbsValues then decays these every frame until the stun
 * ends. c_rigidBody is assigned only in Spawn, so the physics code relies on Spawn having run
 * first. For ledges, OnTriggerEnter records a grab point, FixedUpdate starts OnGrabPointAvailable
 * once the collider top is below it, and OnEdgeRelease clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Awake fetches FacingControl with GetComponent, so the attribute guarantees that the component
/// exists.
/// </summary>
[RequireComponent(typeof(FacingControl))]
public class PlayerScript : playerHeader {

    //KBS (Knock Back State) values are altered and checked by Animation Events
    private const float kbsPowerThreshold = 50f;
    /// <summary>
    /// Used three ways: it divides the drag-free window for steep angles in GetKbsDrag, it is added
    /// to the drag itself, and it is the per-second rate at which kbsAngle bends down in
    /// SetKbsValues.
    /// </summary>
    private const float kbsAngleDrag = 1.5f;
    /// <summary>
    /// A landing is accepted only while vertical velocity is at or below this, so a body moving
    /// upward through a surface is not snapped onto it.
    /// </summary>
    private const float minVerticalVelThreshold = 1e-06f;
    private const float runThreshold = 0.85f;
    /// <summary>
    /// Dead zone for IsPressingForward and IsPressingBackward: stick x must pass ±0.2 relative to
    /// facing.
    /// </summary>
    private const float walkThreshold = 0.2f;
    private const float crouchThreshold = -0.1f;    //if input velocity is lower than this value, the character will crouch
    /// <summary>
    /// FixedUpdate pulls the rigidbody back to this z whenever it drifts.
    /// </summary>
    private const float staticPositionAxisZ = 0f;

    /// <summary>
    /// OnJump overwrites vertical velocity with this before adding the impulse, so downward speed
    /// gathered in a fall does not eat into the jump.
    /// </summary>
    private const float jumpingVelocityY = 0.5f;

    //damage multipliers
    private const float regularDamageMultiplier = 1f;
    /// <summary>
    /// Swapped in by EnableDamageMultiplier; takeDamage reads the attacker's multiplier, so a
    /// 10-damage hit deals 20 while it is active.
    /// </summary>
    private const float specialDamageMultiplier = 2f;


    //current animation state 
    public AnimatorStateInfo currentAnimation;
    /// <summary>
    /// Name hash of the layer-0 transition, refreshed every Update in processAnimEvents.
    /// </summary>
    public int currentTransition;

    /// <summary>
    /// Compared with lastAnimationHash to detect the frame on which the layer-0 state changes.
    /// </summary>
    public int currentAnimationHash;
    public int lastAnimationHash;

    public bool GravityEnabled; //Use this to prevent gravities from other building platforms
    public bool AnimEventDone;
    public bool autoSpawn;
    /// <summary>
    /// True in the KO_Land and Laying states; keysUpdate holds both jump parameters false while it
    /// is set.
    /// </summary>
    public bool IsLaying;
    public Transform waistePoint;
    /// <summary>
    /// World position from before snapping onto a ledge; it is restored when the player drops off
    /// or is hit while hanging.
    /// </summary>
    private Vector3 preGrabEdgePosition;

    /// <summary>
    /// Ledge trigger currently in reach. Its collider is disabled while it is held, and re-enabled
    /// on release or respawn.
    /// </summary>
    arenaGrabpoint currentGrabPoint;
    Rigidbody c_rigidBody;
    /// <summary>
    /// Time before which OnTriggerEnter ignores new edges; OnEdgeRelease sets it 0.3 s ahead to
    /// prevent an instant regrab.
    /// </summary>
    float GrabbingThreshold;
    Vector3 lastPosition;
    /// <summary>
    /// Counts down every frame. calculateSmashTime resets it to SmashDuration on a fast stick
    /// flick, and the Animator reads it as "SmashTime".
    /// </summary>
    float SmashTime = 0f;

    /// <summary>
    /// Input from the previous customUpdate frame, used to measure how far the stick moved in one
    /// frame.
    /// </summary>
    private Vector2 lastFrameInput;

    public FacingControl facingControl;         //handles what direction the character is facing
    float jumpThreshold; //added just while experimenting with jumps, so we can set the jump start from the normal axis
    /// <summary>
    /// Full collider size, not only height; it is restored on the ground and scaled by
    /// colliderReductionThres in the air.
    /// </summary>
    Vector3 defaultColliderHeight;
    /// <summary>
    /// Horizontal input after easing; it sets the air-control speed and is zeroed on landing, hits
    /// and spawn.
    /// </summary>
    float smoothedInputVelocity;
    /// <summary>
    /// Set only after the spawn routine's 1.5 s, so processAnimEvents does not end invincibility
    /// during the spawn animation.
    /// </summary>
    bool SpawnComplete;
    /// <summary>
    /// Air control stays off until Time.time passes this; it is set 0.2 s ahead when the player
    /// leaves the ground mid RunTurn.
    /// </summary>
    float groundCheckDelay;
    /// <summary>
    /// Hitbox and weapon wiring runs only on the first spawn; later spawns disable weapons instead.
    /// </summary>
    bool initialized;
    /// <summary>
    /// Input lockout after a KO landing; counted down by real time in customUpdate.
    /// </summary>
    float kbsLandDelay = 0f;
    /// <summary>
    /// A defend press keeps DefendHeld forced true until this time, 0.25 s after the press.
    /// </summary>
    float DefendReleaseDelay = 0f;

    //exposed variables
    public float recoilSpeed = 0.2f;
    /// <summary>
    /// Seconds after a block push before Block_ResetVelocity zeroes horizontal velocity.
    /// </summary>
    public float recoilTimer = 0.5f;
    public float colliderBoundary = 0.2f;
    /// <summary>
    /// Scale applied to the collider size while airborne with air control: 0.65 of the default box.
    /// </summary>
    public float colliderReductionThres = 0.65f;
    /// <summary>
    /// Refills toward shieldMax at 1.25 per second while grounded and not stunned. Blocking needs
    /// more than 0.5, and the shield shader brightness is half this value.
    /// </summary>
    public float shieldStrength = 1f;
    public float shieldMax = 25f;
    public float feetOffset = 0.35f;
    /// <summary>
    /// Read by the defender's takeDamage, not by this player's own damage.
    /// </summary>
    float attackMultiplier = regularDamageMultiplier;
    /// <summary>
    /// LimitLog prints only when this has dropped below zero; Update subtracts frame time from it.
    /// </summary>
    float logTime = 1f;
    float logInterval = 0.25f;
    float groundJumpDelay = 0.1f;
    // Use this for initialization
    void Awake() {
        // Cached here because Spawn and FixedUpdate need facing before Start runs.
        facingControl = GetComponent<FacingControl>();
        // Captures the prefab size before any air shrinking changes it.
        defaultColliderHeight = GetComponent<BoxCollider>().size;
    }

    void Start() {
        if (autoSpawn) {
            Spawn();
        }
    }

    // Update is called once per frame
    void Update() {
        // Knockback timers are ticked before animation state is read, so this frame's Animator
        // speed and flags match the current stun.
        SetKbsValues();
        // Publishes the damage percentage into the shared per-player array indexed by ID.
        globalValues.damagePercentage[ID] = myDamage;
        processAnimEvents();
        setForwardBackwardAnimator();
        logTime -= Time.deltaTime;
    }
    void LateUpdate() {
        lastPosition = transform.position;
    }

    void FixedUpdate() {
        // While stunned, this skips the z lock, the horizontal velocity changes and the fall-speed
        // clamp, so knockback physics runs untouched.
        if (isStunned) {
            return;
        }

        // Pushes the body back into the play plane through MovePosition rather than setting the
        // transform.
        if (transform.position.z != staticPositionAxisZ) {
            Vector3 temp = c_rigidBody.position;
            temp.z = staticPositionAxisZ;
            c_rigidBody.MovePosition(temp);
        }

        // Input against the current direction snaps to it (doubled) at once; no input eases back
        // to zero at 0.5 per second.
        if (inputVelocity.x != 0f && inputVelocity.x * smoothedInputVelocity >= 0f) {
            // Same direction, or starting from zero, eases at 2.5 per second: from 0 to full tilt
            // 1 takes 0.4 s.
            smoothedInputVelocity = Mathf.MoveTowards(smoothedInputVelocity, inputVelocity.x, Time.deltaTime * 2.5f);
        } else {
            if (inputVelocity.x > 0f && smoothedInputVelocity < 0f || inputVelocity.x < 0f && smoothedInputVelocity > 0f) {
                smoothedInputVelocity = inputVelocity.x * 2f;
            } else {
                smoothedInputVelocity = Mathf.MoveTowards(smoothedInputVelocity, inputVelocity.x, Time.deltaTime * 0.5f);
            }            
        }
        // Only x is used; Vector3.right is already unit length.
        Vector3 InputVector = smoothedInputVelocity * Vector3.right.normalized;

        // Air control applies only when airborne, enabled by the avatar controller, and past the
        // RunTurn delay.
        if (!isGrounded && myAvatarController.AirControlEnabled && Time.time > groundCheckDelay) {
            Vector3 targetAirVelocity = new Vector3(InputVector.x * airControlSpeed, 0, 0);

            // Any horizontal speed above 15, in either direction, is held at 15 that way.
            if (Mathf.Abs(c_rigidBody.velocity.x) > 15f) {
                targetAirVelocity.x = Mathf.Sign(c_rigidBody.velocity.x) * 15f;
            }
             
            targetAirVelocity.y = c_rigidBody.velocity.y;
            // Horizontal velocity is replaced outright each step while vertical velocity is kept,
            // so air drift responds at once.
            c_rigidBody.velocity = targetAirVelocity;
            // The collider shrinks in the air, for example a default height of 2 becomes 1.3.
            GetComponent<BoxCollider>().size = defaultColliderHeight * colliderReductionThres;
        } else {
            // On the ground, rigidbody x and z velocity is zeroed every physics step, so ground
            // movement here does not come from rigidbody velocity.
            c_rigidBody.velocity = new Vector3(0, c_rigidBody.velocity.y, c_rigidBody.velocity.z);
            GetComponent<BoxCollider>().size = defaultColliderHeight;
        }
        
        
        if (currentGrabPoint != null) {
            // The grab starts once the collider top is at or below the ledge point. It is started
            // by name so StopCoroutine with the same string can cancel it.
            if (GetComponent<Collider>().bounds.max.y <= currentGrabPoint.transform.position.y) {
                StartCoroutine("OnGrabPointAvailable");
            }
        }

        if (isHoldingEdge && canClimb) {
            // A hanging player drops on stick down past -0.4 or on pressing away from the facing.
            // Bots skip this.
            if (inputVelocity.y < -0.4f || IsPressingBackward()) {
                if (Handler != characterHandlers.bot) {
                    StartCoroutine(OnEdgeRelease(false));
                    StopCoroutine("OnGrabPointAvailable");
                    // Back to the pre-grab spot, then forced into Falling with actions re-allowed.
                    transform.position = preGrabEdgePosition;
                    myAnimator.Play("Falling");
                    resetAllowedActions();
                }
            }
        }

        // Caps fall speed: any vertical velocity below maxGravityVelocity is raised to it.
        if (c_rigidBody.velocity.y < maxGravityVelocity) {
            c_rigidBody.velocity = new Vector3(c_rigidBody.velocity.x, maxGravityVelocity, c_rigidBody.velocity.z);
        }
        float absoluteSpeed = Mathf.Abs(inputVelocity.x);

        // The Animator gets the raw stick magnitude, not the smoothed value.
        myAnimator.SetFloat("SpeedPercent", absoluteSpeed);
    }

    //use this for actions that are not affected by a KO
    IEnumerator customUpdate() {
        // Runs once per frame until dead is set. SpawnRoutine starts it only after the kinematic
        // spawn delay.
        while (!dead) {
            keysUpdate();
            // The KO landing lockout counts down here, alongside input, regardless of stun.
            kbsLandDelay = Mathf.MoveTowards(kbsLandDelay, 0f, Time.deltaTime);
            calculateSmashTime();

            if (!isGrounded && !isHoldingEdge) {
                inAirTime += Time.deltaTime;

                // One air jump per airborne stretch; landing, being hit and releasing an edge
                // re-arm it.
                if (canAirJump && OnJumpDown && !isStunned) {
                    if (currentAction == null) {
                        OnJump();
                        canAirJump = false;
                    }
                }
            }

            if (!isHoldingEdge) {
                var col = GetComponent<Collider>();
                // A cube whose sides equal the collider width, so the cast is as wide as the body.
                var bounds = new Vector3(col.bounds.size.x, col.bounds.size.x, col.bounds.size.x);
                RaycastHit hit;
                // Sweeps from a quarter height below center for half the height. For height 2 and
                // width 1, the box bottom reaches 1 unit below the feet, so ground that close
                // counts.
                Physics.BoxCast(GetComponent<Collider>().bounds.center - (new Vector3(0, GetComponent<Collider>().bounds.size.y * .25f, 0)), bounds * .5f, -Vector3.up, out hit, Quaternion.identity, GetComponent<Collider>().bounds.size.y * .5f, GetMaskForCollidableSurfaces());
                Debug.DrawLine(GetComponent<Collider>().bounds.center - (new Vector3(0, GetComponent<Collider>().bounds.size.y * .25f, 0)), hit.point, Color.red);

                if (hit.collider != null && !inFreeze) {
                    // While flinching with hit stun left and no knockback timer, the ground is
                    // ignored and the player stays airborne.
                    if (inKO || hitStun <= 0f || kbsTime > 0f) {
                        float tmpVelY = c_rigidBody.velocity.y;
                        if (tmpVelY <= minVerticalVelThreshold) {
                            // A kbsTime below zero means no knockback is running (resetKOValues
                            // sets -1); otherwise landing needs a downward knockback angle.
                            if (kbsTime < 0 || kbsAngle < 0f) {
                                if (!isGrounded && inAirTime > 0) {
                                    //reduce the delay between landing from stunned and the playerController being able to take over the animator state
                                    if (!isStunned) {
                                        // The snap to the hit point happens only when no action is
                                        // running or the running action uses gravity, so actions
                                        // without gravity keep their position.
                                        if (currentAction == null || currentAction != null && currentAction.useGravity) {
                                            StopVerticalMovement();
                                            lastFrameInput = Vector2.zero;
                                            jumpThreshold = 0;

                                            //drop to ground
                                            transform.position = hit.point;
                                        }
                                    }
                                    airStunned = false;
                                }

                                // On the first grounded frame the smoothed input resets, so
                                // landings do not carry air drift.
                                if (!isGrounded) {
                                    smoothedInputVelocity = 0f;
                                    // A ledge touched on the way down but not held is let go.
                                    if (currentGrabPoint != null && !isHoldingEdge) {
                                        StartCoroutine(OnEdgeRelease(false));
                                    }
                                }
                                inAirTime = 0;
                                canAirJump = true;
                                isGrounded = true;

                                
                                if (currentAnimation.IsName("Base.KnockOut.KO_Land") || isStunned) {
                                    // After a KO landing, input stays locked for 0.2 s.
                                    kbsLandDelay = 0.2f;
                                }
                                // Runs on every grounded frame, clearing any residual vertical
                                // speed while standing.
                                StopVerticalMovement();
                            }
                        }
                    } else {
                        // Leaving the ground during RunTurn drops the body half a unit and pauses
                        // air control for 0.2 s.
                        if (isGrounded && isCurAniName("RunTurn")) {
                            groundCheckDelay = Time.time + 0.2f;
                            transform.position -= new Vector3(0, 0.5f, 0);
                        }
                        isGrounded = false;
                    }

                } else {
                    // The same RunTurn drop as above, for the case where the cast found nothing.
                    if (isGrounded && isCurAniName("RunTurn")) {
                        groundCheckDelay = Time.time + 0.2f;
                        transform.position -= new Vector3(0, 0.5f, 0);
                    }
                    isGrounded = false;
                }
                

                if (isGrounded && !isStunned) {
                    if (isCurAniName("Idle")) {
                        FacingMatchInput();
                    }
                    // Refill at 1.25 per second: from empty to the default 25 takes 20 s.
                    shieldStrength = Mathf.MoveTowards(shieldStrength, shieldMax, Time.deltaTime * 1.25f);
                }

                if (isCurAniName("block") || isCurAniName("Block_Hit")) {
                    // Material slot 2 glows only while blocking; a full shield of 25 gives
                    // brightness 12.5.
                    myRenderer.materials[2].SetFloat("_Brightness", shieldStrength * 0.5f);
                } else {
                    myRenderer.materials[2].SetFloat("_Brightness", 0);
                }
            }

            // Written every frame, even while hanging, so the Animator always sees current ground,
            // facing and vertical stick.
            myAnimator.SetBool("isGrounded", isGrounded);
            myAnimator.SetInteger("Facing", facingControl.currentFacing);
            myAnimator.SetFloat("Vertical", inputVelocity.y);
            yield return null;
        }
    }

    void keysUpdate() {
        // A special press first turns the character toward the stick so the special fires that
        // way; zero x keeps the current facing.
        if (OnSpecialDown && allowSpecials && !isStunned && kbsLandDelay <= 0f) {
            if (inputVelocity.x > 0f) {
                facingControl.ForceFaceRight();
            } else if (inputVelocity.x < 0f) {
                facingControl.ForceFaceLeft();
            }            
        }

        // Cleared each frame, so ActionDown is true only on the frame an attack is consumed.
        myAnimator.SetBool("ActionDown", false);
        if (!isStunned && kbsLandDelay <= 0f) {
            //chain period
            if ((allowAttacks && OnActionDown) || (chainPeriod && OnActionDown) || (chainPeriod && stackedAttack)) {
                if (chainPeriod) {
                    chainPeriod = false;
                }

                if (stackedAttack) {
                    stackedAttack = false;
                }
                myAnimator.SetBool("ActionDown", true);

            } else if (!allowAttacks && OnActionDown) {
                stackedAttack = true;
            }
        }  
        
        // Held action is masked during layer-0 transitions as well as during stun and the landing
        // lockout.
        myAnimator.SetBool("ActionHeld", !isStunned && kbsLandDelay <= 0f && !myAnimator.IsInTransition(0) ? OnActionHeld : false);
        myAnimator.SetBool("SpecialDown", !isStunned && kbsLandDelay <= 0f && allowSpecials ? OnSpecialDown : false);
        if (ForceSpecialHeld) {
            myAnimator.SetBool("SpecialHeld", !isStunned && kbsLandDelay <= 0f ? ForceSpecialHeld : false);
        } else {
            myAnimator.SetBool("SpecialHeld", !isStunned && kbsLandDelay <= 0f ? OnSpecialHeld : false);
        }

        if (OnDefendDown) {
            // Each defend press restarts a 0.25 s window during which DefendHeld reads true even
            // if the button is already up.
            DefendReleaseDelay = Time.time + 0.25f;
        }
        // DefendDown also needs no running action, a shield above 0.5 and allowBlocks, and it is
        // refused during the first 0.1 s airborne. An inAirTime of 0 means grounded.
        myAnimator.SetBool("DefendDown", !isStunned && kbsLandDelay <= 0f && currentAction == null && allowBlocks && shieldStrength > 0.5f && (inAirTime == 0 || inAirTime > 0.1) ? OnDefendDown : false);
        if (ForceDefendHeld || Time.time < DefendReleaseDelay) {
            myAnimator.SetBool("DefendHeld", !isStunned && kbsLandDelay <= 0f && currentAction == null && shieldStrength > 0.5f ? true : false);
        } else {
            myAnimator.SetBool("DefendHeld", !isStunned && kbsLandDelay <= 0f && currentAction == null && shieldStrength > 0.5f ? OnDefendHeld : false);
        }

        // Jump input is blanked while lying down or while an action runs outside a transition.
        if (IsLaying || (currentAction != null && !myAnimator.IsInTransition(0))) {
            myAnimator.SetBool("OnJumpDown", false);
            myAnimator.SetBool("OnJumpHeld", false);
        } else {
            myAnimator.SetBool("OnJumpDown", !isStunned && kbsLandDelay <= 0f ? OnJumpDown : false);
            myAnimator.SetBool("OnJumpHeld", !isStunned && kbsLandDelay <= 0f ? OnJumpHeld : false);
        }
        myAnimator.SetBool("isHoldingEdge", isHoldingEdge);


        myAnimator.SetBool("DoingAction", currentAction != null ? true : false);
        myAnimator.SetBool("AirStunned", airStunned);

        // Started every frame, so the one-frame press flags are cleared after they have been read.
        StartCoroutine(ResetControlsAfterDelay());            
    }

    /// <summary>
    /// Each press flag set this frame is cleared after an end-of-frame wait, so a press is seen for
    /// one frame. The checks run in sequence, so each later flag waits one more frame end.
    /// </summary>
    IEnumerator ResetControlsAfterDelay() {
        if (OnJumpDown) {
            yield return new WaitForEndOfFrame();
            OnJumpDown = false;
        }
        if (OnActionDown) {
            yield return new WaitForEndOfFrame();
            OnActionDown = false;
        }
        if (OnSpecialDown) {
            yield return new WaitForEndOfFrame();
            OnSpecialDown = false;
        }
        if (OnDefendDown) {
            yield return new WaitForEndOfFrame();
            OnDefendDown = false;
        }
    }

    /// <summary>
    /// Freezes the fighter: animation stops and the body becomes kinematic without gravity.
    /// </summary>
    void OnMatchEnd(int stars) {
        myAnimator.enabled = false;
        c_rigidBody.isKinematic = true;
        c_rigidBody.useGravity = false;
    }

    /// <summary>
    /// The rigidbody is cached here rather than in Awake; everything that touches c_rigidBody
    /// depends on this call.
    /// </summary>
    public void Spawn() {
        c_rigidBody = GetComponent<Rigidbody>();
        StartCoroutine(SpawnRoutine());
    }    

    /// <summary>
    /// Order: reset state, wire hitboxes, play Spawn facing the camera, stay kinematic for 1 s,
    /// start the frame loop, then after 0.5 s more end invincibility and mark spawn complete.
    /// </summary>
    IEnumerator SpawnRoutine() {
        dead = false;                   //set the playerController as alive
        myDamage = defaultDamage;       //reset damage percentage
        shieldStrength = shieldMax;     //fill up shield
        currentAction = null;           //reset any active action/coroutine

        SpawnComplete = false;
        // Re-enables a ledge left disabled by a grab from the previous life.
        if (currentGrabPoint != null) {
            currentGrabPoint.GetComponent<Collider>().enabled = true;
        }
        currentGrabPoint = null;
        resetKOValues();
        resetAllowedActions();
        smoothedInputVelocity = 0f;
        // Fresh history, so stale-move penalties do not carry over between lives.
        lastActions = new List<cs_charActions>();

        GameObject tmp = (GameObject)Instantiate(charFx_spawn, rawPos_spawn.position, Quaternion.identity);
        // Parenting makes the spawn effect follow the character.
        tmp.transform.parent = transform;

        if (Handler != characterHandlers.bot) {
            AssignInputControls();
        }

        // Hitboxes get their owner and join myHitboxes only on the first spawn, so repeat spawns
        // do not add duplicates.
        if (!initialized) {

            Collider[] allColliders = GetComponentsInChildren<Collider>();
            foreach (Collider col in allColliders) {
                if (col.tag == "HitBox") {
                    HitBox HB = col.GetComponent<HitBox>();
                    HB.Setup(this);
                    myHitboxes.Add(HB);
                } else if (col.tag == "Weapon") {
                    col.GetComponent<damageDealer>().SetPlayerScript(this);
                }
            }
            
            // Bots on the first team get an ally label and a green outline on material slot 4.
            if (Handler == characterHandlers.bot && team == globalValues.WarriorTeams[0]) {                
                myAllyLabel.SetActive(true);
                myRenderer.materials[4].SetColor("_OutlineColor", new Color(0f, 1f, 0f, 0.45f));
            }

        } else {
            myAvatarController.disableAllWeapons();
        }
        
        myAnimator.Play("Spawn");

        //make sure the character is facing the center of the arena
        if (transform.position.x < Camera.main.transform.position.x) {
            facingControl.ForceFaceRight();
        } else {
            facingControl.ForceFaceLeft();
        }
        c_rigidBody.freezeRotation = true;
        // Kinematic during the spawn animation, so gravity and hits cannot move the body for the
        // first second.
        c_rigidBody.isKinematic = true;

        myAvatarController.StartInvinsible();
        yield return new WaitForSeconds(1f);

        c_rigidBody.isKinematic = false;
        // The frame loop starts only once physics is live.
        StartCoroutine(customUpdate());

        yield return new WaitForSeconds(.5f);
        myAvatarController.StopInvinsible();
        initialized = true;
        SpawnComplete = true;
    }

    bool IsPlayingCharacter() {
        // Decided by the shared WarriorTypes entry for this ID, not by Handler.
        if (globalValues.WarriorTypes[ID] == characterHandlers.bot) {
            return false;
        } else {
            return true;
        }
    }

    void AssignInputControls() {
        // Finds the on-screen controls by name; if they are missing it logs and leaves input
        // unassigned.
        GameObject controls = GameObject.Find("TouchPadControls");
        if (controls == null) {
            Debug.Log("[PlayerScript] Input buttons not detected");
            return;
        }
        ActionButtonController[] buttonControllers = controls.GetComponentsInChildren<ActionButtonController>();
        JoystickDigitalController[] Joysticks = controls.GetComponentsInChildren<JoystickDigitalController>();

        foreach (var btn in buttonControllers) {
            // Every button and joystick under the controls object sends commands to this player's
            // handler.
            btn.commandsHandler = commandsHandler;
        }
        foreach (var j in Joysticks) {
            j.commandsHandler = commandsHandler;
        }
    }

    /// <summary>
    /// Applies a hit. Damage is attack damage × attacker multiplier × stale factor, added to
    /// myDamage, which then sets knockback power. At or above 50 power it starts a KO launch with
    /// animator-speed drag; below that it starts a flinch with an impulse and fixed hit stun. A
    /// null action only clears stun and smoothing.
    /// </summary>
    public void takeDamage(PlayerScript attackingPlayer, cs_charActions attackAction) {
        resetKOValues ();
        smoothedInputVelocity = 0;
        if (attackAction == null) {
            return;
        }

        canAirJump = true;
        airStunned = false;

        isStunned = true;
        // Turning to the attacker first makes GetFacingDir below reflect the attacker's side.
        facingControl.FaceTowards(attackingPlayer.transform.position);
        kbsAngle = attackAction.kbsAngle;

        float dmg = attackAction.attackDamage * attackingPlayer.attackMultiplier;
        dmg *= attackAction.staleFactor;
        float kbsScalar = attackAction.kbsScale;
        float kbsBaseForce = attackAction.kbsBase;

        myAvatarController.disableAllWeapons();

        if (isHoldingEdge)
        {
            StartCoroutine(OnEdgeRelease(false));
            StopCoroutine("OnGrabPointAvailable");
            transform.position = preGrabEdgePosition;            
        }
        // Earlier momentum is wiped, so the new knockback starts from rest.
        c_rigidBody.velocity = Vector3.zero;



        myDamage += dmg;

        StopAllFreezes();

        // Example with weight 100, scale 1, base 0: prior damage 40 plus a 10 hit gives myDamage
        // 50, then (5 + 25) × 1 × 1.4 + 18 = 60, which reaches the KO threshold.
        float kbsPower = ((myDamage / 10 + ((myDamage * dmg) / 20)) * (200 / (myWeight + 100)) * 1.4f + 18) * kbsScalar + kbsBaseForce;
        // A nonzero setKO replaces the computed power outright.
        if (attackAction.setKO != 0) {
            kbsPower = attackAction.setKO;
        }

        if (kbsPower >= kbsPowerThreshold) {
            // The attacker is flagged frozen at once, before its own freeze coroutine runs.
            attackingPlayer.inAttackFreeze = true;
            // A small positive kbsTime marks knockback as running; SetKbsValues grows it each
            // unfrozen frame.
            kbsTime = 0.01f;
            hitStun = 0.25f;
            // Animator speed during knockback starts above 1 for strong hits. Example: power 80
            // gives 1 + 30 * 0.03 = 1.9, and SetKbsValues then drags it down until it falls below
            // 0.2.
            kbsSpeed = 1f + (kbsPower - kbsPowerThreshold) * 0.03f;
            kbsSpeedStart = kbsSpeed;
            if (RASettings.LogHurtHitBoxes) {
				Debug.Log("kbs power = " + kbsPower + ", kbs speed = " + kbsSpeed + ", kbs angle = " + kbsAngle + ", my damage = " + myDamage);
			}

            if (isGrounded) {
                // On the ground, angles below -0.25 are mirrored to positive, so a downward launch
                // goes up instead.
                if (kbsAngle < -0.25) {
                    kbsAngle = kbsAngle * -1;
                }
            }

            inKO = true;

            myAnimator.Play("kbs_start");

            StartCoroutine(FreezeKODefender(dmg));
            StartCoroutine(attackingPlayer.FreezeKOAttacker(dmg));
            resetAllowedActions();
        } else {
            kbsSpeed = 1.0f;
            hitStun = 0.35f + (attackAction.attackDamage / 100 * 2);
            // Forces the ground check to re-evaluate, since a flinch with hit stun left ignores
            // the ground.
            isGrounded = false;

            Vector2 flinchForce = attackAction.flinchForce;
            // A zero flinch force gets a default: x is -1 when GetFacingDir returns 1 and +1
            // otherwise, with y 0.5.
            if (flinchForce.x == 0 && flinchForce.y == 0) {
                //if baseForce is not set in editor
                if (facingControl.GetFacingDir() == 1) {
                    flinchForce = new Vector2(-1f, 0.5f);
                } else {
                    flinchForce = new Vector2(1f, 0.5f);
                }
                
            } else if (flinchForce.x < 0 || flinchForce.x > 0) {
                if (facingControl.GetFacingDir() == 1) {
                    flinchForce.x = (attackAction.flinchForce.x*-1);
                }
            }

            Vector3 addForce;

            if (kbsPower > 20) {
                // Above 20 power the push grows by 1 per 8 power: power 36 gives flinchForce × 5.
                addForce = flinchForce * (3 + (kbsPower - 20) / 8);
            } else {
                addForce = flinchForce * 3;
            }

            if (RASettings.LogHurtHitBoxes) {
                Debug.Log("kbs power = " + kbsPower + ", hitStun = " + hitStun + ", my damage = " + myDamage);
            }

            // Restarts flinch from time 0 on every layer, even if already flinching.
            myAnimator.Play("flinch", -1, 0f);
            StartCoroutine(FreezeFlinchDefender(addForce, dmg));
            StartCoroutine(attackingPlayer.FreezeFlinchAttacker(dmg));
            resetAllowedActions();
        }
        
    }
        
    /// <summary>
    /// Hit-stop for the defender: frozen animation and random jitter within 0.25 around the hit
    /// spot for damage/100 seconds (15 damage gives 0.15 s). The flinch impulse is applied only
    /// once the shake ends.
    /// </summary>
    IEnumerator FreezeFlinchDefender(Vector2 addForceVector, float atk_dmg) {
        inFreeze = true;
        myAnimator.speed = 0f;
        float time = atk_dmg / 100;
        Vector3 pos = transform.position;
        while (time > 0) {
            transform.localPosition = pos + Random.insideUnitSphere * (0.25f);
            time -= Time.deltaTime;
            yield return null;
        }
        c_rigidBody.AddForce(addForceVector, ForceMode.Impulse);
        myAnimator.speed = 1f;
        inFreeze = false;
    }

    /// <summary>
    /// Attacker hit-stop for the same damage/100 seconds, with camera shake of damage/110.
    /// </summary>
    IEnumerator FreezeFlinchAttacker(float atk_dmg) {
        
        inAttackFreeze = true;
        myAnimator.speed = 0f;
        float time = atk_dmg / 100;
        FollowGroupCamera.self.ShakeIntensity = atk_dmg / 110;
        yield return new WaitForSeconds(time);
        myAnimator.speed = 1f;
        inAttackFreeze = false;
    }

    /// <summary>
    /// The KO version jitters a little wider, 0.3, and adds no force; the launch comes from the
    /// knockback state instead.
    /// </summary>
    IEnumerator FreezeKODefender(float atk_dmg) {

        inFreeze = true;
        myAnimator.speed = 0f;
        float time = atk_dmg / 100;
        Vector3 pos = transform.position;
        while (time > 0) {
            transform.localPosition = pos + Random.insideUnitSphere * (0.3f);
            time -= Time.deltaTime;
            yield return null;
        }
        myAnimator.speed = 1f;
        inFreeze = false;
    }

    IEnumerator FreezeKOAttacker(float atk_dmg) {

        inAttackFreeze = true;
        myAnimator.speed = 0f;
        float time = atk_dmg/100;
        // KO hits shake the camera harder than flinches: damage/85 against damage/110.
        FollowGroupCamera.self.ShakeIntensity = atk_dmg / 85;
        yield return new WaitForSeconds(time);
        myAnimator.speed = 1f;
        inAttackFreeze = false;
    }

    /// <summary>
    /// Clears both freeze flags and restores animator speed, so a new hit starts unfrozen.
    /// </summary>
    void StopAllFreezes() {
        StopCoroutine("FreezeFlinchDefender");
        StopCoroutine("FreezeKODefender");
        StopCoroutine("FreezeKOAttacker");
        StopCoroutine("FreezeFlinchAttacker");
        inFreeze = false;
        inAttackFreeze = false;
        myAnimator.speed = 1f;
    }
    

    /// <summary>
    /// Waits recoilTimer seconds, then zeroes x and z velocity and keeps y, ending the block push.
    /// </summary>
    IEnumerator Block_ResetVelocity () {
        float timer = 0;

        while (timer < recoilTimer) {
            timer += Time.deltaTime;
            yield return null;
        }

        c_rigidBody.velocity = new Vector3(0, c_rigidBody.velocity.y, 0);
        yield return null;
    }

    public void OnCounterSuccessful() {
        StartCoroutine(FireAnimationOnce("OnCounter"));
    }

    /// <summary>
    /// Pushes the blocker away from the attacker's x with an instant velocity change of
    /// recoilSpeed. The reset timer is restarted by name so an earlier one cannot cut the new push
    /// short.
    /// </summary>
    public void OnBlockSuccessful(PlayerScript pScript, cs_charActions attackSourceAction) {
        StopCoroutine("Block_ResetVelocity");

        Vector3 tmp;
        if (pScript.transform.position.x > transform.position.x)
            tmp = new Vector3 (-recoilSpeed, 0, 0);
        else
            tmp = new Vector3(recoilSpeed, 0, 0);

        c_rigidBody.AddForce(tmp, ForceMode.VelocityChange);

        StartCoroutine (FireAnimationOnce ("OnBlock"));

        StartCoroutine("Block_ResetVelocity");
    }

    //stale damage
    public void StaleMoveCalculator() {
        if (currentAction != null) {
            int i = 1;
            float reduceFactor = 0f;
            lastActions.Reverse();
            foreach (cs_charActions action in lastActions) {
                if (currentAction.name == action.name) {
                    reduceFactor += calculateStaleFactor(i);
                }
                i++;
            }

            lastActions.Reverse();
            currentAction.staleFactor = 1f - reduceFactor;
            // The history keeps at most four entries, dropping the oldest.
            lastActions.Add(currentAction);

            if (lastActions.Count > 4) {
                lastActions.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Recency weights: the newest repeat costs 10%, then 8, 6, 4 and 2%.
    /// </summary>
    float calculateStaleFactor(int index) {
        if (index == 1) {
            return 0.1f;
        } else if (index == 2) {
            return 0.08f;
        } else if (index == 3) {
            return 0.06f;
        } else if (index == 4) {
            return 0.04f;
        } else if (index == 5) {
            return 0.02f;
        }
        return 0f;
    }

    /// <summary>
    /// Stops every coroutine on this component, including the frame loop, freezes and edge
    /// routines.
    /// </summary>
    public void CharacterDies() {
        dead = true;
        resetKOValues();
        StopAllCoroutines();
    }

    /// <summary>
    /// Opens attacks, specials and blocks, and clears the chain window and any buffered attack.
    /// </summary>
    public void resetAllowedActions () {
        allowAttacks = true;
        allowSpecials = true;
        allowBlocks = true;
        chainPeriod = false;
        stackedAttack = false;
    }

    /// <summary>
    /// Caches layer-0 state and transition info for this frame and derives IsLaying from the
    /// KnockOut substates.
    /// </summary>
    void processAnimEvents() {

        currentTransition = myAnimator.GetAnimatorTransitionInfo(0).nameHash;
        currentAnimation = myAnimator.GetCurrentAnimatorStateInfo(0);
        currentAnimationHash = currentAnimation.shortNameHash;

        if (currentAnimation.IsName("Base.KnockOut.KO_Land") || currentAnimation.IsName("Base.KnockOut.Laying")) {
            IsLaying = true;
        } else {
            IsLaying = false;
        }

        // On each state change after spawn, invincibility ends unless the new state is a dodge, so
        // it lasts only as long as the dodge state.
        if (lastAnimationHash != currentAnimationHash) {
            lastAnimationHash = currentAnimationHash;

            if (!IsDodging()) {

                if (SpawnComplete) {
                    myAvatarController.StopInvinsible();
                }
            }
        }


    }

    public bool IsDodging() {
        bool dodging = false;
        // Any of the four dodge states, standing or from lying, counts.
        if (isCurAniName("dodge_backward")
            || isCurAniName("dodge_forward")
            || isCurAniName("Dodge_Backward_Laying")
            || isCurAniName("Dodge_Forward_Laying")) {

            dodging = true;
        }

        return dodging;
    }

    public bool IsBlocking() {
        bool blocking = false;
        if (isCurAniName("block")
            || isCurAniName("Block_Hit")) {

            blocking = true;
        }

        return blocking;
    }

    /// <summary>
    /// A position at the same x counts as faced in either direction.
    /// </summary>
    public bool IsFacingPosition(Vector3 pos) {        
        if (facingControl.FacingRight) {            
            if (pos.x >= transform.position.x) {
                return true;
            }            
        }
        if(!facingControl.FacingRight) {
            if (pos.x <= transform.position.x) {
                return true;
            }            
        }


        return false;
    }

    public void OnJump() {
        // Jumping with no horizontal input also kills drift.
        if(inputVelocity.x == 0) {
            smoothedInputVelocity = 0f;
        }

        if (isHoldingEdge) {
            StartCoroutine(OnEdgeRelease(false));
            StopCoroutine("OnGrabPointAvailable");
        }

        Vector3 jumpVelocity = c_rigidBody.velocity;
        // Vertical velocity is set to 0.5 before the impulse, so a falling body gets the full
        // jump.
        jumpVelocity.y = jumpingVelocityY;
        c_rigidBody.velocity = jumpVelocity;

        if (isGrounded || isHoldingEdge) {
            // Ground and ledge jumps use jumpSpeedGrounded; air jumps use jumpSpeedAir, force the
            // JumpAir state and re-open actions.
            c_rigidBody.AddForce(Vector3.up * jumpSpeedGrounded, ForceMode.Impulse);
        } else {
            c_rigidBody.AddForce(Vector3.up * jumpSpeedAir, ForceMode.Impulse);
            
            myAnimator.Play("JumpAir");
            resetAllowedActions();
        }
    }

    public void OnWeaponReturn() {
        // The catch trigger fires only from Idle.
        if(isCurAniName("Base.Locomotion.Idle")) {
            myAnimator.SetTrigger("Catch");
        }
    }

    public bool isCurAniName(string name) {
        // Checks layer 0 only; IsName accepts either a full path or a short state name.
        return (myAnimator.GetCurrentAnimatorStateInfo(0).IsName(name));
    }

    public IEnumerator OnEdgeRelease(bool PullUp)
    {
        // PullUp is only logged; release works the same either way.
        Debug.LogWarning("[PlayerScript] OnEdgeRelease:" + PullUp);

        if (currentGrabPoint != null) {
            currentGrabPoint.GetComponent<Collider>().enabled = true;
        }

        currentGrabPoint = null;
        isHoldingEdge = false;
        canClimb = false;
        canAirJump = true;

        c_rigidBody.useGravity = true;
        // Blocks regrabbing any edge for 0.3 s.
        GrabbingThreshold = Time.time + 0.3f;
        yield return null;
    }

    /// <summary>
    /// Snaps the body to the ledge's position and rotation with gravity off and facing taken from
    /// the grab point. climbing is enabled only once the shared globalValues stick returns to zero,
    /// so input held from the approach does not drop the player at once.
    /// </summary>
    IEnumerator OnGrabPointAvailable()
    {
        Debug.LogWarning("[PlayerScript] OnGrabPointAvailable");

        isHoldingEdge = true;
        c_rigidBody.useGravity = false;
        c_rigidBody.velocity = Vector3.zero;
        myAnimator.Play("grab_edge_start");
        resetAllowedActions();
        transform.rotation = currentGrabPoint.transform.rotation;
        preGrabEdgePosition = transform.position;
        transform.position = currentGrabPoint.transform.position;
        facingControl.currentFacing = (int)currentGrabPoint.Facing;

        while (globalValues.inputVelocity.magnitude > 0)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        canClimb = true;
    }

    /// <summary>
    /// Detects a fast flick on the ground: one frame's change of at least 0.5 that ends at or past
    /// ±0.5. Example: y from 0.1 to 0.7 changes by 0.6 and restarts SmashTime. SmashTime keeps
    /// falling below zero while nothing restarts it.
    /// </summary>
    void calculateSmashTime() {

        Vector2 velocityChange = new Vector2(inputVelocity.x - lastFrameInput.x, inputVelocity.y - lastFrameInput.y);

        if (isGrounded) {
            if (velocityChange.y >= 0.5f && inputVelocity.y >= 0.5f) {
                SmashTime = SmashDuration;
            } else if (velocityChange.y <= -0.5f && inputVelocity.y <= -0.5f) {
                SmashTime = SmashDuration;
            } else if (velocityChange.x >= 0.5f && inputVelocity.x >= 0.5f) {
                SmashTime = SmashDuration;
            } else if (velocityChange.x <= -0.5f && inputVelocity.x <= -0.5f) {
                SmashTime = SmashDuration;
            }
        }

        myAnimator.SetFloat("SmashTime", SmashTime);

        SmashTime -= Time.deltaTime;
        lastFrameInput = inputVelocity;
    }

    /// <summary>
    /// Sets yaw directly to 90 or 270 toward the camera, bypassing FacingControl.
    /// </summary>
    public void ForceFacing () {
        if (transform.position.x < Camera.main.transform.position.x) {
            transform.localEulerAngles = new Vector3(0, 90, 0);
        } else {
            transform.localEulerAngles = new Vector3(0, 270, 0);
        }
    }

    public void FacingMatchInput () {
        // Reverses only when the stick points away from the facing, then lets FacingControl align.
        if (HasToReverseDirection()) {
            facingControl.ReverseFacing();
        }
        facingControl.MatchFacing();
    }

    void setForwardBackwardAnimator () {
        // Backward wins when checked first; both stay false during stun or the landing lockout.
        if (IsPressingBackward() && kbsLandDelay <= 0f && !isStunned) {
            myAnimator.SetBool("pressingForward", false);
            myAnimator.SetBool("pressingBackward", true);
        } else if (IsPressingForward() && kbsLandDelay <= 0f && !isStunned) {
            myAnimator.SetBool("pressingForward", true);
            myAnimator.SetBool("pressingBackward", false);
        } else {
            myAnimator.SetBool("pressingForward", false);
            myAnimator.SetBool("pressingBackward", false);
        }
    }

    bool HasToReverseDirection () {
        if (IsPressingBackward()) {
            return true;
        }

        return false;
    }

    bool IsPressingBackward () {
        // Judged relative to facing: facing right, stick x -0.3 is backward, while -0.15 is inside
        // the dead zone.
        if (facingControl.FacingRight) {
            return inputVelocity.x < -walkThreshold;
        } else {
            return inputVelocity.x > walkThreshold;
        }
    }

    bool IsPressingForward () {
        if (facingControl.FacingRight) {
            return inputVelocity.x > walkThreshold;
        } else {
            return inputVelocity.x < -walkThreshold;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        GameObject colExterior = col.gameObject;
        // Leaving the stage bounds plays an explosion aimed at the arena center and the death
        // sound, deactivates the player and asks ArenaManager about a respawn for this ID.
        if (colExterior.tag == "Stage Bounds")
        {
            GameObject explosion = (GameObject)Instantiate(charFx_explode, transform.position, Quaternion.identity);
            explosion.transform.LookAt(ArenaManager.ArenaCenter.position);
            if (sfx_onDeath != null) {
                GetComponent<AudioSource>().PlayOneShot(sfx_onDeath, 1f);
            }
            gameObject.SetActive(false);
            ArenaManager.self.CheckIfRespawn(ID);
        }
        else if (colExterior.tag == "Edge")
        {
            // An edge is recorded only after the regrab delay and when not stunned; disabling its
            // collider keeps it from triggering again while held.
            if (Time.time > GrabbingThreshold && !isStunned)
            {
                currentGrabPoint = colExterior.GetComponent<arenaGrabpoint>();
                currentGrabPoint.GetComponent<Collider>().enabled = false;
                canClimb = false;
            }
        }


    }

    //knock back state
    #region KBS
    bool IsBendingDownward() {
        // True while knockback still runs with a shallow angle, slowed speed and more than 0.3 s
        // elapsed; SetKbsValues then lowers the angle.
        return kbsAngle < 0.8f && kbsSpeed < 1.3f && kbsTime > 0.3f;
    }

    /// <summary>
    /// Returns the per-second drag on animator speed during KO. There is no drag for a window of
    /// 0.2 - 0.09 × start speed² seconds, shortened by 1.5 for angles above 0.8. Example: start 1.3
    /// and angle 0.5 give a window of 0.048 s; at kbsTime 0.5 drag is 0.9 × 0.452² + (0.005 -
    /// 0.048) + 1.5 ≈ 1.64. Steep angles multiply the drag by 1.75.
    /// </summary>
    float GetKbsDrag() {
        float kbsDrag;
        float tmp = 0.2f - (0.09f * Mathf.Pow(kbsSpeedStart, 2.0f));

        if (kbsAngle > 0.8) {
            tmp = tmp / kbsAngleDrag;
        }
        // Start speeds above about 1.49 make the window negative, so it is clamped to none.
        tmp = Mathf.Max(tmp, 0f); //force to be 0 or greater

        if (kbsTime <= tmp) {
            return 0f;
        }
        kbsDrag = (0.9f * Mathf.Pow(kbsTime - tmp, 2.0f)) + (0.01f * kbsTime - tmp) + kbsAngleDrag;

        if (kbsAngle > 0.8f) {
            return kbsDrag * 1.75f;
        }

        return kbsDrag;
    }

    void SetKbsValues() {
        // Ticks every Update, so hit stun falls by real time even while frozen.
        hitStun -= Time.deltaTime;

        if (inKO) {
            kbsSpeed -= Time.deltaTime * GetKbsDrag();
        } else {
            // Outside KO, kbsSpeed simply drains at 1 per second.
            kbsSpeed -= Time.deltaTime;
        }

        if (inKO) {
            // Knockback ends when animator speed drops below 0.2.
            if (kbsSpeed < 0.2f) {
                resetKOValues();
            } else {
                if (!kbs_effect.isPlaying) {
                    kbs_effect.Play(true);
                }
                if (!inFreeze && !inAttackFreeze) {
                    // kbsTime advances only while neither side is in hit-stop.
                    kbsTime += Time.deltaTime;
                }
            }
        } else if (!inKO && hitStun <= 0) {
            // A flinch ends when hit stun runs out, which clears the stun and marks no knockback.
            kbsTime = -1;
            isStunned = false;
        }

        if (IsBendingDownward()) {
            kbsAngle -= Time.deltaTime * kbsAngleDrag;
        }

        if (isStunned && inKO) {
            // KO launches fly without gravity; their path comes from the animation.
            c_rigidBody.useGravity = false;
        } else if (!inKO && isStunned) {
            // A flinch floats at first and gets gravity back once hit stun falls below 0.3; for
            // example, 0.55 of stun gives about 0.25 s without gravity.
            if (hitStun < 0.3f) {
                c_rigidBody.useGravity = true;
            } else {
                c_rigidBody.useGravity = false;
            }
            
        } else {
            // Unstunned: no knockback, the effect stops, and gravity follows the running action's
            // useGravity setting.
            kbsTime = -1;
            if (kbs_effect.isPlaying) {
                kbs_effect.Stop(true);
            }

            if (currentAction == null || (currentAction != null && currentAction.useGravity)) {
                c_rigidBody.useGravity = true;
            } else {
                c_rigidBody.useGravity = false;
            }


        }

        if (inKO && !inFreeze && !inAttackFreeze) {
            // In KO the animator plays at kbsSpeed; otherwise it runs at 1, except during
            // hit-stop, when the freeze coroutines own the speed.
            myAnimator.speed = kbsSpeed;
        } else if (!inFreeze && !inAttackFreeze) {
            myAnimator.speed = 1f;
        }


        myAnimator.SetFloat("kbsTime", kbsTime);
        myAnimator.SetFloat("kbsAngle", kbsAngle);
        myAnimator.SetFloat("kbsSpeed", kbsSpeed);
        myAnimator.SetFloat("hitStun", kbsSpeed);
    }
    /// <summary>
    /// Clears stun and KO; a kbsTime of -1 is what the landing check and SetKbsValues read as no
    /// knockback.
    /// </summary>
    void resetKOValues() {
        isStunned = false;
        inKO = false;
        hitStun = 0f;
        kbsTime = -1f;
    }
    #endregion

    private LayerMask GetMaskForCollidableSurfaces () {
        // Ground casts use the arena's playable surfaces, or the "Collisions" layer when there is
        // no arena manager.
        if (ArenaManager != null) {
            return ArenaManager.PlayableSurfaces;
        } else {
            return LayerMask.GetMask(new string[] { "Collisions" });
        }
    }

    /// <summary>
    /// Zeroes vertical and depth velocity and keeps horizontal velocity.
    /// </summary>
    void StopVerticalMovement () {
        float xDiretion = c_rigidBody.velocity.x;
        c_rigidBody.velocity = new Vector3(xDiretion, 0f, 0f);
    }

    public void EnableDamageMultiplier () {
        attackMultiplier = specialDamageMultiplier;
    }

    public void DisableDamageMultiplier () {
        attackMultiplier = regularDamageMultiplier;
    }

    /// <summary>
    /// Holds an Animator bool true until the end of the frame, acting as a one-frame pulse.
    /// </summary>
    public IEnumerator FireAnimationOnce (string Anim) {
        myAnimator.SetBool(Anim, true);
        yield return new WaitForEndOfFrame();
        myAnimator.SetBool(Anim, false);
    }

    /// <summary>
    /// Throttles logging to at most one message per logInterval (0.25 s); messages in between are
    /// dropped.
    /// </summary>
    public void LimitLog (string txt) {
        if (logTime < 0f) {
            logTime = logInterval;
            Debug.Log(txt);
        }
    }
}
