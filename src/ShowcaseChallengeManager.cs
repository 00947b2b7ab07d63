/*
 * Runs a challenge with no win condition: it optionally plays music track 1 and ends only when the
 * player dies.
 */
using UnityEngine;

public class ShowcaseChallengeManager : ChallengeManager2
{
    
    void Start()
    {
        base.Start();

        if (RASettings.PlayGameMusic)
        {
             PlayMusic.instance.PlaySelectedMusic(1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (finished || !initDone)
            return;

        if (PlayerDead())
        {
            onChallengeEnd();
        }

    }
   

}
