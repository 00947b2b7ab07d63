/*
 * Builds every asset in code: the physics layers and which of them ignore each other, a stronger
 * gravity, and the prefabs for the load screen, the warriors with their projectiles and effects,
 * the drone and the target break, then the list of challenges. Build fills the static fields in an
 * order the later steps rely on. Effect prefabs and projectiles are made before the prefabs that
 * hold them. Drone is made before Settings reads it, and WarriorEffects runs last on each finished
 * warrior. Most prefabs come from a factory lambda handed to Engine.BuildAsset, assembled with the
 * Child and Box helpers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xft;

namespace Example
{
	/// <summary>
	/// The project's assets, built in code: the layers, the prefabs and the challenge settings.
	/// Art and sound are blank placeholders.
	/// </summary>
	public static class Assets
	{
		/// <summary>
		/// Layer indices passed to DefineLayer in Build and set on the objects below; changing one
		/// moves every object and every ignored pair that uses it.
		/// </summary>
		public const int Collisions = 8, HitBoxLayer = 9, IgnorePlayer = 10, WeaponLayer = 11, PlayerLayer = 12, ProjectileLayer = 13;

		public static GameObject[] Warriors;
		public static GameObject LoadScreen, Drone, ShieldBreak;
		public static GameObject TargetBreak;
		public static ChallengeSettings[] Challenges;

		public static void Build()
		{
			LayerMask.DefineLayer(Collisions, "Collisions");
			LayerMask.DefineLayer(HitBoxLayer, "HitBox");
			LayerMask.DefineLayer(IgnorePlayer, "IgnorePlayer");
			LayerMask.DefineLayer(WeaponLayer, "Weapon");
			LayerMask.DefineLayer(PlayerLayer, "Player");
			LayerMask.DefineLayer(ProjectileLayer, "Projectile");
			// About three times Unity's default downward gravity of -9.81.
			Physics.gravity = new Vector3(0f, -30f, 0f);
			// Each row is a pair of layers whose colliders never touch. The pairing works both
			// ways, so each pair is listed once. Weapon–HitBox and Projectile–HitBox are not
			// listed, so weapon and projectile triggers still reach hitboxes. Fighters pass
			// through each other, and through weapons and projectiles.
			int[,] ignored = { { PlayerLayer, PlayerLayer }, { WeaponLayer, IgnorePlayer }, { ProjectileLayer, IgnorePlayer },
				{ WeaponLayer, PlayerLayer }, { WeaponLayer, Collisions }, { WeaponLayer, WeaponLayer }, { HitBoxLayer, Collisions },
				{ HitBoxLayer, HitBoxLayer }, { ProjectileLayer, PlayerLayer }, { ProjectileLayer, WeaponLayer }, { ProjectileLayer, ProjectileLayer } };
			// GetLength(0) is the number of rows, here 11.
			for (int i = 0; i < ignored.GetLength(0); i++) Physics.IgnoreLayerCollision(ignored[i, 0], ignored[i, 1], true);

			ShieldBreak = Effect("ShieldBreakFx", 0.5f);
			LoadScreen = Engine.BuildAsset(() =>
			{
				GameObject go = new GameObject("LoadScreen", typeof(RectTransform));
				// Starts fully transparent; the AlphaTo is added disabled, so no fade runs until
				// something enables it, and LoadScreenObject holds it as loadAlpha.
				go.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
				AlphaTo alpha = go.AddComponent<AlphaTo>();
				alpha.enabled = false;
				go.AddComponent<LoadScreenObject>().loadAlpha = alpha;
				return go;
			});
			// Each call builds its own projectile, lightning and effect prefabs, so no warrior
			// shares them with another.
			Warriors = new[]
			{
				Warrior("Spartacus", "Spartacus/Spartacus"),
				Warrior("Thor", "Thor/thor_remesh_005"),
				Warrior("Wukong", "Wukong_Junior/Wukong"),
				Warrior("Rugby", "Rugby/Character"),
			};
			Drone = DronePrefab();
			// Must follow DronePrefab, because the drone challenge copies the Drone field while it
			// is built.
			Challenges = Settings();
			TargetBreak = TargetBreakPrefab();
			// Runs after the array is complete; it reads the PlayerScript and avatar links that
			// Warrior set on each prefab.
			foreach (GameObject warrior in Warriors) WarriorEffects(warrior);
		}

		/// <summary>
		/// A target's breaking: its tinted smoke clears itself, the shards go sooner.
		/// </summary>
		static GameObject TargetBreakPrefab()
		{
			return Engine.BuildAsset(() =>
			{
				GameObject go = new GameObject("TargetBreakFx");
				go.AddComponent<ParticleSystem>();
				go.AddComponent<CleanerScript>().destructionTime = 1.5f;
				go.AddComponent<Colorizer>().TintColor = new Color(1f, 0.5f, 0f, 1f);
				go.AddComponent<ParticleSystemScaler>().particlesScale = 1.5f;
				// The shards child inherits the root's layer, and its TimedRemoval time of 0.5 is
				// shorter than the root's 1.5, so it goes first.
				GameObject shards = Child("Shards", go, Vector3.zero);
				shards.AddComponent<ParticleSystem>();
				shards.AddComponent<TimedRemoval>().DestroyTime = 0.5f;
				return go;
			});
		}

		/// <summary>
		/// A warrior's effect helpers: the mesh merged at start, and the cast effect that the
		/// specials' animation events play (CharacterFX.Emit) and hide (avatarController.DisableEffect).
		/// </summary>
		static void WarriorEffects(GameObject warrior)
		{
			PlayerScript ps = warrior.GetComponent<PlayerScript>();
			ps.myRenderer.gameObject.AddComponent<mergeSubmeshes>();
			// Index 0 is the CastFx system that Warrior placed in myParticleSystems; CharacterFX
			// and EffectController both get this same system.
			ParticleSystem castFx = ps.myAvatarController.myParticleSystems[0];
			CharacterFX fx = ps.myAvatarController.gameObject.AddComponent<CharacterFX>();
			fx.FX = new[] { castFx };
			// One count per entry in FX, in matching order.
			fx.FXcount = new[] { 1 };
			warrior.AddComponent<EffectController>().effect = castFx.gameObject;
		}

		/// <summary>
		/// The layer is copied from the parent at creation, so a child made before its parent's
		/// layer is set keeps the old one. Callers that need another layer, such as the weapon and
		/// the hitbox, set it afterwards. With worldPositionStays false, localPosition is measured
		/// from the parent.
		/// </summary>
		public static GameObject Child(string name, GameObject parent, Vector3 localPosition)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = localPosition;
			go.layer = parent.layer;
			return go;
		}

		public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = center;
			box.size = size;
			box.isTrigger = trigger;
			return box;
		}

		/// <summary>
		/// A blank effect that removes itself after its lifetime.
		/// </summary>
		static GameObject Effect(string name, float lifetime)
		{
			return Engine.BuildAsset(() =>
			{
				GameObject go = new GameObject(name);
				go.AddComponent<ParticleSystem>();
				go.AddComponent<Destroy>().lifetime = lifetime;
				return go;
			});
		}

		/// <summary>
		/// Names are the prefix plus an index, e.g. prefix "Thor_mat" with count 5 gives
		/// "Thor_mat0" to "Thor_mat4".
		/// </summary>
		static Material[] Materials(string prefix, int count)
		{
			Material[] list = new Material[count];
			for (int i = 0; i < count; i++) list[i] = new Material(prefix + i);
			return list;
		}

		/// <summary>
		/// Shared defaults for every move: knockback scale 1, a state length of 0.5, and a vertical
		/// AI range of 0 to 2. Callers set only damage, base knockback, angle and horizontal range.
		/// </summary>
		static cs_charActions Action(string name, float damage, float kbsBase, float kbsAngle, Vector2 rangeHorizontal)
		{
			return new cs_charActions
			{
				name = name, attackDamage = damage, kbsBase = kbsBase, kbsScale = 1f, kbsAngle = kbsAngle,
				stateLength = 0.5f, aiAtkRangeHorizontal = rangeHorizontal, aiAtkRangeVertical = new Vector2(0f, 2f),
			};
		}

		/// <summary>
		/// A warrior: the root with the fighter's scripts and body, the animated avatar with its
		/// mesh, weapon and effects, and the hitbox.
		/// </summary>
		static GameObject Warrior(string name, string meshPath)
		{
			// Built outside the lambda, once per warrior, and captured by it, so the prefab refers
			// to these prefabs rather than making new ones.
			GameObject projectile = Projectile(name + "Projectile");
			GameObject lightning = Lightning(name + "Lightning");
			GameObject impact = Effect("ImpactFx", 0.3f), shieldImpact = Effect("ShieldImpactFx", 0.3f);
			GameObject feetDust = Effect("FeetDustFx", 0.5f), jumpDust = Effect("JumpDustFx", 0.5f), fallDust = Effect("FallDustFx", 0.5f);
			return Engine.BuildAsset(() =>
			{
				GameObject root = new GameObject(name);
				root.tag = "Player";
				// Set before any Child call, so avatar, holder, label and the other children start
				// on PlayerLayer too.
				root.layer = PlayerLayer;
				root.AddComponent<Rigidbody>().freezeRotation = true;
				Box(root, new Vector3(0f, 1f, 0f), new Vector3(0.6f, 2f, 0.6f), false);
				root.AddComponent<FacingControl>();
				PlayerScript ps = root.AddComponent<PlayerScript>();
				root.AddComponent<AI_Handler>();
				CommandHandler commands = root.AddComponent<CommandHandler>();
				commands.pScript = ps;
				// Added disabled; the warrior's PlayerScript still gets a reference to it as
				// commandsHandler.
				commands.enabled = false;
				root.AddComponent<AudioSource>();
				root.AddComponent<OneWayPlatformControl>();
				root.AddComponent<AddToFollowGroupCamera>();

				GameObject avatar = Child("avatar", root, Vector3.zero);
				Animator animator = avatar.AddComponent<Animator>();
				animator.runtimeAnimatorController = FighterAnimator.Instance;
				avatar.AddComponent<AudioSource>();
				avatarController avc = avatar.AddComponent<avatarController>();
				playerActions actions = avatar.AddComponent<playerActions>();

				GameObject holder = Child("avatar_holder", root, Vector3.zero);
				GameObject mesh = holder;
				// Each path segment becomes one nested child under avatar_holder. For example,
				// "Thor/thor_remesh_005" gives avatar_holder/Thor/thor_remesh_005, and the
				// renderer goes on the deepest one.
				foreach (string part in meshPath.Split('/')) mesh = Child(part, mesh, Vector3.zero);
				SkinnedMeshRenderer renderer = mesh.AddComponent<SkinnedMeshRenderer>();
				// Body, invincibility glow, shield, tint and outline.
				renderer.sharedMaterials = Materials(name + "_mat", 5);
				mesh.AddComponent<SelectMaterial>().materials = Materials(name + "_skin", 3);

				GameObject weapon = Child("Weapon", avatar, new Vector3(0f, 1.1f, 0.7f));
				weapon.tag = "Weapon";
				// Overrides the PlayerLayer copied from avatar, so the ignored-pair table treats
				// the weapon as a weapon.
				weapon.layer = WeaponLayer;
				Box(weapon, Vector3.zero, new Vector3(0.9f, 0.9f, 0.9f), true);
				damageDealer dealer = weapon.AddComponent<damageDealer>();
				XWeaponTrail trail = weapon.AddComponent<XWeaponTrail>();

				GameObject hitbox = Child("HitBox", root, Vector3.zero);
				hitbox.tag = "HitBox";
				hitbox.layer = HitBoxLayer;
				Box(hitbox, new Vector3(0f, 1f, 0f), new Vector3(0.7f, 2f, 0.7f), true);
				hitbox.AddComponent<HitBox>();

				GameObject label = Child("AllyLabel", root, new Vector3(0f, 2.5f, 0f));
				CharacterLabel characterLabel = label.AddComponent<CharacterLabel>();
				characterLabel.parent = root.transform;
				characterLabel.Offset = new Vector3(0f, 2.5f, 0f);
				// Starts hidden; PlayerScript keeps it as myAllyLabel.
				label.SetActive(false);

				ParticleSystem knockback = Child("KnockbackTrail", root, new Vector3(0f, 1f, 0f)).AddComponent<ParticleSystem>();
				knockback.playOnAwake = false;
				ParticleSystem castFx = Child("CastFx", avatar, new Vector3(0f, 1f, 0f)).AddComponent<ParticleSystem>();
				castFx.playOnAwake = false;
				// One source point serves both the thrown projectile and the lightning.
				Transform source = Child("ProjectileSource", avatar, new Vector3(0f, 1.2f, 0.9f)).transform;
				AudioClip sound = new AudioClip(name + "_voice");

				ps.myAnimator = animator;
				ps.myAvatarController = avc;
				ps.myRenderer = renderer;
				ps.actionScript = actions;
				ps.commandsHandler = commands;
				ps.myAllyLabel = label;
				ps.waistePoint = Child("Waist", root, new Vector3(0f, 1f, 0f)).transform;
				ps.rawPos_spawn = Child("SpawnPoint", root, Vector3.zero).transform;
				ps.kbs_effect = knockback;
				ps.charFx_spawn = Effect("SpawnFx", 1f);
				ps.charFx_explode = Effect("ExplodeFx", 2f);
				ps.sfx_onDeath = sound;

				avc.pScript = ps;
				avc.myRigidbody = root.GetComponent<Rigidbody>();
				avc.AirControlEnabled = true;
				// The weapon's damageDealer, the only hurt box the avatar controller is given.
				avc.hurtBoxes = new[] { dealer };
				avc.myWeapTrails = new[] { trail };
				avc.supportTrails = new PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base[0];
				avc.myParticleSystems = new[] { castFx };
				// The jump's, the attacks' and the specials' clips.
				avc.characterAudio = new[] { new AudioClip(name + "_jump"), new AudioClip(name + "_attack"), new AudioClip(name + "_special") };
				avc.charSFX_footsteps = new[] { new AudioClip("Footstep") };
				avc.fx_Dust_Feet = feetDust;
				avc.fx_Dust_Jump = jumpDust;
				avc.fx_Dust_Fall = fallDust;
				avc.fxLocation_Feet = Child("Feet", avatar, Vector3.zero).transform;
				avc.handItem = Child("HandItem", avatar, new Vector3(0.3f, 1.1f, 0.3f));

				actions.pScript = ps;
				// Normal and large impacts share the same effect prefab.
				actions.impactNormal = actions.impactLarge = impact;
				actions.shieldImpact = shieldImpact;
				cs_charActions attack = Action("Attack", 8f, 10f, 0.4f, new Vector2(0f, 1.4f));
				cs_charActions airAttack = Action("AirAttack", 6f, 10f, 0.2f, new Vector2(0f, 1.4f));
				airAttack.infoIsAirAttack = true;
				airAttack.infoIsGroundAttack = false;
				// Played from a flick and from a counter, never picked on their own.
				cs_charActions smash = Action("SmashAttack", 10f, 15f, 0.5f, new Vector2(0f, 1.4f));
				smash.info_ignore = true;
				cs_charActions counterAttack = Action("CounterAttack", 10f, 15f, 0.5f, new Vector2(0f, 1.4f));
				counterAttack.info_ignore = true;
				// Marked both special and air attack, with a horizontal AI range of 2 to 8, the
				// longest of the moves.
				cs_charActions shot = Action("Projectile", 6f, 5f, 0.3f, new Vector2(2f, 8f));
				shot.info_isSpecial = true;
				shot.infoIsAirAttack = true;
				shot.Projectile = projectile;
				shot.projectileSource = source;
				cs_charActions bolt = Action("Lightning", 12f, 15f, 1.2f, new Vector2(0.5f, 4f));
				bolt.info_isSpecial = true;
				// Up on the stick picks the lightning, down picks the counter, and the shot needs
				// no direction.
				bolt.info_directionInput = new Vector2(0f, 1f);
				bolt.colliderPulseRate = 0.25f;
				bolt.Projectile = lightning;
				bolt.projectileSource = source;
				cs_charActions counter = Action("Counter", 0f, 0f, 0f, new Vector2(0.5f, 3f));
				counter.info_isSpecial = true;
				counter.isCounter = true;
				counter.info_directionInput = new Vector2(0f, -1f);
				// Holds all seven moves, the two info_ignore ones included.
				actions.allActions = new List<cs_charActions> { attack, airAttack, shot, bolt, counter, smash, counterAttack };
				return root;
			});
		}

		static GameObject Projectile(string name)
		{
			GameObject impact = Effect("ImpactFx", 0.3f), shieldImpact = Effect("ShieldImpactFx", 0.3f);
			return Engine.BuildAsset(() =>
			{
				GameObject go = new GameObject(name);
				go.layer = ProjectileLayer;
				// No gravity, so the initial force of 14 along local z carries it straight for up
				// to its 1.2-second lifetime.
				go.AddComponent<Rigidbody>().useGravity = false;
				projectileHitBox hit = go.AddComponent<projectileHitBox>();
				hit.hurtBox = Box(go, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), true);
				Child("Blade", go, Vector3.zero).AddComponent<BRALAZO_Rotator>();
				hit.SingleHit = true;
				hit.DestroyOnImpact = true;
				// A throw that hits nothing comes back to the thrower's hand.
				hit.DoOwnerCatchAnim = true;
				hit.initialForce = new Vector3(0f, 0f, 14f);
				hit.Lifetime = 1.2f;
				hit.fx_Impact = impact;
				hit.fx_shieldImpact = shieldImpact;
				return go;
			});
		}

		static GameObject Lightning(string name)
		{
			GameObject impact = Effect("ImpactFx", 0.3f), shieldImpact = Effect("ShieldImpactFx", 0.3f);
			return Engine.BuildAsset(() =>
			{
				GameObject go = new GameObject(name);
				go.layer = ProjectileLayer;
				go.AddComponent<Rigidbody>();
				// A solid body box on the root, plus a larger trigger box on the Bolt child that
				// serves as the hurt box.
				Box(go, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), false);
				lightningHitBox hit = go.AddComponent<lightningHitBox>();
				hit.hurtBox = Box(Child("Bolt", go, Vector3.zero), Vector3.zero, new Vector3(1.2f, 1.6f, 1f), true);
				hit.vfx_HitGround = Child("GroundFx", go, Vector3.zero);
				// Starts hidden.
				hit.vfx_HitGround.SetActive(false);
				// Launched upward as well as forward, unlike the flat throw.
				hit.initialForce = new Vector3(0f, 5f, 9f);
				hit.Lifetime = 1.5f;
				hit.fx_Impact = impact;
				hit.fx_shieldImpact = shieldImpact;
				return go;
			});
		}

		/// <summary>
		/// A drone: it flies in its box, and its hitbox is tagged "Target" so that hits reach its
		/// DamageableObject.
		/// </summary>
		static GameObject DronePrefab()
		{
			GameObject explosion = Effect("DroneExplodeFx", 1f);
			return Engine.BuildAsset(() =>
			{
				GameObject go = new GameObject("Drone");
				go.tag = "Target";
				// Sits on HitBoxLayer, which ignores Collisions and other hitboxes but is still
				// reachable by weapons and projectiles.
				go.layer = HitBoxLayer;
				go.AddComponent<AudioSource>();
				DroneHandler handler = go.AddComponent<DroneHandler>();
				handler.minspeedX = 0.02f;
				handler.maxspeedX = 0.05f;
				handler.minspeedY = 0.01f;
				handler.maxspeedY = 0.03f;
				handler.minSpawnX = -6f;
				handler.maxSpawnX = 6f;
				handler.minSpawnY = 0.8f;
				handler.maxSpawnY = 2.5f;
				DamageableObject damageable = go.AddComponent<DamageableObject>();
				damageable.vfxDeath = explosion;
				Box(go, Vector3.zero, new Vector3(1f, 1f, 1f), true);
				HitBox hitbox = go.AddComponent<HitBox>();
				hitbox.objScript = damageable;
				// The HitBox and DamageableObject point at each other.
				damageable.hitbox = hitbox;
				return go;
			});
		}

		/// <summary>
		/// Fills parallel per-slot arrays of length n = max(4, number of warriors). With one
		/// warrior, slots 1 to 3 get RumbleWarrior.None; with 13 there are 13 slots. Slot 0 is the
		/// player (P1) and the rest are bots. Each slot gets one life and its own team i+1.
		/// Textures cycle 0, 1, 2. Difficulties stay 0 unless the caller sets them.
		/// </summary>
		static ChallengeSettings Challenge(int id, string name, ChallengeType type, string stage, params RumbleWarrior[] warriors)
		{
			ChallengeSettings c = ScriptableObject.CreateInstance<ChallengeSettings>();
			c.ID = id;
			c.challengeName = name;
			c.AndroidID = "board_" + id;
			c.Type = type;
			c.stageName = stage;
			// Every challenge has at least four slots, so callers can replace or index arrays of
			// length 4.
			int n = System.Math.Max(4, warriors.Length);
			c.Warriors = new RumbleWarrior[n];
			c.WarriorTypes = new characterHandlers[n];
			c.WarriorLives = new int[n];
			c.WarriorDifficulties = new float[n];
			c.WarriorTeams = new int[n];
			c.WarriorTextures = new int[n];
			for (int i = 0; i < n; i++)
			{
				c.Warriors[i] = i < warriors.Length ? warriors[i] : RumbleWarrior.None;
				c.WarriorTypes[i] = i == 0 ? characterHandlers.P1 : characterHandlers.bot;
				c.WarriorLives[i] = 1;
				c.WarriorTeams[i] = i + 1;
				c.WarriorTextures[i] = i % 3;
			}
			return c;
		}

		/// <summary>
		/// The menu's challenges, in order; the second Target Smash stays locked until the first
		/// has a star.
		/// </summary>
		static ChallengeSettings[] Settings()
		{
			ChallengeSettings target1 = Challenge(1, "Target Smash", ChallengeType.TargetSmash, "TargetStage", RumbleWarrior.Spartacus);
			target1.starOneTime = 60f;
			target1.starTwoTime = 40f;
			target1.starThreeTime = 25f;
			ChallengeSettings target2 = Challenge(2, "Target Smash II", ChallengeType.TargetSmash, "TargetStage", RumbleWarrior.Thor);
			target2.starOneTime = 45f;
			target2.starTwoTime = 30f;
			target2.starThreeTime = 20f;

			ChallengeSettings rumble = Challenge(3, "Rumble Arena", ChallengeType.RumbleArena, "Stage",
				RumbleWarrior.Spartacus, RumbleWarrior.Thor, RumbleWarrior.Wukong);
			// An ally on the player's team against one rival.
			rumble.WarriorLives = new[] { 2, 1, 1, 0 };
			rumble.WarriorTeams = new[] { 1, 1, 2, 4 };
			// Only the ally in slot 1 gets a nonzero difficulty.
			rumble.WarriorDifficulties = new[] { 0f, 0.6f, 0f, 0f };
			rumble.starOneTime = 180f;

			ChallengeSettings drone = Challenge(4, "Drone", ChallengeType.Drone, "Stage", RumbleWarrior.Wukong);
			drone.spawnObject = Drone;
			drone.spawnRate = 2;
			drone.maxObject = 4;

			ChallengeSettings rugby = Challenge(5, "Rugby", ChallengeType.Rugby, "Stage", RumbleWarrior.Spartacus);
			rugby.spawnRate = 1;
			rugby.maxObject = 2;
			// Only the player's slot gets three lives; the other slots keep the one from
			// Challenge.
			rugby.WarriorLives[0] = 3;
			rugby.WarriorDifficulties = new[] { 0f, 0.1f, 0.1f, 0f };
			rugby.starOneTime = 180f;

			RumbleWarrior[] survivors = new RumbleWarrior[13];
			// Values cycle through 0 to 3 as a RumbleWarrior cast.
			for (int i = 0; i < survivors.Length; i++) survivors[i] = (RumbleWarrior)(i % 4);
			ChallengeSettings survival = Challenge(6, "Survival", ChallengeType.Survival, "Stage", survivors);
			// Starts at 1, so the player keeps team 1 and every bot joins team 2.
			for (int i = 1; i < survivors.Length; i++) survival.WarriorTeams[i] = 2;
			survival.WarriorLives[0] = 1;

			ChallengeSettings showcase = Challenge(7, "Showcase", ChallengeType.Showcase, "Stage", RumbleWarrior.Thor);
			ChallengeSettings sandbox = Challenge(8, "Sandbox", ChallengeType.General, "Sandbox",
				RumbleWarrior.Spartacus, RumbleWarrior.Thor, RumbleWarrior.Wukong, RumbleWarrior.Rugby);
			// Each warrior is the player's to try.
			sandbox.WarriorTypes = new[] { characterHandlers.P1, characterHandlers.P1, characterHandlers.P1, characterHandlers.P1 };
			sandbox.starOneTime = 600f;
			return new[] { target1, target2, rumble, drone, rugby, survival, showcase, sandbox };
		}
	}
}
