/*
 * Drives a fired hitbox. init binds it to its owning PlayerScript, copies the owner's current
 * action as hit data, stops collisions with the owner's own hitboxes, launches it with an impulse
 * and starts a lifetime coroutine. That coroutine removes the projectile after Lifetime seconds,
 * or earlier if DestroyOnActionChange is set and the owner's action name changes. OnTriggerEnter
 * throttles hits by a timestamp, then resolves each contact as a hit on a non-player target, a
 * reflection by a facing counter that makes the target the new owner, a block that drains shield,
 * or a plain hit.
 */
using UnityEngine;
using System.Collections;

public class projectileHitBox : MonoBehaviour
{
    public bool SingleHit;
    public bool DoOwnerCatchAnim;
    public bool DestroyOnActionChange;
    public bool DestroyOnImpact;
    public GameObject fx_Impact;
    public GameObject fx_shieldImpact;
    public Vector3 initialForce;
    public Collider hurtBox;

    public float Lifetime = 2.0f;
    [HideInInspector] public cs_charActions ActionData = new cs_charActions();
    private PlayerScript pScript;
    private float CollisionFrameDelay = 0.0f;
    private string stamp_currentAction;

    /// <summary>
    /// A reflection needs the target to be in a counter action and facing the projectile's
    /// position.
    /// </summary>
    bool HitboxIsCharacterWithCounterReady(HitBox hBox)
    {
        return hBox.pScript.currentAction != null &&
               hBox.pScript.currentAction.isCounter &&
               hBox.pScript.IsFacingPosition(transform.position);
    }

    public void init(PlayerScript p)
    {
        pScript = p;

        // With no current action, ActionData keeps the empty instance created with the field.
        if (pScript.currentAction != null)
        {
            ActionData = pScript.currentAction;
        }

        // Keeps the projectile from hitting its own owner on spawn.
        foreach (HitBox hb in pScript.myHitboxes)
        {
            Physics.IgnoreCollision(hurtBox, hb.GetComponent<Collider>());
        }

        // The impulse is rotated by the projectile's orientation, so initialForce is given in
        // local terms.
        GetComponent<Rigidbody>().AddForce(transform.rotation * initialForce, ForceMode.Impulse);

        if (DestroyOnActionChange)
        {
            // The action name is remembered so the lifetime loop can compare against it each
            // frame.
            stamp_currentAction = p.currentAction.name;
        }

        StartCoroutine(customUpdate());
    }

    IEnumerator customUpdate()
    {
        Debug.LogWarning("[Projectile] Init behavior. Source current Action: " + (pScript.currentAction != null ? pScript.currentAction.name : "none"));

        // With the default Lifetime of 2, a projectile spawned at 10.0 s lives until 12.0 s.
        float endTime = Time.time + Lifetime;

        while (Time.time < endTime)
        {
            if (DestroyOnActionChange)
            {
                if (pScript.currentAction != null && pScript.currentAction.name != stamp_currentAction)
                {
                    Debug.Log("[Projectile] Destroy on source action change");
                    // Destroy takes effect at the end of the frame, and the coroutine ends with
                    // the object, so the owner callback below is skipped.
                    Destroy(gameObject);
                }
            }
            yield return null;
        }

        if (DoOwnerCatchAnim)
        {
            Debug.Log("[Projectile] Call projectile owner");
            // Reached only after the full Lifetime, so the owner is called back only when the
            // projectile expires naturally.
            pScript.OnWeaponReturn();
        }
        Destroy(gameObject);
    }

    IEnumerator pulseUpdate()
    {
        while (enabled)
        {
            hurtBox.enabled = true;

            yield return new WaitForSeconds(ActionData.colliderPulseRate);
        }
    }

    /// <summary>
    /// Passing false to IgnoreCollision turns collision back on, either for the struck collider or
    /// for every hitbox of the struck player.
    /// </summary>
    void IgnoreHitPlayer(Collider col)
    {
        HitBox hBox = col.GetComponent<HitBox>();

        if (hBox == null || hBox.pScript == null)
        {
            Physics.IgnoreCollision(hurtBox, col, false);
        }
        else
        {
            foreach (HitBox myhBox in hBox.pScript.myHitboxes)
            {
                Physics.IgnoreCollision(hurtBox, myhBox.GetComponent<Collider>(), false);
            }
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        // CollisionFrameDelay is the earliest time the next hit may register.
        if (GetComponent<Collider>().enabled && Time.time > CollisionFrameDelay)
        {

            // Projectiles carrying counter data never resolve hits.
            if (ActionData.isCounter == true)
            {
                return;
            }

            if (SingleHit)
            {
                // A 9999-second lockout exceeds any lifetime in practice, so a single-hit
                // projectile registers one contact; otherwise hits are at least 0.1 s apart.
                CollisionFrameDelay = Time.time + 9999.0f;
            }
            else
            {
                CollisionFrameDelay = Time.time + 0.1f;
            }

            IgnoreHitPlayer(col);

            HitBox hBox = col.GetComponent<HitBox>();

            // A hitbox without a player is a damageable non-character target and always takes the
            // hit.
            if (hBox != null && hBox.pScript == null)
            {
                hBox.getHit(pScript, ActionData);
                Instantiate(fx_Impact, col.bounds.center, Quaternion.identity);
            }
            else if (hBox == null)
            {
                // Ignore collision with ground or wall
                return;
            }
            else
            {

                // Teammates are skipped, and because the cooldown is already set, other contacts
                // are also delayed.
                if (hBox.pScript.team == pScript.team)
                {
                    // Ignore collision with same team player
                    return;
                }

                // Collides with other characters hitboxes
                if (HitboxIsCharacterWithCounterReady(hBox))
                {
                    // The projectile is turned around before init so the new impulse pushes it
                    // back toward its origin.
                    transform.forward = transform.forward * -1;

                    // Projectile vs counter. re init collision with new owner.
                    // Despite counter fails to hit the plater, the current
                    // projectile is still valid.
                    foreach (HitBox myhBox in pScript.myHitboxes)
                    {
                        Physics.IgnoreCollision(hurtBox, myhBox.GetComponent<Collider>(), false);
                    }

                    // Stops the old lifetime loop so it cannot destroy the projectile or call the
                    // old owner's return. The projectile keeps its hit data and may hit again.
                    StopAllCoroutines();
                    // Zeroing velocity keeps the old momentum from adding to the fresh impulse
                    // that init applies.
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                    // init replaces ActionData with the new owner's current action, so the
                    // original hit data is saved here and restored after it.
                    cs_charActions reflectedAction = ActionData;
                    init(hBox.pScript);
                    ActionData = reflectedAction;
                    // Clearing the cooldown lets the reflected projectile hit again immediately.
                    CollisionFrameDelay = 0.0f;
                    hBox.pScript.facingControl.FaceTowards(transform.position);
                    hBox.pScript.OnCounterSuccessful();
                    return;

                }
                else if (hBox.pScript.IsBlocking())
                {
                    Debug.LogWarning("[Projectile] Block. Source current Action: " + pScript.currentAction);
                    // With 10 shield and 15 damage, the shield drops below zero, is clamped to 0
                    // and the hit goes through; with exactly 10 damage it reaches 0, which still
                    // counts as a successful block.
                    hBox.pScript.shieldStrength -= ActionData.attackDamage;

                    if (hBox.pScript.shieldStrength < 0.0f)
                    {
                        hBox.pScript.shieldStrength = 0.0f;
                        hBox.getHit(pScript, ActionData);
                        // Relies on FxManager.instance having been set by an FxManager's Start.
                        FxManager.instance.CreateShieldBreak(hBox.pScript.GetComponent<Collider>().bounds.center);
                        Instantiate(fx_Impact, col.bounds.center, Quaternion.identity);
                    }
                    else
                    {
                        hBox.pScript.OnBlockSuccessful(pScript, ActionData);
                        Instantiate(fx_shieldImpact, col.bounds.center, Quaternion.identity);
                    }
                }
                else
                {
                    hBox.getHit(pScript, ActionData);
                    Instantiate(fx_Impact, col.bounds.center, Quaternion.identity);
                }
            }

            // Runs after every hit path. The early returns (counter data, ground or wall, same
            // team, a counter reflection) skip it.
            if (DestroyOnImpact == true)
            {
                Destroy(gameObject);
            }
        }
    }
}
