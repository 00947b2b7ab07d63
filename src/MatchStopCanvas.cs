/*
 * Shows one end-of-match banner when OnMatchEnd is called, and makes itself reachable through the
 * static self field set in Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MatchStopCanvas : MonoBehaviour
{
	public static MatchStopCanvas self;

	public GameObject EndFail;
	public GameObject EndClear;
	public GameObject EndKnockout;
	public GameObject EndTimeUp;

    void Start()
    {
        self = this;
    }

    /// <summary>
    /// Checks the cases in order and activates only the first that matches. Survival shows
    /// knockout. Otherwise, elapsed stopwatch time at or past starOneTime shows time-up, and this
    /// check comes before the rumble/general knockout and the star-based clear or fail. Banner
    /// references left unassigned are skipped.
    /// </summary>
    public void OnMatchEnd(int stars)
    {
        GetComponent<Canvas>().enabled = true;

        if (msChallenge.currentSettings.Type == ChallengeType.Survival)
        {
            if (EndKnockout) EndKnockout.SetActive(true);
        }
        else if (msChallenge.currentSettings.starOneTime - ChallengeManager2.self.stopwatch.activeTime <= 0.0f)
        {
            if (EndTimeUp) EndTimeUp.SetActive(true);
        }
        else if (msChallenge.currentSettings.Type == ChallengeType.RumbleArena || msChallenge.currentSettings.Type == ChallengeType.General)
        {
            if (EndKnockout) EndKnockout.SetActive(true);
        }
        else if (stars > 0)
        {
            if (EndClear) EndClear.SetActive(true);
        }
        else
        {
            if (EndFail) EndFail.SetActive(true);
        }
    }
}
