/*
 * Holds the per-move data for a fighting character. cs_charActions is one serializable record of a
 * move's damage, knockback, timing, effects and AI hints, and playerActions keeps a list of these
 * records on a component. avatarController.SetAction looks a record up in allActions by its name
 * string and makes it the player's current action, which damageDealer and the projectile hitboxes
 * then read.
 */
using UnityEngine;
using System.Collections.Generic;


#region custom class holders

[System.Serializable]
public class cs_charActions
{
    public string name;
    public float kbsAngle;
    public float setKO;
    public float colliderPulseRate;
    public float stateLength;
    public Vector2 flinchForce;
    public bool isCounter;
    public AudioClip actionAudio;
    public GameObject Projectile;
    public Transform projectileSource;
    public Material stateMaterial;
    public GameObject stateEffect;
    public float infoComboFollowUpTime;
    public bool infoIsAirAttack;
    public bool info_checkForEdge;
    public bool info_ignore;
    public bool info_isSpecial;
    public Vector2 info_directionInput;
    public float aiSpecialChargeTime;
    /// <summary>
    /// Not serialized, so Unity never stores this runtime timer with the scene or prefab.
    /// </summary>
    [System.NonSerialized]
    public float aiSpamTimer;
    public float attackDamage = 3f;
    public float kbsScale = 0.85f;
    public float kbsBase = 15f;
    /// <summary>
    /// Hidden but still serialized, so a saved value survives even though the Inspector does not
    /// show it.
    /// </summary>
    [HideInInspector]
    public float staleFactor = 1;
    public bool useGravity = true;
    public bool useSupportHurtboxes = true;
    public bool infoIsGroundAttack = true;
    public Vector2 aiAtkRangeVertical = new Vector2(0.5f, 1.5f);
    public Vector2 aiAtkRangeHorizontal = new Vector2(-1, 1);
    public float aiAntiSpamDelay = 5.0f;
    /// <summary>
    /// Not serialized, so every instance starts at the 0.25 initializer and the Inspector cannot
    /// change it.
    /// </summary>
    [System.NonSerialized]
    public float aiBlockTimeNeeded = 0.25f;
}
#endregion

public class playerActions : MonoBehaviour
{
    public PlayerScript pScript;
    public GameObject impactNormal;
    public GameObject impactLarge;
    public GameObject shieldImpact;

    /// <summary>
    /// List.Find in SetAction returns the first record whose name matches, so a duplicate name
    /// after it is never chosen.
    /// </summary>
    public List<cs_charActions> allActions = new List<cs_charActions>();


}
