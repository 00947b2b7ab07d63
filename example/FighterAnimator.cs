using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// What the fighters' animator controller asset would be: the states, the transitions the
	/// parameters drive, the animation events (sent to the animator's object) and the root motion.
	/// </summary>
	public class FighterAnimator : RuntimeAnimatorController
	{
		public static readonly FighterAnimator Instance = new FighterAnimator();

		const float walkSpeed = 3f;
		const float runSpeed = 6f;
		const float knockoutSpeed = 12f;
		const float climbTime = 0.4f;
		const float dodgeSpeed = 8f;
		const float dodgeTime = 0.4f;
		const float turnTime = 0.3f;

		static readonly Dictionary<string, string> paths = new Dictionary<string, string>();
		static readonly Dictionary<Animator, Vector3> ledges = new Dictionary<Animator, Vector3>();

		/// <summary>
		/// Moves: the weapon's active window and the end, in seconds (-1 for no weapon). A smash
		/// attack is an attack within the stick flick's SmashTime; a counter that takes a hit
		/// (OnCounter) strikes back.
		/// </summary>
		static readonly Dictionary<string, float[]> moves = new Dictionary<string, float[]>
		{
			{ "Attack", new[] { 0.1f, 0.3f, 0.45f } },
			{ "AirAttack", new[] { 0.1f, 0.35f, 0.5f } },
			{ "SmashAttack", new[] { 0.1f, 0.3f, 0.45f } },
			{ "CounterAttack", new[] { 0.05f, 0.25f, 0.4f } },
			{ "Projectile", new[] { -1f, -1f, 0.5f } },
			{ "Lightning", new[] { -1f, -1f, 0.6f } },
			{ "Counter", new[] { -1f, -1f, 0.6f } },
		};

		static FighterAnimator()
		{
			Add("Base", "Spawn");
			Add("Base.Locomotion", "Idle", "Walk", "Run", "RunTurn");
			Add("Base.Jump", "JumpStart", "JumpAir", "Falling");
			Add("Base.Attack", "Attack", "AirAttack", "SmashAttack", "CounterAttack");
			Add("Base.Special", "Projectile", "Lightning", "Counter", "Catch");
			Add("Base.Block", "block", "Block_Hit", "dodge_forward", "dodge_backward");
			Add("Base.Hurt", "flinch");
			Add("Base.KnockOut", "kbs_start", "KO_Fly", "KO_Fall_Vertical", "KO_Land", "Laying", "Dodge_Forward_Laying", "Dodge_Backward_Laying");
			Add("Base.Edge", "grab_edge_start", "grab_edge_idle", "climb");
		}

		static void Add(string layer, params string[] states)
		{
			foreach (string s in states) paths[s] = layer + "." + s;
		}

		public override string FullPath(string stateName)
		{
			return paths.TryGetValue(stateName, out string path) ? path : stateName;
		}

		/// <summary>
		/// True on the frame the state's time passes mark.
		/// </summary>
		static bool At(float t, float dt, float mark) { return t - dt <= mark && t > mark; }

		/// <summary>
		/// True on the frames the state's time passes a multiple of period.
		/// </summary>
		static bool Every(float t, float dt, float period) { return Mathf.Floor(t / period) != Mathf.Floor((t - dt) / period); }

		static void Event(Animator a, string name, object value = null)
		{
			if (value == null) a.gameObject.SendMessage(name, SendMessageOptions.DontRequireReceiver);
			else a.gameObject.SendMessage(name, value, SendMessageOptions.DontRequireReceiver);
		}

		static Vector3 Ledge(Animator a)
		{
			return ledges.TryGetValue(a, out Vector3 ledge) ? ledge : a.transform.position;
		}

		static string Special(Animator a)
		{
			float v = a.GetFloat("Vertical");
			return v > 0.5f ? "Lightning" : v < -0.5f ? "Counter" : "Projectile";
		}

		public override void Step(Animator a, float dt)
		{
			string path = a.currentState;
			string s = path.Substring(path.LastIndexOf('.') + 1);
			float t = a.timeInState;
			bool grounded = a.GetBool("isGrounded");

			if (moves.TryGetValue(s, out float[] move))
			{
				if (At(t, dt, 0f))
				{
					Event(a, "SetAction", s);
					// Attacks play clip 1, specials clip 2 (clip 0 is the jump's).
					Event(a, "OnPlayAudio", move[0] < 0f ? 2 : 1);
					// Specials (no weapon) play the cast effect and hide it at their end.
					if (move[0] < 0f) Event(a, "Emit");
					// The throw leaves the hand empty; the up special stops a fall, and leaves the
					// fighter helpless (no air attacks or specials) until it lands.
					if (s == "Projectile") Event(a, "HideWeapon");
					if (s == "Lightning" && !grounded)
					{
						Event(a, "ResetVelocityY");
						Event(a, "SetAirStun");
					}
					// The smash attack flashes and glows, and stops (still, its glow off) at its end.
					if (s == "SmashAttack")
					{
						Event(a, "doEffect_SmashFlash", 0);
						Event(a, "doEffect_CharacterFX", 0);
					}
				}
				if (move[0] >= 0f && At(t, dt, move[0])) Event(a, "initiateWeapon", 0);
				if (move[1] >= 0f && At(t, dt, move[1])) Event(a, "disableWeapon", 0);
				bool countered = s == "Counter" && a.GetBool("OnCounter");
				if (t >= move[2] || countered)
				{
					Event(a, "disableAllWeapons");
					if (move[0] < 0f) Event(a, "DisableEffect");
					if (s == "SmashAttack") Event(a, "Stop");
					a.Play(countered ? "CounterAttack" : grounded ? "Idle" : "Falling");
				}
				return;
			}

			switch (s)
			{
				case "Spawn":
					if (t >= 1f) a.Play("Idle");
					break;
				case "Idle":
				case "Walk":
				case "Run":
					if (!grounded) a.Play("Falling");
					else if (a.GetBool("OnJumpDown")) a.Play("JumpStart");
					else if (a.GetBool("ActionDown")) a.Play(a.GetFloat("SmashTime") > 0f ? "SmashAttack" : "Attack");
					else if (a.GetBool("SpecialDown")) a.Play(Special(a));
					else if (a.GetBool("DefendDown") || a.GetBool("DefendHeld")) a.Play("block");
					else if (s == "Idle" && a.TakeTrigger("Catch")) a.Play("Catch");
					else if (s == "Run" && a.GetBool("pressingBackward")) a.Play("RunTurn");
					else
					{
						// A walk turns round to the stick as it goes.
						if (s == "Walk" && a.GetBool("pressingBackward")) Event(a, "MatchInputDirection");
						float speed = a.GetFloat("SpeedPercent");
						bool forward = a.GetBool("pressingForward");
						string next = forward && speed > 0.85f ? "Run" : forward && speed > 0.2f ? "Walk" : "Idle";
						if (next != s) a.Play(next);
						else if (next != "Idle" && Every(t, dt, next == "Run" ? 0.25f : 0.4f)) Event(a, "OnFootstep");
						if (next != "Idle") a.deltaPosition = a.transform.forward * (next == "Run" ? runSpeed : walkSpeed) * dt;
					}
					break;
				case "RunTurn":
					// Skids to a halt, raising dust, then runs the other way.
					if (At(t, dt, 0f))
					{
						Event(a, "StopHorizontalVelocity");
						Event(a, "doEffect_FeetDust");
					}
					a.deltaPosition = a.transform.forward * runSpeed * Mathf.Clamp01(1f - t / turnTime) * dt;
					if (!grounded) a.Play("Falling");
					else if (t >= turnTime)
					{
						Event(a, "ReverseAndUpdateFacing");
						a.Play(a.GetBool("pressingBackward") ? "Run" : "Idle");
					}
					break;
				case "JumpStart":
					Event(a, "doEffect_JumpDust");
					Event(a, "OnAnimationJump");
					if (a.currentState.EndsWith("JumpStart")) a.Play("JumpAir");
					break;
				case "JumpAir":
				case "Falling":
					if (grounded && t > 0.2f)
					{
						Event(a, "doEffect_FallDust");
						Event(a, "StopIfNoSteering");
						a.Play("Idle");
					}
					else if (a.GetBool("AirStunned")) break;
					else if (a.GetBool("ActionDown")) a.Play("AirAttack");
					else if (a.GetBool("SpecialDown")) a.Play(Special(a));
					break;
				case "Catch":
					if (At(t, dt, 0f)) Event(a, "ShowWeapon");
					if (t >= 0.3f) a.Play("Idle");
					break;
				case "block":
					if (a.GetBool("OnBlock")) a.Play("Block_Hit");
					else if (!a.GetBool("DefendHeld")) a.Play("Idle");
					else if (a.GetBool("pressingForward")) a.Play("dodge_forward");
					else if (a.GetBool("pressingBackward")) a.Play("dodge_backward");
					break;
				case "dodge_forward":
				case "dodge_backward":
				case "Dodge_Forward_Laying":
				case "Dodge_Backward_Laying":
					// A roll, untouchable: forward past the foe and turned round, or back with the
					// facing read back from the transform.
					bool ahead = s == "dodge_forward" || s == "Dodge_Forward_Laying";
					if (At(t, dt, 0f))
					{
						Event(a, "StartInvinsible");
						Event(a, "DisableKeyActions");
						Event(a, "doEffect_FeetDust");
					}
					a.deltaPosition = a.transform.forward * (ahead ? dodgeSpeed : -dodgeSpeed) * dt;
					if (t >= dodgeTime)
					{
						Event(a, ahead ? "ReverseFacing" : "ResetFacing");
						Event(a, "Stop");
						a.Play(grounded ? "Idle" : "Falling");
					}
					break;
				case "Block_Hit":
					if (t >= 0.2f) a.Play(a.GetBool("DefendHeld") ? "block" : "Idle");
					break;
				case "flinch":
					if (t >= 0.35f) a.Play(grounded ? "Idle" : "Falling");
					break;
				case "kbs_start":
					a.Play("KO_Fly");
					break;
				case "KO_Fly":
					// Flies away from the attacker, whom the fighter faces, along kbsAngle.
					Vector3 away = new Vector3(-a.GetInteger("Facing"), a.GetFloat("kbsAngle"), 0f).normalized;
					a.deltaPosition = away * knockoutSpeed * dt;
					if (a.GetFloat("kbsTime") < 0f) a.Play(grounded ? "KO_Land" : "Falling");
					else if (grounded && a.GetFloat("kbsAngle") < 0f) a.Play("KO_Land");
					else if (a.GetFloat("kbsAngle") < 0f && a.GetFloat("kbsSpeed") < 1f) a.Play("KO_Fall_Vertical");
					break;
				case "KO_Fall_Vertical":
					// The spent launch drops the fighter straight down, onto its back.
					a.deltaPosition = Vector3.down * knockoutSpeed * dt;
					if (grounded) a.Play("KO_Land");
					break;
				case "KO_Land":
					if (At(t, dt, 0f)) Event(a, "doEffect_FallDust");
					if (t >= 0.4f) a.Play("Laying");
					break;
				case "Laying":
					// Gets up after a second, or sooner with an attack or a roll.
					if (!grounded) a.Play("Falling");
					else if (a.GetBool("ActionDown")) a.Play("Attack");
					else if (a.GetBool("pressingForward")) a.Play("Dodge_Forward_Laying");
					else if (a.GetBool("pressingBackward")) a.Play("Dodge_Backward_Laying");
					else if (t >= 1f) a.Play("Idle");
					break;
				case "grab_edge_start":
				case "grab_edge_idle":
					// The hang holds the fighter where it took the ledge.
					if (s == "grab_edge_start" && At(t, dt, 0f)) ledges[a] = a.transform.position;
					a.deltaPosition = Ledge(a) - a.transform.position;
					if (!a.GetBool("isHoldingEdge")) a.Play("Falling");
					else if (t > 0.1f && (a.GetFloat("Vertical") > 0.5f || a.GetBool("pressingForward"))) a.Play("climb");
					else if (s == "grab_edge_start" && t >= 0.15f) a.Play("grab_edge_idle");
					break;
				case "climb":
					a.deltaPosition = Ledge(a) + (a.transform.forward * 1.2f + Vector3.up * 2.2f) * Mathf.Clamp01(t / climbTime) - a.transform.position;
					if (t >= climbTime)
					{
						Event(a, "OnEdgeRelease");
						a.Play("Idle");
					}
					break;
			}
		}
	}
}
