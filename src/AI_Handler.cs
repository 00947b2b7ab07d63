using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// AI Handler - A new Artificial Intelligence routine written from the ground up
/// </summary>
[RequireComponent(typeof(PlayerScript))]
public class AI_Handler : MonoBehaviour
{
	/////////////////////////////////////////
	///// VARIABLES ! NOT CONSTANT

	public float difficulty = 0.5f;

	private aiState currentState = aiState.Idling;

	//////////////////////////////////////////
	///// CONSTANTS

	// atkDistanceMax  -  The farthest distance the AI will stop in
	private const float atkDistanceMax = 2.5f;
	// atkDistanceMin  -  The closest distance the AI will stop in
	private const float atkDistanceMin = 1.5f;

	// atkSpecialRateMax  -  Longest time the AI will wait for a special
	private const float atkSpecialRateMax = 5.0f;
	// atkSpecialRateMin  -  Shortest time the AI will wait for a special
	private const float atkSpecialRateMin = 0.25f;

	// atkRateMax  -  the longest delay between regular attacks
	private const float atkRateMax = 0.30f;
	// atkRateMin  -  the shortest delay between regular attacks
	private const float atkRateMin = 0.15f;

	// pauseAfterAttackMax  -  longest delay between attacks
	private const float pauseAfterAttackMax = 3.5f;
	// pauseAfterAttackMin  -  shortest delay between attacks
	private const float pauseAfterAttackMin = 1.0f;

	// jumpRateMax  -  longest delay for jumping
	private const float jumpRateMax = 0.8f;
	// jumpRateMin  -  shortest delay for juming
	private const float jumpRateMin = 0.2f;

	// closeThreshold  -  smallest distance from the arena edge
	private const float closeThreshold = 7.75f;
	// minGapThreshold  -  smallest distance between characters
	private const float minGapThreshold = 0.5f;

	// airSpecialDistanceThreshold  -  smallest vertical distance between characters to activate an aerial
	private const float airSpecialDistanceThreshold = 0.5f;

	// acquireTargetMaxDistance  -  longest distance throw at
	private const int acquireTargetMaxDistance = 9999;
	// acquireTargetPause  -  pause before afters
	private const float acquireTargetPause = 0.1f;

	// kDelayAfterKO  -  Time in seconds to delay after returning to altare after KO
	private const float kDelayAfterKO = 0.8f;

	/////////////////////////////////////////
	//// GRABBED REFERENCES

	// reference local PlayerScript (this should be on the same GameObject as the AI_Handler)
	private PlayerScript pScript;

	/////////////////////////////////////////
	///// LOCAL VARIABLES

	private float specialToNormalAttackRatio = 0.25f;

	// the AI should not attack until after this point
	private float attackTimer;

	// If the AI is facing the target
	private bool facingTarget;

	//the AI should not jump until after this point
	private float jumpDelay;

	// the AI will attack if it gets within this distance of the target
	private float ai_atkDistance;
	public float ai_atkRate;

	// list of other player objects in the scene
	private GameObject[] players;

	// current target to go after
	private PlayerScript currentTarget;

	// current distance between AI and current target
	private float distanceToTarget;
	// current distance from Arena 0,0 to the current target
	private float targetArenaPos;

	// the AI can change thier inputVelocity if current time has passed this
	private float inputDelay;

	/// tiny timer to slow down switching between the OnDirectionPress - to avoid busy moving, but still performing the proper action
	private float ProximityDirectionSwitchDelay;

	/// prevent switching targets suddenly mid-attack
	private float isCharging;

	/// function to force reset of current target between specified times
	private float targetSwitchThreshold;

	/// certain attacks are allowed to have 'follow-up' attacks, and the AI shouldn't just block or run away after that
	private float continueComboTime;

	/// how the AI's moving mode
	private PaceMode currentPace;

	/// pacing timers to randomize / control the cycling of walking 
	/// and running while moving to or from a target
	private float pacingTimer;

	// Used to control transitioning between attacking and idling states.
	private float stateTimer;

	private float blockTimer;
	public bool attackOnlyP0;

	public bool blockAlways;

	// used to determine whether the AI should block
	private float stmp_targetLastActionStamp;

	private RaycastHit hit;

	private float blockMultiplier = 1.0f;

	private float paceTimeSwitch = 7.5f;

	/////////////////////////////////////////

	private void Awake()
	{
		// pScript is required by RequireComponent, so this lookup only fails if that attribute is
		// removed.
		pScript = GetComponent<PlayerScript>();
		players = GameObject.FindGameObjectsWithTag("Player");
		// Picked once per bot, so each bot keeps one stop distance between 1.5 and 2.5 for the
		// whole match.
		ai_atkDistance = Random.Range(atkDistanceMin, atkDistanceMax);
		// The bot stays inert until OnCountdownEnd turns it on; Update's block check needs
		// currentTarget, which is set only then.
		enabled = false;
	}

	/// <summary>
	/// Runs every frame alongside customUpdate; blockTimer counts down here while handleBlockDodge
	/// waits on it to drop to zero.
	/// </summary>
	private void Update()
	{
		// Reads currentTarget without a null check, so it relies on AcquireNewTarget having run
		// before enabling.
		checkIfBlockNeeded();
		distanceToTarget = GetDistanceToCurrentTarget();
		stateTimer += Time.deltaTime;
		blockTimer -= Time.deltaTime;
	}

	public void OnCountdownEnd()
	{
		// start a FSM for this guy!
		if(pScript.Handler == characterHandlers.bot)
		{
			// Enabled before AcquireNewTarget so Update starts next frame, by which time a target
			// is set.
			enabled = true;
			// immediately get a target to then start the pacing routine
			AcquireNewTarget();
			// setup the pacing
			handlePacing();
			// make sure no other routines are still going
			StopAllCoroutines();
			// A blockAlways bot only holds guard and never runs the fight loop.
			if(!blockAlways)
				StartCoroutine("customUpdate");
			else
				StartCoroutine(BlockAlways());
		}
	}

	// custom fixed update loop
	private IEnumerator customUpdate()
	{
		// under duress, the AI will idle in anticipation / to calm down
		float idleTimer = 0f;
		// Difficulty shrinks the idle window; at difficulty 0.5 the range is 0.75 to 1.5 seconds.
		float idleTime = Random.Range(1f - ProcessWithDifficulty(0f, 0.5f), 2f - ProcessWithDifficulty(0f, 1f));

		// under normal circumstances, the duration they're allowed to
		// attack 
		float attackTime = Random.Range(ProcessWithDifficulty(4f, 6f), ProcessWithDifficulty(8f, 12f));

		// direction the AI wants to walk in
		int idleDirection = Random.Range(-1,2);

		// AI now allows themselves to muck about, or to stop in place
		float goofingOff = 0f;

		// time in seconds until AI goofs off
		float goofTime = 1f;

		// Last time the AI retreated
		float stmp_lastRetreatTime = 0f;

		// One pass per frame or per yield; each inner while loop owns the bot until its condition
		// clears.
		while (true)
		{
			// Reset each pass so block chances return to normal; it is raised to 1.5 only during
			// the after-attack pause.
			blockMultiplier = 1f;

			// emergency bot stuff - out of bounds right now!
			while (!IsOnMap(transform.position) && !pScript.isHoldingEdge)
			{
				// check x value of arena, and travel towards 0f
				if (transform.position.x < ArenaManager.self.ArenaHorizontalLimits[0])
				{
					// right
					pScript.inputVelocity.x = 1f;
				}
				else
				{
					// left
					pScript.inputVelocity.x = -1f;
				}

				// check for stunned or other incapacitation - air jumps if they haven't already
				if(pScript.hitStun < 0f && !pScript.isStunned)
				{
					// The air jump is spent here by hand so the next frame moves on to the
					// up-special branch.
					if(pScript.canAirJump)
					{
						logAI("recover by air jump");
						pScript.OnJump();
						pScript.canAirJump = false;
						yield return new WaitForSeconds(0.5f);
					}

					// Holding up while off the map makes the recovery special or jump aim upward.
					pScript.inputVelocity = new Vector2(pScript.inputVelocity.x, 1f);

					// if faling, and has no other air jump, and can use a special - use it if it's an up special
					if(!pScript.canAirJump && pScript.isCurAniName("Falling") && pScript.allowSpecials)
					{
						logAI("recover by up special");
						inputDelay = Time.time + acquireTargetPause;
						pScript.OnSpecialDown = true;
						// Leaves the off-map loop so the special plays out; inputDelay keeps Stop
						// and the run helpers from overwriting input for 0.1 seconds.
						break;
					}
				}
	
				yield return null;
			}

			/// target switching!
			while(currentTarget == null || !currentTarget.gameObject.activeSelf || !IsOnMap(currentTarget.transform.position) || Time.time >= targetSwitchThreshold)
			{
				// Throws on an empty enemy list, so at least one player on another team must
				// exist.
				AcquireNewTarget();
				// Forces a fresh target roll every 5 to 20 seconds even if the current one is
				// still valid.
				targetSwitchThreshold = Time.time + Random.Range(5f, 20f);
				Stop();
				yield return new WaitForSeconds(acquireTargetPause);
			}

			// playing on the edge!!!
			while(pScript.isHoldingEdge)
			{
				// While hanging on a ledge, attack if the target is close, otherwise press up to
				// climb; this rechecks every 0.25 seconds.
				if(GetDistanceToCurrentTarget() < ai_atkDistance)
				{
					pScript.OnActionDown = true;
				}
				else
				{
					pScript.inputVelocity = new Vector2(0f, 1f);
				}
				yield return new WaitForSeconds(atkSpecialRateMin);
			}

			// laying
			while(pScript.IsLaying)
			{
				Stop();
				pScript.OnActionDown = false;
				// Uses the cached distanceToTarget, not a fresh distance like the ledge branch
				// does.
				if(distanceToTarget < ai_atkDistance)
				{
					pScript.OnActionDown = true;
				}
				else
				{
					pScript.inputVelocity = new Vector2(0f, 1f);
				}
				yield return new WaitForSeconds(atkSpecialRateMin);
			}

			// idle or attack routine depending on how close to a target the bot is
			if(currentState == aiState.Idling && !IsTargetInAttackRange(TargetVerticalDist()))
			{
				// default behavior, short jogs, pacing, circling
				// AI moves / changes direction randomly, goofing off
				// before returning to fighting a target

				if(stateTimer > idleTime && goofingOff <= 0f)
				{

					// set state towards attacking for a while - 
					// resets after delay
					currentState = aiState.Attacking;
					// stateTimer is advanced in Update, so resetting it restarts the attack-state
					// clock.
					stateTimer = 0f;

					// stop in place after switching states
					Stop();
				}
				else
				{
					// A block is needed only when more than 0.15 seconds of guard remain.
					if(blockTimer > atkRateMin)
					{
						yield return StartCoroutine(handleBlockDodge());
					}

					// Counted here with deltaTime, but this branch can span several frames per
					// yield, so it runs roughly per pass.
					idleTimer += Time.deltaTime;

					// IsSpammingDirection also arms a 0.25 second lockout, so at most one
					// direction change goes through per 0.25 seconds.
					if(!IsSpammingDirection())
					{
						// reverse idle direction if target pos x is too much behind us
						// and we're not off the map, then goof off // not immediately - idleTimer needs to be larger than goofTime, and state in idle mode, about to switch

						if(!IsOnMap(transform.TransformPoint(new Vector3(0f, 0f, atkDistanceMin))))
						{
							// Turns back when a point 1.5 units ahead in local forward space
							// leaves the arena bounds.
							idleDirection *= -1;
						}
						else if(idleTimer > goofTime && stateTimer < idleTime)
						{
							idleDirection *= -1;
							idleTimer = 0f;
							// Goofing off lasts 1 to 2 seconds and counts down further below with
							// MoveTowards.
							goofingOff = Random.Range(1f, 2f);
							// decide if the bot becomes paranoid (goof time rapidly increases on harder settings)
							goofTime = Random.Range(ProcessWithDifficulty(2.5f, 5f), ProcessWithDifficulty(5f, 15f));
						}
						else if(goofingOff <= 0f)
						{
							// not goofing off, default to attempting to move towards the target
							if(IsOnMap(currentTarget.transform.position))
							{
								RunTowardsTarget();
							}
							else
							{
								// With the target off the map, wander at half speed; idleDirection
								// can be 0, which means standing still.
								pScript.inputVelocity.x = idleDirection * 0.5f;
							}
						}
					}

					// if still goofing off, allow parallel axis movement
					if(goofingOff > 0f && Time.time > inputDelay)
					{
						// inputDelay guards this so a just-issued special or attack input is not
						// cancelled.
						pScript.inputVelocity.x = 0f;
					}

					// reverse goof off state
					goofingOff = Mathf.MoveTowards(goofingOff, 0f, Time.deltaTime);

					yield return null;
				}
			}
			else
			{// any other pScript.currentState condition (default to attacking behavior)
				
				// start a general routine that can be overidden by
				// other dynamic processing

				if(blockTimer > atkRateMin)
				{
					yield return StartCoroutine(handleBlockDodge());
				}

				// while attacking, pace - closer to a walk
				pacingTimer += Time.deltaTime;
				// paceTimeSwitch is rerolled to a whole 5 to 9 seconds each time handlePacing
				// runs.
				if(pacingTimer >= paceTimeSwitch)
				{
					pacingTimer = 0f;
					handlePacing();
				}

				// if state is in attacking state, a duration, and not allowed to attack right now, then change to idling
				if(stateTimer > attackTime && Time.time < attackTimer)
				{
					// set state towards attacking for a while - 
					// resets after delay
					currentState = aiState.Idling;
					stateTimer = 0f;

					// stop in place after switching states
					Stop();
				}

				// if too close to the target, move away, then come running back
				if(IsTargetTooClose() && !IsSpammingDirection() && Time.time > inputDelay && Time.time > stmp_lastRetreatTime)
				{
					// Retreats are rate-limited to once per 5 seconds.
					stmp_lastRetreatTime = Time.time + 5f;

					// check random percentage for which one is proper chance of dodging
					if(Random.Range(0, 100) <= ProcessWithDifficulty(1f, 35f))
					{
						// face towards the opponent immediately, hold guard only for a time, then action down
						blockTimer = 0.5f;
						// Sets an animator direction flag toward the target; blockTimer 0.5 makes
						// the next pass enter handleBlockDodge.
						pScript.myAnimator.SetBool((currentTarget.transform.position.x > transform.position.x) ? "pressingForward" : "pressingBackward", true);
					}
					else
					{
						// pause for 1 second
						float retreatTime = 1f;

						// if player is running, the AI should not pause as long when retreating
						if(currentPace == PaceMode.Running)
							retreatTime = 0.8f;

						// repeat opposite direction for a moment
						while(retreatTime > 0.0f && Time.time < attackTimer)
						{
							// BLOCKING COND
							if(blockTimer > atkRateMin)
							{
								yield return StartCoroutine(handleBlockDodge());
							}

							if(!IsSpammingDirection())
							{
								RunOppDir();
							}

							retreatTime -= Time.deltaTime;

							// no larger than 3m (5f / 2 == ~2f + 1.5f)
							if(!IsOnMap(transform.TransformPoint(new Vector3(0f, 0f, 3f))))
							{
								// Flips the retreat if a point 3 units ahead is past the arena
								// limits.
								pScript.inputVelocity.x *= -1f;
							}

							yield return null;
						}

						// reset towards our target
						if(!IsSpammingDirection())
						{
							RunTowardsTarget();
						}

						// if we're spamming, allow ourselves to resume lock stance, but skip this process
						while(IsSpammingDirection())
							yield return null;
						// Stop is ignored while inputDelay is active, so a recent attack input
						// survives it.
						Stop();
					}
				}

				// not hit stunned nor blocking
				if(pScript.hitStun <= 0f)
				{
					// not in after attack pause? (attack timer)
					if(Time.time > attackTimer)
					{
						// move towards target, attack at the end
						// face the target
						UpdateFacingTarget();
						// Spends one frame turning toward the target before picking an attack.
						if(!facingTarget)
						{
							// if on map (line with almost the same x pos as target is under feet?)
							if(IsOnMap(currentTarget.transform.position) && !IsSpammingDirection())
							{
								RunTowardsTarget();
								yield return null;
							}
						}
						
						// chance of special
						if (Random.Range(0f, 1f) < specialToNormalAttackRatio)
						{
							// if an attack is used, run this stuff for the special attack
							if(SpecialAttack())
							{
								// reset attack timer
								ResetAttackTimer();
	
								// chain specials if they exist from the same bot
								while(Time.time < isCharging)
								{
									// BLOCKING COND
									if(blockTimer > atkRateMin)
									{
										yield return StartCoroutine(handleBlockDodge());
									}

									// Keeps the special button held until the charge window,
									// isCharging, runs out.
									pScript.OnSpecialHeld = true;

									yield return null;
								}

								// letgo!
								pScript.OnSpecialHeld = false;

								yield return null;
	
								Stop();
							}
						}
						else // make sure there's a regular attack to begin with
						{
							if(RegularAttack())
							{
								// follow up attacks, then reset attack timer
								ResetAttackTimer();

								// allow for several follow up attacks - 
								while(Time.time < continueComboTime && facingTarget)
								{
									// BLOCKING COND
									if(blockTimer > atkRateMin)
									{
										yield return StartCoroutine(handleBlockDodge());
									}

									// The combo ends on stun, on leaving the ground or on losing
									// facing; each repeat presses attack again every 0.25 seconds.
									if(!facingTarget || pScript.isStunned || !pScript.isGrounded)
										break;

									pScript.inputVelocity = new Vector2(0, 0f);
									pScript.OnActionDown = true;
									yield return new WaitForSeconds(atkSpecialRateMin);
								}

								Stop();
							}
							else if(GetHorizontalDistance() > ai_atkDistance) // if this is true, we haven't attacked yet
							{
								// if on map (line with almost the same x pos as target is under feet?)
								if(IsOnMap(currentTarget.transform.position) && !IsSpammingDirection())
								{
									RunTowardsTarget();
								}
							}
							else if(CanJump(TargetVerticalDist()))
							{
								// range is greater than the vertical difference
								Jump();

								// reset the jump timer to a valid
								ResetJumpTimer();
							}
						}
					}
					else
					{
						/// in after attack pause - still trying to attack or jump if needed,
						/// else, go crazy along side the target / attack only if able
						yield return new WaitForEndOfFrame();

						// A higher multiplier raises block chances while the bot is in its
						// after-attack pause.
						blockMultiplier = 1.5f;

						///////////////////////////////////
						// play attack out if not complete
						while(pScript.currentAction != null)
						{
							// Waits for the current action to finish so movement doesn't cut it
							// short.
							Stop();
							yield return null;
						}

						// after attacking, some percent chance to...
						if(Time.time > stmp_lastRetreatTime)
						{
							// A whole number from 0 to 99; the three branches below split this
							// roll.
							float PercentChance = Random.Range(0, 100);

							// stand and close in
							if(PercentChance <= ProcessWithDifficulty(5f, 50f) && distanceToTarget >= ai_atkDistance)
							{
								while(Time.time < attackTimer)
								{
									// BLOCKING COND
									if(blockTimer > atkRateMin)
									{
										yield return StartCoroutine(handleBlockDodge());
									}

									UpdateFacingTarget();
									// Also pushes back the retreat stamp so a back-off doesn't
									// fire right after closing in.
									stmp_lastRetreatTime = Time.time + 2f;
									if(!facingTarget || pScript.isStunned || !pScript.isGrounded)
										break;
	
									// ideal walk mode
									currentPace = PaceMode.Walking;
	
									// if at a good distance, walk
									if(IsOnMap(currentTarget.transform.position) && !IsSpammingDirection())
									{
										RunTowardsTarget();
									}
	
									yield return null;
								}
							}
							else if(PercentChance > 50f) // run away and oval jump a little
							{
								while(Time.time < attackTimer)
								{
									// BLOCKING COND
									if(blockTimer > atkRateMin)
									{
										yield return StartCoroutine(handleBlockDodge());
									}

									UpdateFacingTarget();
									stmp_lastRetreatTime = Time.time + 2f;
									if(pScript.isStunned || !pScript.isGrounded)
										break;
	
									// ideal walk mode
									currentPace = PaceMode.Walking;
	
									if(!IsSpammingDirection())
									{
										RunOppDir();
										// ovalling!
									}
	
									// Stops backing off and turns around when a point 2 units
									// ahead leaves the arena.
									if(!IsOnMap(transform.TransformPoint(new Vector3(0f, 0f, 2f))))
									{
										pScript.inputVelocity.x *= -1f;
										break;
									}
	
									yield return null;
								}
							}
							else // pace only (10-20% chance)
							{
								while(Time.time < attackTimer)
								{
									// BLOCKING COND
									if(blockTimer > atkRateMin)
									{
										yield return StartCoroutine(handleBlockDodge());
									}

									UpdateFacingTarget();
									if(!IsSpammingDirection() && !facingTarget)
									{
										currentPace = PaceMode.Walking;
										RunTowardsTarget();
										yield return null;
										Stop();
									}

									// break out if in stun
									if(pScript.isStunned || !pScript.isGrounded)
										break;

									yield return null;
								}
							}
						} // closing time > stmp_block
					}


					// Guard is tapped for a single frame only, while that knockdown animation
					// plays with the target close.
					if(pScript.currentAnimation.IsName("Base.KnockOut.KO_Fall_Vertical") && distanceToTarget < ai_atkDistance)
					{
						// attempt a block after an attack is performed
						pScript.OnDefendDown = true;
						yield return new WaitForEndOfFrame();
						pScript.OnDefendDown = false;
					}

				}// closing if for base stun

			}// closing if else for idling vs attack state

			// nothing processing this frame - did not use a special
			// and did not use an attack requiring a frame of direction
			// to determine
			yield return null;
		}
	}

	/// <summary>
	/// Removes only this component; the PlayerScript stays on the object.
	/// </summary>
	private void OnMatchEnd(int stars)
	{
		// destroy this component
		Destroy(this);
	}

	/////////////////////////////////////////
	///// GENERAL ROUTINES

	/// <summary>
	/// selects a new target based on the current number of players
	/// without targeting itself
	/// </summary>
	public void AcquireNewTarget()
	{
		logAI("AcquireNewTarget");
		// Only players on a different team qualify, and the bot's own object is skipped.
		List<PlayerScript> newEnemies = new List<PlayerScript>();
		
		// Search for other players
		for(int i = 0; i < globalValues.matchCharacters.Length; i++)
		{

			if(globalValues.matchCharacters[i] == null)
				continue;
			
			if(globalValues.matchCharacters[i] != this.gameObject)
			{
				PlayerScript player = globalValues.matchCharacters[i].GetComponent<PlayerScript>();
				if(player.team != pScript.team)
					newEnemies.Add(player);
			}
			
		}
		
		// Random.Range with int arguments excludes the maximum, so every enemy can be picked; an
		// empty list throws.
		currentTarget = newEnemies[UnityEngine.Random.Range(0, newEnemies.Count)];
		logAI("new target = " + currentTarget.ID);
	}

	/// <summary>
	/// Checks if the raycast 1.25m ahead and angled down hits a platform
	/// </summary>
	/// <returns><c>true</c>, if ground ahead was ised, <c>false</c> otherwise.</returns>
	private bool IsGroundAhead()
	{
		// Casts 1 unit down from 0.5 up and 1.25 ahead in local space, against playable surfaces
		// only.
		return Physics.Raycast( new Ray( transform.TransformPoint(new Vector3(0f,0.5f,1.25f)),Vector3.down ),
			out hit, 1f, ArenaManager.self.PlayableSurfaces );
	}

	public bool IsOnMap(Vector3 pos)
	{
		// The bounds are exclusive, so standing exactly on a limit counts as off the map.
		if(pos.x <= ArenaManager.self.ArenaHorizontalLimits[0] || pos.x >= ArenaManager.self.ArenaHorizontalLimits[1])
			return false;
		else
			return true;
	}

	private void checkIfBlockNeeded()
	{
		// if not the same as last action stamp, and ai hasn't applied a block timer yet
		if(stmp_targetLastActionStamp != currentTarget.castedAttackTimeStamp && currentTarget.stateAction != null && Random.Range(0,100) <= ProcessWithDifficulty(5f * blockMultiplier, 40f * blockMultiplier))
		{
			// check to see if attack is special, and that the damage is higher than the shield strength
			Vector3 targetRelToAI = currentTarget.transform.InverseTransformPoint(pScript.waistePoint.position);
			// Ranges are widened by 2 for this check, so the bot reacts before the attack could
			// actually reach it.
			if(currentTarget.stateAction.info_isSpecial && SpecialInRange(currentTarget.stateAction,targetRelToAI, 2f) || !currentTarget.stateAction.info_isSpecial && AttackInRange(currentTarget.stateAction, targetRelToAI, 2f))
			{
				// apply block!
				blockTimer = currentTarget.stateAction.aiBlockTimeNeeded;
			}
		}

		// assign last stamp
		stmp_targetLastActionStamp = currentTarget.castedAttackTimeStamp;
	}

	private IEnumerator handleBlockDodge()
	{
		// stop movement momentarily
		Stop();
		pScript.inputVelocity = Vector2.zero;

		// actually if dodging...
		bool Dodge = Random.Range(0, 100) <= ProcessWithDifficulty(1f,35f);

		// hold guard input
		while(blockTimer > 0f)
		{
			pScript.OnDefendDown = true;
			pScript.OnDefendHeld = true;
			// block down!

			// check if target has an attack active, and that it's stronger than the shield
			if(currentTarget.currentAction != null)
			if(currentTarget.currentAction.attackDamage > pScript.shieldStrength && Dodge)
			{
				// if there's ground ahead, go forward, otherwise - retreat
				if(IsOnMap(transform.TransformPoint(new Vector3(0f, 0f, 2f))))
				{
					RunTowardsTarget();
				}
				else
				{
					RunOppDir();
				}

				// end the entire timer (no further dodging) and exit the loop
				blockTimer = 0f;
				// Zeroing attackTimer lets the bot attack again right after a dodge.
				attackTimer = 0f;
				break;
			}

			yield return null;
		}

		// release guard
		pScript.OnDefendHeld = false;
		pScript.OnDefendDown = false;
	}

	/////////////////////////////////////////
	///// CALCULATIONS & FLAGS

	private bool IsSpammingDirection()
	{
		// Returns false at most once per 0.25 seconds and arms the next window, so calling it is
		// not side-effect free.
		if(Time.time > ProximityDirectionSwitchDelay)
		{
			ProximityDirectionSwitchDelay = Time.time + atkSpecialRateMin;
			return false;
		}
		else
			return true;
	}

	private float GetHorizontalDistance()
	{
		float xDistance = currentTarget.transform.position.x - transform.position.x;
		if (xDistance < 0f)
			xDistance *= -1f;

		return xDistance;
	}

	private float TargetVerticalDist()
	{
		return (currentTarget.transform.position.y - pScript.transform.position.y);
	}

	private float TargetHorizontalDist()
	{
		return (currentTarget.transform.position.x - pScript.transform.position.x);
	}

	public float ProcessWithDifficulty(float min, float max)
	{
		// The sum times difficulty, not an interpolation; for (5, 50) at 0.5 it gives 27.5, and at
		// difficulty 1 it can pass max.
		return (min + max) * difficulty;
	}

	private void handlePacing()
	{
		logAI("calculate pace mode!");
		// special conditions, if difficulty is low, the AI should stay in walk mode
		if(difficulty <= 0.7f)
		{
			// At difficulty 0.5 the run threshold is 67, so about 67 percent of rolls run.
			if(UnityEngine.Random.Range(0,100) >= (22f + (difficulty * 90f)))
			{
				// run chance icnreases
				currentPace = PaceMode.Walking;
			}
			else
			{
				// run mode
				currentPace = PaceMode.Running;
			}
		}
		else
		{

			// Above 0.7 difficulty, about 85 percent of rolls run.
			if(UnityEngine.Random.Range(0,100) >= 85f)
			{
				// walk mode
				currentPace = PaceMode.Walking;
			}
			else
			{
				// run mode
				currentPace = PaceMode.Running;
			}
		}

		// change pace mode after this time
		paceTimeSwitch = Random.Range(5,10);


		if(currentPace == PaceMode.Walking)
			logAI("current pace = Walking");
		else if(currentPace == PaceMode.Running)
			logAI("current pace = run");
	}


	/////////////////////////////////////////
	///// INPUT ROUTINES

	/// <summary>
	/// exits the bot off of the ledge after a delay
	/// </summary>
	private IEnumerator ExitEdge()
	{
		logAI("Init ExitEdge Routine");
		yield return new WaitForSeconds(kDelayAfterKO);
		pScript.inputVelocity = new Vector2(0f, 1f);

		logAI("Leave ExitEdge Routine");

		// either alive, or done waiting
		StopAllCoroutines();
		// StopAllCoroutines also stops this routine, so nothing after it runs.
		StartCoroutine(customUpdate());

	}

	private IEnumerator BlockAlways()
	{
		while(true)
		{
			pScript.OnDefendDown = true;
			pScript.OnDefendHeld = true;

			yield return null;
		}
	}

	private bool IsGameRunning()
	{
		// True when the game is not playing, so loop callers stop.
		return (globalValues.currentGameState != GameState.playing); // return false so that the loop breaks
	}

	private bool IsTargetInAttackRange(float targetVerticalDist)
	{
		// Counts as in range only within ai_atkDistance and within 2 units vertically.
		return ((distanceToTarget < ai_atkDistance  && Mathf.Abs(targetVerticalDist) < 2.0f));
	}

	private IEnumerator PauseAfterAttack()
	{
		float pause = Random.Range(pauseAfterAttackMin, pauseAfterAttackMax);
		yield return new WaitForSeconds(pause);
		logAI("After attack pause finished");
	}

	/// <summary>
	/// performs all checks needed to determine if the AI is below the target,
	/// and is in range needed to use a jump to get to them
	/// </summary>
	private bool CanJump(float targetVerticalDist)
	{
		
		if((targetVerticalDist > 1f) && Time.time > jumpDelay)
			return true;
		else
			return false;
	}

	private bool IsTargetTooClose()
	{
		targetArenaPos = Mathf.Abs(currentTarget.transform.position.x);
		return Mathf.Abs(currentTarget.transform.position.x - transform.position.x) < minGapThreshold;
	}
	
	private bool IsTargetClose()
	{
		return (targetArenaPos < closeThreshold);
	}

	/// <summary>
	/// checks to see if target is above AI, is within a set minimum theshold, 
	/// and that the AI can air jump / special
	/// </summary>
	private bool IsAirSpecialReady( float targetVerticalDist )
	{
		// returns true if we are low enough to the target, and if your character is still able to do an air jump, and that at this moment
		// your vertical distance is greater than the threshold
		if(targetVerticalDist > airSpecialDistanceThreshold && pScript.canAirJump && pScript.inAirTime > 0.5f)
			return true;
		else
			return false;
	}

	private bool IsCharacterInAcquireReach(GameObject target)
	{
		float targetDistance = Vector3.Distance(target.transform.position ,pScript.transform.position);
		return (targetDistance < acquireTargetMaxDistance);
	}

	private float GetDistanceToCurrentTarget()
	{
		return Vector3.Distance(currentTarget.transform.position ,pScript.transform.position);
	}

	private void ResetAttackTimer()
	{
		// At difficulty 0.5 the range is 1.375 to 2.5 seconds before the next attack.
		ai_atkRate = Random.Range(2.5f - ProcessWithDifficulty(0f, 2.25f), 4.5f - ProcessWithDifficulty(0f, 4f));
		attackTimer = Time.time + ai_atkRate;
	}

	private void ResetJumpTimer()
	{
		jumpDelay = Time.time + Random.Range(jumpRateMin, jumpRateMax);
	}

	private void UpdateFacingTarget()
	{
		facingTarget = pScript.GetComponent<FacingControl>().IsInFrontOf(currentTarget.transform.position);
	}

	private void RunOppDir()
	{
		if(currentTarget.transform.position.x < pScript.transform.position.x)
			RunRight();
		else
			RunLeft();
	}

	private void RunTowardsTarget()
	{
		if(currentTarget.transform.position.x < pScript.transform.position.x)
			RunLeft();
		else
			RunRight();
	}

	/////////////////////////////////////////
	///// BOT INPUTS

	/// <summary>
	/// stop the bot from jogging in either direction
	/// </summary>
	private void Stop()
	{
		// only in a position update routine? if nothing is currently forcing input...
		logAI("Stop - reset inputVelocity to (0, 0)");
		// Every movement helper is skipped while inputDelay is active, so attack and special
		// inputs keep their set direction.
		if(Time.time > inputDelay)
		{
			pScript.inputVelocity.x = 0f;
			pScript.inputVelocity.y = 0f;
		}
	}


	/// <summary>
	/// moves the bot towards the left of the screen
	/// </summary>
	private void RunLeft()
	{
		if(Time.time > inputDelay)
		{
			switch(currentPace)
			{
				case PaceMode.Walking:
					pScript.inputVelocity.x = -0.5f;
					break;
				case PaceMode.Running:
					pScript.inputVelocity.x = -1f;
					break;
			}

			pScript.inputVelocity.y = 0f;
		}
	}

	/// <summary>
	/// moves the bot towards the right of the screen
	/// </summary>
	private void RunRight()
	{
		if(Time.time > inputDelay)
		{
			switch(currentPace)
			{
				case PaceMode.Walking:
					pScript.inputVelocity.x = 0.5f;
					break;
				case PaceMode.Running:
					pScript.inputVelocity.x = 1f;
					break;
			}

			pScript.inputVelocity.y = 0f;
		}
	}


	private void RandomJumpOrCrouch()
	{
		logAI("Jump or Crouch");

		pScript.inputVelocity.y = UnityEngine.Random.Range(-1f, 1f);
	}


	/// <summary>
	/// takes in the special and the relative position from the target, and with
	/// a very small temp collider mesh, checks this against the specials'
	/// collider mesh. Returns true if the mesh intersects the special attack mesh
	/// gizmo
	/// </summary>
	/// <returns><c>true</c>, if range was specialed, <c>false</c> otherwise.</returns>
	/// <param name="Action">Action.</param>
	/// <param name="pos">Position.</param>
	private bool SpecialInRange( cs_charActions Action, Vector3 pos, float multiplier )
	{
		// account for use of -x (this doesn't affect the z range
		if(pos.x < 0)
			pos.x *= -1f;

		// Uses local z as horizontal reach because the character faces along its forward axis, as
		// set in FacingControl.
		if( pos.z >= Action.aiAtkRangeHorizontal[0] * multiplier && pos.z <= Action.aiAtkRangeHorizontal[1] * multiplier && pos.y >= Action.aiAtkRangeVertical[0] && pos.y <= Action.aiAtkRangeVertical[1] )
		{
			return true;
		}
		else
			return false;
	}


	/// <summary>
	/// performs a special attack. This also determines which type of special
	/// attack if there are more than one specials
	/// </summary>
	private bool SpecialAttack()
	{
		List<cs_charActions> usableSpecials = new List<cs_charActions>();

		Vector3 TargetPosRelativeToMe = transform.InverseTransformPoint(currentTarget.waistePoint.position);


		// loop through all specials, if the target is within the action vector2s,
		// and special bool is true
		int len = pScript.actionScript.allActions.Count;
		for(int i = 0; i < len; i++)
		{
			if(!pScript.actionScript.allActions[i].info_isSpecial)
				continue;

			// don't select specials if they "info_checkForEdge" is true, and the area the special will touch is off the map
			if(pScript.actionScript.allActions[i].info_checkForEdge && !IsOnMap(transform.TransformPoint(new Vector3(0f, 0f, pScript.actionScript.allActions[i].aiAtkRangeHorizontal.y))))
				continue;

			// different spam timer per action
			if(Time.time < pScript.actionScript.allActions[i].aiSpamTimer)
				continue;

			// also need to make sure that the AI doesn't do an air special if target is below
			if(SpecialInRange( pScript.actionScript.allActions[i], TargetPosRelativeToMe, 1f ))
			{
				// check ground action vs special action
				if (pScript.isGrounded && pScript.actionScript.allActions[i].infoIsGroundAttack 
					|| !pScript.isGrounded && pScript.actionScript.allActions[i].infoIsAirAttack)
				{
					// add to the list of useable specials
					usableSpecials.Add(pScript.actionScript.allActions[i]);
				}

			}

		}// closing for loop

		// actually process the input - running the attack
		if(usableSpecials.Count > 0)
		{
			// pick random special from list
			cs_charActions newSpecial = usableSpecials[Random.Range(0, usableSpecials.Count)];
			// Each special keeps its own cooldown, so it can't be picked again until its anti-spam
			// delay has passed.
			newSpecial.aiSpamTimer = Time.time + newSpecial.aiAntiSpamDelay;

			// set the chain special timer
			if(newSpecial.aiSpecialChargeTime > 0f)
			{
				isCharging = Time.time + newSpecial.aiSpecialChargeTime;
			}

			// if the special needs a horizontal direction, then hold that direction
			if(newSpecial.info_directionInput.x > 0f)
			{
				// Holds toward the target for a special that needs a forward direction.
				pScript.inputVelocity = new Vector2( ( currentTarget.transform.position.x < pScript.transform.position.x) ? -1 : 1, 0f);
			}
			else if(newSpecial.info_directionInput.y != 0f)
			{
				pScript.inputVelocity = new Vector2(0f, newSpecial.info_directionInput.y);
			}
			else
			{
				// set the speed percentage to 0
				pScript.myAnimator.SetFloat("SpeedPercent", 0f);
				pScript.inputVelocity = new Vector2(0f,0f);
			}

			// let the inputs work
			inputDelay = Time.time + acquireTargetPause;

			// start the special!
			pScript.OnSpecialDown = true;

			// special is acquired, and a special attack 
			// a special was acquired, and used
			return true;
		}

		// - new special was not found in range
		// - new special was in range, but the attack could not be used for one of
		// the need checks
		return false;
	}

	private bool AttackInRange( cs_charActions Action, Vector3 pos, float multiplier )
	{
		if(pos.z >= Action.aiAtkRangeHorizontal[0] * multiplier && pos.z <= Action.aiAtkRangeHorizontal[1] * multiplier && pos.y >= Action.aiAtkRangeVertical[0] && pos.y <= Action.aiAtkRangeVertical[1] )
		{
			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// performs a near distance attack towards the target
	/// also determines which of the nearby attacks to use if there are more
	/// than one
	/// </summary>
	private bool RegularAttack()
	{
	
		List<cs_charActions> usableAttacks = new List<cs_charActions>();
		
		Vector3 TargetPosRelativeToMe = transform.InverseTransformPoint(currentTarget.waistePoint.position);
		

		// loop through all actions, if the target is within the action vector2s,
		// and the action is not a special
		int len = (pScript.actionScript.allActions.Count);
		for(int i = 0; i < len; i++)
		{
			if(AttackInRange( pScript.actionScript.allActions[i], TargetPosRelativeToMe, 1f ))
			{
				//  does action require the target to be in the air or on the ground
				if( !pScript.actionScript.allActions[i].info_ignore && !pScript.actionScript.allActions[i].info_isSpecial)
					if (pScript.isGrounded && pScript.actionScript.allActions[i].infoIsGroundAttack 
						|| !pScript.isGrounded && pScript.actionScript.allActions[i].infoIsAirAttack)
					{
						// add to the list of useable specials
						usableAttacks.Add(pScript.actionScript.allActions[i]);
					}
			}

		}// closing for loop

		// actually process the input - running the attack
		if(usableAttacks.Count > 0)
		{
			// pick random special from list
			cs_charActions newAttack = usableAttacks[Random.Range(0, usableAttacks.Count)];

			// all movement vars reset 
			pScript.inputVelocity = new Vector2(0f, 0f);

			// and the special attack is successfully found, and triggered - allow a left or right control input only if needed
			if(newAttack.info_directionInput.x > 0f) // if a function requires you to move towards the direction your character is facing
			{
				// Forward attacks push toward the target; the later x > 0 branch below can never
				// be reached.
				pScript.inputVelocity = new Vector2( (currentTarget.transform.position.x < pScript.transform.position.x) ? -1 : 1, 0f);
			}
			else if(newAttack.info_directionInput.x < 0f) // move backwards
			{
				pScript.inputVelocity = new Vector2( (currentTarget.transform.position.x < pScript.transform.position.x) ? 1 : -1, 0f);
			}
			else if(newAttack.info_directionInput.y != 0f)
			{
				pScript.inputVelocity = new Vector2(0f, newAttack.info_directionInput.y);
			}
			else if(newAttack.info_directionInput.x > 0f) // move forwards
			{
				pScript.inputVelocity = new Vector2(0f, 0f);
			}

			// roll dice to allow a follow up attack
			if(Random.Range(0f,10f - ProcessWithDifficulty(5f, 9f)) <= 1f)
			{
				continueComboTime = Time.time + newAttack.infoComboFollowUpTime;
			}

			// delay AI for just a moment until input reads
			inputDelay = Time.time + acquireTargetPause;

			// actually attack
			pScript.OnActionDown = true;

			// a regular attack was acquired, and used
			return true;
		}

		// not an aerial attack, or an input attack - using 
		// new attack was not found in range
		return false;
	}


	/// <summary>
	/// performs a jump for the AI which moves them towards the target
	/// </summary>
	private void Jump()
	{
		logAI("Jump");
		pScript.OnJumpDown = true;
	}

	private void logAI(string message)
	{
		if(RASettings.LogAi)
			Debug.Log("[AI Handler " +pScript.ID  + "] " + message);
	}
}
