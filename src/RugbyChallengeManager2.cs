/*
 * Runs the rugby challenge: on Awake it sets the object counters from the settings and fills the
 * global slots with rugby bots. On Start it optionally plays music track 3. The challenge is won
 * when remainingObjs reaches zero and lost when the player dies.
 */
using UnityEngine;

public class RugbyChallengeManager2 : ChallengeManager2 {

	
	void Awake()
	{
		// These Unity messages are private and hide the base versions, so the base setup runs only
		// through these explicit calls.
		base.Awake();
		
		remainingObjs = msChallenge.currentSettings.maxObject;
		totalObjs = msChallenge.currentSettings.maxObject;
		
		RugbiesToGlobal();
	
	}
	
	void Start()
	{
		base.Start();


        if (RASettings.PlayGameMusic)
        {
            PlayMusic.instance.PlaySelectedMusic(3);
        }
	}

    void RugbiesToGlobal()
    {
        // Fills slots 1 through spawnRate inclusive and leaves slot 0 untouched. Every filled slot
        // joins team 4 and takes its difficulty from the settings.
        for (int i = 1; i <= globalValues.spawnRate; i++)
        {
            globalValues.Warriors[i] = RumbleWarrior.Rugby;
            globalValues.WarriorTypes[i] = characterHandlers.bot;
            globalValues.WarriorTeams[i] = 4;
            globalValues.WarriorDifficulties[i] = msChallenge.currentSettings.WarriorDifficulties[i];
        }
    }


	
	// Update is called once per frame
	void Update () {

        if (finished || !initDone)
            return;

		// Player death is tested first, so if both happen on the same frame, victory stays false.
		if(PlayerDead() || rugbyDead())
		{
			if(PlayerDead())
			{

			}
			else if(rugbyDead())
			{
				victory = true;
			}
			onChallengeEnd();
		}
	}
	
	
	bool rugbyDead()
	{
		if(remainingObjs <= 0)
		{
			return true;
		}
		return false;
	}
}
