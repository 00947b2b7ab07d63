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

		static readonly Dictionary<string, string> paths = new Dictionary<string, string>();
		static readonly Dictionary<Animator, Vector3> ledges = new Dictionary<Animator, Vector3>();

		/// <summary>
		/// Moves: the weapon's active window and the end, in seconds (-1 for no weapon).
		/// </summary>
		static readonly Dictionary<string, float[]> moves = new Dictionary<string, float[]>
		{
			{ "Attack", new[] { 0.1f, 0.3f, 0.45f } },
			{ "AirAttack", new[] { 0.1f, 0.35f, 0.5f } },
			{ "Projectile", new[] { -1f, -1f, 0.5f } },
			{ "Lightning", new[] { -1f, -1f, 0.6f } },
			{ "Counter", new[] { -1f, -1f, 0.6f } },
		};

		static FighterAnimator()
		{
			Add("Base", "Spawn");
			Add("Base.Locomotion", "Idle", "Walk", "Run");
			Add("Base.Jump", "JumpStart", "JumpAir", "Falling");
			Add("Base.Attack", "Attack", "AirAttack");
			Add("Base.Special", "Projectile", "Lightning", "Counter");
			Add("Base.Block", "block", "Block_Hit");
			Add("Base.Hurt", "flinch");
			Add("Base.KnockOut", "kbs_start", "KO_Fly", "KO_Land");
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
				if (At(t, dt, 0f)) Event(a, "SetAction", s);
				// Specials (no weapon) play the cast effect and hide it at their end.
				if (move[0] < 0f && At(t, dt, 0f)) Event(a, "Emit");
				if (move[0] >= 0f && At(t, dt, move[0])) Event(a, "initiateWeapon", 0);
				if (move[1] >= 0f && At(t, dt, move[1])) Event(a, "disableWeapon", 0);
				if (t >= move[2])
				{
					Event(a, "disableAllWeapons");
					if (move[0] < 0f) Event(a, "DisableEffect");
					a.Play(grounded ? "Idle" : "Falling");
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
					else if (a.GetBool("ActionDown")) a.Play("Attack");
					else if (a.GetBool("SpecialDown")) a.Play(Special(a));
					else if (a.GetBool("DefendDown") || a.GetBool("DefendHeld")) a.Play("block");
					else
					{
						float speed = a.GetFloat("SpeedPercent");
						bool forward = a.GetBool("pressingForward");
						string next = forward && speed > 0.85f ? "Run" : forward && speed > 0.2f ? "Walk" : "Idle";
						if (next != s) a.Play(next);
						if (next != "Idle") a.deltaPosition = a.transform.forward * (next == "Run" ? runSpeed : walkSpeed) * dt;
					}
					break;
				case "JumpStart":
					Event(a, "OnAnimationJump");
					if (a.currentState.EndsWith("JumpStart")) a.Play("JumpAir");
					break;
				case "JumpAir":
				case "Falling":
					if (grounded && t > 0.2f) a.Play("Idle");
					else if (a.GetBool("ActionDown")) a.Play("AirAttack");
					else if (a.GetBool("SpecialDown")) a.Play(Special(a));
					break;
				case "block":
					if (a.GetBool("OnBlock")) a.Play("Block_Hit");
					else if (!a.GetBool("DefendHeld")) a.Play("Idle");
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
					break;
				case "KO_Land":
					if (t >= 0.4f) a.Play("Idle");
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
