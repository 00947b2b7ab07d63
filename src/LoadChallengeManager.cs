/*
 * Adds the challenge manager component that matches the current challenge type during Awake, so
 * the new manager is on the object before the first frame. A type not listed here adds no manager
 * at all.
 */
using UnityEngine;

public class LoadChallengeManager : MonoBehaviour
{
	void Awake()
	{
        ChallengeType type = msChallenge.currentSettings.Type;
        if (type == ChallengeType.TargetSmash)
        {
            this.gameObject.AddComponent<TargetChallengeManager>();
        }
        else if (type == ChallengeType.RumbleArena)
        {
            this.gameObject.AddComponent<BattleChallengeManager2>();
        }
        else if (type == ChallengeType.Drone)
        {
            this.gameObject.AddComponent<DroneChallengeManager>();
        }
        else if (type == ChallengeType.Rugby)
        {
            this.gameObject.AddComponent<RugbyChallengeManager2>();
        }
        else if (type == ChallengeType.Survival)
        {
            this.gameObject.AddComponent<SurvivalChallengeManager>();
        }
        else if (type == ChallengeType.Showcase)
        {
            this.gameObject.AddComponent<ShowcaseChallengeManager>();
        }

	}

}
