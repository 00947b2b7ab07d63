/*
 * A weapon hurtbox that deals one attack's hits. It starts disabled; while enabled it turns its
 * colliders on and resolves each trigger contact against the owner's current action. Contacts with
 * a team-mate are dropped. The rest take one of these branches: a dummy target, a damageable
 * object, a counter, a block that drains the shield, or a normal hit. Support hurtboxes forward
 * their contacts to an owning dealer, and a collision blacklist stops the same target being hit
 * twice by one swing. A fast-moving weapon can also be caught by a linecast between frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class damageDealer:MonoBehaviour  
{
	/// <summary>
	/// When true, every trigger contact also damages the struck root's PlayerScript with a default
	/// action, before any other check.
	/// </summary>
	public bool testing; //yeah.. why not?
	public bool debug;
	public GameObject impactEffect;
    /// <summary>
    /// OnEnable points each of these at this dealer, so their contacts are resolved here.
    /// </summary>
    public damageDealer[] supportHurtBoxes;
    public bool HighSpeedCollision;
    /// <summary>
    /// Layers tested by the high-speed linecast.
    /// </summary>
    public LayerMask Mask;
    public List<Collider> hurtBoxes = new List<Collider>();
    /// <summary>
    /// Loop counter shared by several methods.
    /// </summary>
    private int i = 0;
    private PlayerScript pScript;
	/// <summary>
	/// When set, every contact is passed to this owner instead of being resolved here.
	/// </summary>
	private damageDealer eventOwner;
    private RaycastHit mLastHit = new RaycastHit();
    private Vector3 myLastPos = new Vector3();
    /// <summary>
    /// Colliders already struck in the current attack; cleared on disable and, for pulsing actions,
    /// after each pulse interval.
    /// </summary>
    private List<Collider> collisionBlacklist = new List<Collider>();
    /// <summary>
    /// Contacts are ignored until this time.
    /// </summary>
    private float activeTime;

    // Use this for initialization
    void Start()
	{
        var colliders = this.GetComponents<Collider>();
        for (i = 0 ; i < colliders.Length;i++)
        {
            hurtBoxes.Add(colliders[i]);
        }

        // Disabling here runs OnDisable, which switches every collapsed collider off until the
        // avatar enables this component.
        this.enabled = false;
    }

    public void OnDisable()
    {
		if (RASettings.LogHurtHitBoxes)
			Debug.Log("[DamageDealer] Disable - " + gameObject.name);

		// Clearing the blacklist lets the next attack hit targets that this one already struck.
		ResetCollisionBlacklist();
	    for (i = 0; i < hurtBoxes.Count; i++)
        {
            hurtBoxes[i].enabled = false;
        }

    }

    void Update()
    {
        if(HighSpeedCollision)
        {
            // A line from last frame's position to the current one catches targets that a fast
            // collider would pass through between frames; only a HitBox that belongs to another
            // player is handled.
            if(Physics.Linecast(myLastPos,transform.position,out mLastHit,Mask))
            {
                HitBox hit = mLastHit.collider.GetComponent<HitBox>();
                if (hit != null && hit.pScript != pScript)
                {
                    OnTriggerEnter(mLastHit.collider);
                }
            }

        }

        myLastPos = transform.position;
    }

    public void OnEnable()
    {
		// With no owner, no current action or the owner in hitstun, setup is skipped and the
		// colliders stay off even though the component is enabled.
		if (pScript == null || pScript.currentAction == null || pScript.hitStun > 0)	
			return;	
		
        myLastPos = transform.position;

        // Contacts are accepted from 0.001 seconds after enabling.
        activeTime = Time.time + 0.001f;
		for (i = 0; i < supportHurtBoxes.Length; i++)
        {
			// With support hurtboxes off, their owner link is cleared so they resolve their own
			// contacts.
			if(pScript.currentAction.useSupportHurtboxes)
			{
				supportHurtBoxes[i].eventOwner = this;
			}
			else
			{
				supportHurtBoxes[i].eventOwner = null;
            }
        }

        for (i = 0; i < hurtBoxes.Count; i++)
        {
            hurtBoxes[i].enabled = true;
        }

        if (pScript.currentAction.colliderPulseRate > 0)
        {
            StartCoroutine("pulseUpdate");
        }
    }

    /// <summary>
    /// Re-enables the colliders every colliderPulseRate seconds while the component is on; with
    /// WaitAndResetBlacklist the same target can be hit again each interval, so a rate of 0.2 over
    /// one second allows about five hits.
    /// </summary>
    IEnumerator pulseUpdate()
    {
        while (this.enabled)
        {
            for (i = 0; i < hurtBoxes.Count; i++)
            {
                hurtBoxes[i].enabled = true;
            }
            yield return new WaitForSeconds(pScript.currentAction.colliderPulseRate);
        }
    }

    IEnumerator handleDebugHit()
    {
        pScript = new PlayerScript();
        while (debug)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Must be called before the dealer is enabled, since OnEnable and every contact read pScript.
    /// </summary>
    public void SetPlayerScript(PlayerScript p)
    {
        pScript = p;
        IgnoreCollisionsBetweenCharacterAndWeapons();
    }

	public void OnTriggerEnter(Collider col)
	{
		if (testing)
		{
			cs_charActions act = new cs_charActions();
			if (col.transform.root.GetComponent<PlayerScript> () != null)
			{
				col.transform.root.GetComponent<PlayerScript> ().takeDamage (col.transform.root.GetComponent<PlayerScript> (), act);
			}
		}

        if (Time.time < activeTime)
            return;

        if (IsHitboxBlacklisted(col))
        {
            if (RASettings.LogHurtHitBoxes)
                Debug.Log("[HurtBox] Collision blacklisted. Source: " + gameObject.name + " Target: " + col.gameObject.name);
            return;
        }

		if (RASettings.LogHurtHitBoxes)
			Debug.Log("[HurtBox] Collision. Source: " + gameObject.name + " Target: " + col.gameObject.name);

		// A forwarded contact is checked against the owner's own active time and blacklist as well
		// as this dealer's.
		if(eventOwner != null)
		{	
			if (RASettings.LogHurtHitBoxes)
				Debug.Log("[HurtBox] Event owner not null");
			eventOwner.OnTriggerEnter(col);
		}
		else if (GetComponent<Collider> ().enabled && Time.time > 0)
		{
			// A counter move's hurtbox never deals damage.
			if (pScript.currentAction == null || !pScript.currentAction.isCounter)
			{
                if (pScript.currentAction != null && pScript.currentAction.colliderPulseRate > 0f)
                {
                    StartCoroutine(WaitAndResetBlacklist());
                }

                // The collider is blacklisted before the team check, so a friendly or non-HitBox
                // collider is also ignored for the rest of the attack.
                DisableMoreCollisionsOnTargetUntilAttackConcludes(col);

				if (RASettings.LogHurtHitBoxes)
				{
					Debug.Log("[DamageDealer] damage source: " + this.gameObject.tag);
					Debug.Log("[DamageDealer] damage target: " + col.tag);
				}
				HitBox hBox = col.GetComponent<HitBox> ();

				// A HitBox with no pScript skips the team check and falls to the branches below.
				if (hBox == null || (hBox.pScript != null && hBox.pScript.team == pScript.team)) //hitbox did not hit anything or is friendly
					return;

				// The dummy-target tag is checked first, then damageable objects, then counter,
				// block and finally a normal hit; a damageable object only gets an impact effect
				// here.
				if(IsAttackingDummyTarget(col))
				{
					hBox.getHit (pScript, pScript.currentAction);
				    Instantiate(pScript.actionScript.impactLarge, col.bounds.center, Quaternion.identity); 
                }
				else if(HitboxIsObject(hBox))
				{
					if (RASettings.LogHurtHitBoxes)
						Debug.Log("Damageable object");

					Instantiate(pScript.actionScript.impactLarge, col.bounds.center, Quaternion.identity);
                }
                else if (HitboxIsCharacterWithCounterReady(hBox))
                {   
                    //Make sure that this hitbox doesnt get the attack once the block state starts
                    if (RASettings.LogHurtHitBoxes)
                        Debug.Log("Hit char with counter ready");
                    // Blacklisting every hitbox of the target stops another limb of the same
                    // character taking this swing as well.
                    BlacklistEveryHitboxInTargetCharacter(hBox.pScript);

                    hBox.pScript.facingControl.FaceTowards(pScript.transform.position);
                    hBox.pScript.OnCounterSuccessful();
                }
                else if (hBox.pScript.IsBlocking())
                {
                    if (RASettings.LogHurtHitBoxes)
                        Debug.Log("Hit char with block ready");
                    BlacklistEveryHitboxInTargetCharacter(hBox.pScript);

                    // Attack damage drains the shield: shield 5 against damage 3 leaves 2 and the
                    // block holds; the next 3 goes to -1, which is clamped to 0, and the hit goes
                    // through with a shield-break effect.
                    hBox.pScript.shieldStrength -= pScript.currentAction.attackDamage;
                    if (hBox.pScript.shieldStrength <= 0)
                    {
                        hBox.pScript.shieldStrength = 0;
                        hBox.getHit(pScript, pScript.currentAction);
                        FxManager.instance.CreateShieldBreak(hBox.pScript.GetComponent<Collider>().bounds.center);
						Instantiate(pScript.actionScript.impactLarge, col.bounds.center, Quaternion.identity);
                    }
                    else
                    {
                        hBox.pScript.OnBlockSuccessful(pScript, pScript.currentAction);
						Instantiate(pScript.actionScript.shieldImpact, col.bounds.center, Quaternion.identity);
                    }
                }
                else
                {
                    BlacklistEveryHitboxInTargetCharacter(hBox.pScript);

					if (RASettings.LogHurtHitBoxes)
						Debug.Log("[HurtBox] Attack Hit. Source: " + gameObject.name + " Target:" + col.gameObject.name);
					
					hBox.getHit (pScript, pScript.currentAction);
					Instantiate(pScript.actionScript.impactLarge, col.bounds.center, Quaternion.identity);
				}
			}
		}
	}

    bool IsAttackingDummyTarget(Collider col)
    {
        return (col.CompareTag("Target"));
    }

    bool HitboxIsObject(HitBox hBox)
    {
        return hBox.objScript != null;
    }

    bool HitboxIsCharacterWithCounterReady(HitBox hBox)
    {
        // A counter works only if the defender's action is a counter and the defender faces this
        // weapon's position.
        return hBox.pScript.currentAction != null && hBox.pScript.currentAction.isCounter && hBox.pScript.IsFacingPosition(transform.position);
    }
    /// <summary>
    /// Waits one pulse interval and then clears the blacklist, so the same target can be hit again.
    /// </summary>
    IEnumerator WaitAndResetBlacklist()
    {
        yield return new WaitForSeconds(pScript.currentAction.colliderPulseRate);
        ResetCollisionBlacklist();
    }

    bool IsHitboxBlacklisted(Collider col)
    {
        return collisionBlacklist.Contains(col);
    }

    void BlacklistEveryHitboxInTargetCharacter(PlayerScript player)
    {
        // Each entry of myHitboxes must carry a Collider.
        for (int i = 0; i < player.myHitboxes.Count; i++)
        {
            Collider col = player.myHitboxes[i].GetComponent<Collider>();
            DisableMoreCollisionsOnTargetUntilAttackConcludes(col);
        }
    }

    void DisableMoreCollisionsOnTargetUntilAttackConcludes(Collider col)
    {
        if (RASettings.LogHurtHitBoxes)
            Debug.Log("[HurtBox] Add to collision blacklist: " + col.gameObject.name);
        collisionBlacklist.Add(col);
    }

    void ResetCollisionBlacklist()
    {
        collisionBlacklist.Clear();
    }

    void IgnoreHitPlayer(Collider col)
    {
        for (i = 0; i < hurtBoxes.Count; i++)
        {
            hurtBoxes[i].enabled = false;
        }
    }

    void IgnoreCollisionsBetweenCharacterAndWeapons()
    {
        //I do this to be able to disable the collider and still get a Physics.Ignore
        GetComponent<Collider>().enabled = true;
        // Only the first collider on each object is paired: this weapon's collider against the
        // owner's main collider.
        Physics.IgnoreCollision(GetComponent<Collider>(), pScript.GetComponent<Collider>());
        GetComponent<Collider>().enabled = false;
    }
}
