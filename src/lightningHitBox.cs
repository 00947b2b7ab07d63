/*
 * A projectile that SetAction spawns and initialises with its owner. init copies the owner's
 * current action, makes the projectile ignore the owner's hitboxes, launches it with a velocity
 * change, and starts a lifetime timer and a collider pulse. A trigger contact is accepted at most
 * once per pulse interval. It deals a hit, or a block if the target is in its block animation
 * state. Striking a solid collider shows a ground effect and destroys the projectile 0.3 seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class lightningHitBox : MonoBehaviour {
    [HideInInspector]
    public cs_charActions ActionData = new cs_charActions();
    
    PlayerScript pScript;
    public float Lifetime = 2f;
    public GameObject fx_Impact;
    public GameObject fx_shieldImpact;
    public Vector3 initialForce;
    public GameObject vfx_HitGround;
    public Collider hurtBox;
    private string stamp_currentAction;
    private float CollisionFrameDelay;

    public void init(PlayerScript p)
    {
        pScript = p;
        if(pScript.currentAction != null)
        {
            ActionData = pScript.currentAction;
        }
        IgnoreOwnerCollision();
        // initialForce is rotated into the spawn orientation and applied as an instant velocity
        // change that ignores mass.
        GetComponent<Rigidbody>().AddForce(transform.rotation * initialForce, ForceMode.VelocityChange);
        StartCoroutine("customUpdate");
        StartCoroutine("pulseUpdate");
    }

    void IgnoreOwnerCollision()
    {
        for (int i =0; i < pScript.myHitboxes.Count; i++)
        {
            Physics.IgnoreCollision(hurtBox, pScript.myHitboxes[i].GetComponent<Collider>());
        }
    }

    IEnumerator customUpdate()
    {
        // Turns the duration into an absolute end time: spawned at 10 s with 2, it is destroyed at
        // 12 s.
        Lifetime += Time.time;
        while (Time.time < Lifetime)
        {
            yield return null;
        }
        Destroy(gameObject);
    }

    IEnumerator pulseUpdate()
    {
        while (this.enabled)
        {
            hurtBox.enabled = true;
            // The ignore is applied again on each pulse along with re-enabling the hurtbox.
            IgnoreOwnerCollision();
            yield return new WaitForSeconds(ActionData.colliderPulseRate);
        }
    }

    void IgnoreHitPlayer(Collider col)
    {
        hurtBox.enabled = false;
    }

    public void OnCollisionEnter(Collision col)
    {
        // Stops the lifetime coroutine, so the 0.3 second delayed destroy takes its place.
        StopCoroutine("customUpdate");
        vfx_HitGround.SetActive(true);
        Destroy(gameObject,0.3f);
    }

    public void OnTriggerEnter(Collider col)
    {
        if (GetComponent<Collider>().enabled && Time.time > CollisionFrameDelay && !ActionData.isCounter)
        {
            // The next contact is accepted only after one pulse interval, and the hurtbox stays
            // off until pulseUpdate turns it back on.
            CollisionFrameDelay = Time.time + ActionData.colliderPulseRate;
            IgnoreHitPlayer(col);

            HitBox hBox = col.GetComponent<HitBox>();

            if (hBox == null || (hBox.pScript != null && hBox.pScript.team == pScript.team)) //hitbox did not hit anything or is friendly
                return;

            // A HitBox with no player is hit directly.
            if (hBox.pScript == null)
            {
                hBox.getHit(pScript, ActionData);
                Instantiate(fx_Impact, col.bounds.center, Quaternion.identity);
            }
            else if(hBox.pScript.myAnimator.GetCurrentAnimatorStateInfo(0).IsName("block"))
            {
                hBox.pScript.OnBlockSuccessful(pScript, ActionData);
                Instantiate(fx_shieldImpact, col.bounds.center, Quaternion.identity);
            }
            else
            {
                hBox.getHit(pScript, ActionData);
                Instantiate(fx_Impact, col.bounds.center, Quaternion.identity);
            }
        }
    }
}
