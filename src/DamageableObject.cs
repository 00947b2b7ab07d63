/*
 * Object with health that removes itself, spawning an optional death effect, once damage brings
 * health to zero or below.
 */
using System.Collections;
using UnityEngine;

public class DamageableObject : MonoBehaviour
{
	public float Health = 1f;

	public HitBox hitbox;

	public GameObject vfxDeath;

	public bool b_debug;

	private IEnumerator Start()
	{
		// Polls once per frame until health runs out.
		while (Health > 0f)
		{
			yield return null;
		}
		if (vfxDeath != null)
		{
			Object.Instantiate(vfxDeath, base.transform.position, Quaternion.identity);
		}
		Object.Destroy(base.gameObject);
	}

	public void takeDamage(PlayerScript pScript, cs_charActions act)
	{
		if (b_debug)
		{
			// In debug mode the hit is passed back to the attacker's own takeDamage instead.
			pScript.takeDamage(pScript, act);
		}
		else
		{
			Health -= act.attackDamage;
		}
	}
}
