/*
 * Runs a pre-match countdown as soon as the object starts: it enables its Canvas and drains a fill
 * bar over one second, or two seconds for rumble, general and survival challenges. It then swaps
 * the Ready object for a RUMBLE or GO banner and sends OnCountdownEnd to every active GameObject.
 * Two seconds later it destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MatchCountdown : MonoBehaviour
{
	public Image CountdownBar;

	public GameObject Ready;
	public GameObject ReadyGO;
	public GameObject ReadyRUMBLE;


	IEnumerator Start()
	{
        GetComponent<Canvas>().enabled = true;
        float timer = 0;
		float time = 1.0f;

        if(msChallenge.currentSettings.Type == ChallengeType.RumbleArena || msChallenge.currentSettings.Type == ChallengeType.General || msChallenge.currentSettings.Type == ChallengeType.Survival)
        {
			time = 2.0f;
        }

		timer = time;
		while (timer > 0.0f)
		{
			// The fill goes from 1 toward 0: with a time of 2 and 0.5 seconds left, it is 0.25.
			CountdownBar.fillAmount = timer / time;
			timer -= Time.deltaTime;
            yield return null;
		}

		Ready.SetActive(false);

        if (msChallenge.currentSettings.Type == ChallengeType.RumbleArena || msChallenge.currentSettings.Type == ChallengeType.General || msChallenge.currentSettings.Type == ChallengeType.Survival)
        {
           ReadyRUMBLE.SetActive(true);
        }
        else
        {
           ReadyGO.SetActive(true);
        }

        foreach (GameObject go in FindObjectsOfType<GameObject>())
        {
            go.SendMessage("OnCountdownEnd", SendMessageOptions.DontRequireReceiver);
        }

		yield return new WaitForSeconds(2f);

		Destroy(gameObject);
	}
}
