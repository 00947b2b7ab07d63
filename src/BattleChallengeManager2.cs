/*
 * Runs a battle challenge. After setup, each frame it ends the challenge once every enemy slot or
 * the player has run out of lives.
 */
using UnityEngine;

public class BattleChallengeManager2 : ChallengeManager2
{
	private void Start()
	{
		base.Start();
		if (RASettings.PlayGameMusic)
		{
			PlayMusic.instance.PlaySelectedMusic(1);
		}
	}

	private void Update()
	{
		if (!finished && initDone && (EnemiesDead() || PlayerDead()))
		{
			if (EnemiesDead())
			{
				Debug.Log("enemies dead");
				victory = true;
			}
			else
			{
				Debug.Log("player dead");
			}
			onChallengeEnd();
		}
	}
}
