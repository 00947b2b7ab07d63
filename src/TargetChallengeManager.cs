/*
 * Runs the target challenge. In Awake it collects every object tagged "Target". Each frame it
 * recounts how many of them still exist, loses when the player dies and wins once none remain.
 */
using UnityEngine;

public class TargetChallengeManager : ChallengeManager2
{

    public GameObject[] targetList;

    void Awake()
    {
        base.Awake();
        // The list is collected only once, so targets tagged later are never counted.
        targetList = GameObject.FindGameObjectsWithTag("Target");
        // If the scene has no targets, the count is zero and the first update after setup ends the
        // challenge as a win.
        remainingObjs = targetList.Length;
        totalObjs = targetList.Length;

    }

    void Start()
    {
        base.Start();
        if (RASettings.PlayGameMusic)
        {
            PlayMusic.instance.PlaySelectedMusic(4);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (finished || !initDone)
            return;

        // Destroyed objects compare equal to null under Unity's equality, so this recount tracks
        // destroyed targets.
        countTargets();

        // Player death is tested first, so clearing the last target on the same frame still counts
        // as a loss.
        if (PlayerDead())
        {
            onChallengeEnd();
        }
        else if (allTargetsDestroyed())
        {
            victory = true;
            onChallengeEnd();
        }

    }

    void countTargets()
    {
        int Counter = 0;
        for (int i = 0; i < targetList.Length; i++)
        {
            if (targetList[i] != null)
            {
                Counter++;
            }
        }
        remainingObjs = Counter;
    }

    bool allTargetsDestroyed()
    {
        if (remainingObjs <= 0)
        {
            return true;
        }
        return false;
    }

}
