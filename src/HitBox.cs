/*
 * Routes a hit on this hitbox to whatever owns it. In the scene named Charactertest the hit always
 * goes to objScript. Elsewhere it goes to objScript when one is assigned, and otherwise to the
 * PlayerScript passed to Setup.
 */
using UnityEngine;

public class HitBox : MonoBehaviour
{
    public DamageableObject objScript;
    public PlayerScript pScript;

    public void Setup(PlayerScript p)
    {
        pScript = p;
    }

    //Function called when the hitbox is hit by a wave
    public void getHit(PlayerScript attackingPlayer, cs_charActions action)
    {
        if (RASettings.LogHurtHitBoxes)
            Debug.Log("[HitBox] hit - " + gameObject.name);
        if (Application.loadedLevelName == "Charactertest")
        {
            objScript.takeDamage(attackingPlayer, action);
        }
        else
        {
            // With no damageable object assigned, the hit lands on the player set through Setup.
            if (objScript == null)
            {
                pScript.takeDamage(attackingPlayer, action);
            }
            else
            {
                objScript.takeDamage(attackingPlayer, action);
            }
        }
    }

    public void OnTriggerEnter(Collider col)
    {
    }
}
