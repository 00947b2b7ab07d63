/*
 * Runs the survival challenge in waves. Awake builds a scripted table of 26 waves. Start launches
 * a coroutine that, for each scripted wave, spawns fixed character ids once the arena's active
 * list is empty and then waits until it clears. After the scripted waves it keeps up to three
 * random ids active. Before every spawn the global difficulties are set from the current wave.
 * When the player dies, Update marks every remaining object as destroyed, sets victory and
 * finishes through onSurvivalEnd.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SurvivalChallengeManager : ChallengeManager2
{
    /// <summary>
    /// Assigned in Awake, so other code can reach the instance before any Start runs.
    /// </summary>
    public static SurvivalChallengeManager self;

    /// <summary>
    /// createSeed fills indices 0 to 25 explicitly, so this must stay at 26 unless that table
    /// changes. It also sizes seedLegends in the field initializer, which is why it is static.
    /// </summary>
    public static int seedWaves = 26;

    public int[][] seedLegends = new int[seedWaves][];
    /// <summary>
    /// Holds one count per wave, filled by createSeed with zero except for the waves it sets.
    /// </summary>
    public List<int> seedAdditionalLives = new List<int>();

    void Awake()
    {
        base.Awake();
        self = this;
        createSeed();
    }

    void Start()
    {
        base.Start();


        if (RASettings.PlayGameMusic)
        {
            PlayMusic.instance.PlaySelectedMusic(1);
        }

        StartCoroutine(SpawnCharacters());
    }

    // Update is called once per frame
    void Update()
    {
        if (finished || !initDone)
            return;

        if (PlayerDead())
        {
            // Death ends a survival run as a win, with every remaining object counted as
            // destroyed.
            destroyedObjs = remainingObjs;
            victory = true;
            onSurvivalEnd();
        }
    }


    public IEnumerator SpawnCharacters()
    {
        // The player is checked once per outer pass, and every branch yields at least once per
        // pass.
        while (!PlayerDead())
        {

            // never go over 3 characters
            globalValues.spawnRate = 3;

            if (wave < seedWaves)
            {
                // the old way
                if (ArenaManager.self.warriorsActive.Count == 0)
                {
                    SetDifficulty();

                    // Each id is marked active before it spawns. The wait below ends only after
                    // the list empties and the wave's extra lives reach zero.
                    for (int i = 0; i < seedLegends[wave].Length; i++)
                    {
                        int spawnCharID = seedLegends[wave][i];
                        ArenaManager.self.warriorsActive.Add(spawnCharID);
                        spawnWrapper(spawnCharID);
                    }

                    // Waits while extra lives remain or warriors are still active, so an empty
                    // wave ends as soon as the arena is clear.
                    while (seedAdditionalLives[wave] > 0 || ArenaManager.self.warriorsActive.Count > 0)
                    {
                        yield return null;
                    }

                    // The wave advances only after it has cleared. Once it reaches seedWaves, the
                    // random branch takes over for good.
                    wave++;
                }
            }
            else
            {
                // the new way
                while (ArenaManager.self.warriorsActive.Count < globalValues.spawnRate)
                {
                    SetDifficulty();

                    // The integer Random.Range excludes its upper bound, so ids run from 1 to
                    // Length - 1 and index 0 is never picked. For example, a length of 13 gives
                    // ids 1 to 12.
                    int randomItemID = UnityEngine.Random.Range(1, msChallenge.currentSettings.Warriors.Length);
                    // An id that is already active is skipped and another is drawn on the next
                    // frame.
                    if (!ArenaManager.self.warriorsActive.Contains(randomItemID))
                    {
                        ArenaManager.self.warriorsActive.Add(randomItemID);
                        spawnWrapper(randomItemID);
                    }
                    yield return null;
                }
            }


            yield return null;
        }
        yield return null;
    }

    private void spawnWrapper(int spawnCharID)
    {
        // A stored object for this id means the character was spawned before and is respawned;
        // otherwise it gets its first spawn.
        if (ArenaManager.self.legendObjects[spawnCharID])
        {
            ArenaManager.self.SimpleRespawnCaller(spawnCharID);
        }
        else
        {
            ArenaManager.self.FirstSpawn(spawnCharID);
        }
    }

    private void SetDifficulty()
    {
        float myDifficulty;
        // Difficulty depends only on the wave number, and every wave from 25 onward uses 0.7.
        if (wave == 0)
        {
            myDifficulty = 0.25f;
        }
        else if (wave == 1)
        {
            myDifficulty = 0.25f;
        }
        else if (wave == 2)
        {
            myDifficulty = 0.35f;
        }
        else if (wave == 3)
        {
            myDifficulty = 0.45f;
        }
        else if (wave == 4)
        {
            myDifficulty = 0.35f;
        }
        else if (wave == 5)
        {
            myDifficulty = 0.525f;
        }
        else if (wave == 6)
        {
            myDifficulty = 0.6f;
        }
        else if (wave == 7)
        {
            myDifficulty = 0.675f;
        }
        else if (wave == 8)
        {
            myDifficulty = 0.5f;
        }
        else if (wave == 9)
        {
            myDifficulty = 0.45f;
        }
        else if (wave == 10)
        {
            myDifficulty = 0.49f;
        }
        else if (wave == 11)
        {
            myDifficulty = 0.53f;
        }
        else if (wave == 12)
        {
            myDifficulty = 0.55f;
        }
        else if (wave == 13)
        {
            myDifficulty = 0.57f;
        }
        else if (wave == 14)
        {
            myDifficulty = 0.61f;
        }
        else if (wave == 15)
        {
            myDifficulty = 0.65f;
        }
        else if (wave == 16)
        {
            myDifficulty = 0.7f;
        }
        else if (wave == 17)
        {
            myDifficulty = 0.45f;
        }
        else if (wave == 18)
        {
            myDifficulty = 0.48f;
        }
        else if (wave == 19)
        {
            myDifficulty = 0.51f;
        }
        else if (wave == 20)
        {
            myDifficulty = 0.54f;
        }
        else if (wave == 21)
        {
            myDifficulty = 0.57f;
        }
        else if (wave == 22)
        {
            myDifficulty = 0.6f;
        }
        else if (wave == 23)
        {
            myDifficulty = 0.63f;
        }
        else if (wave == 24)
        {
            myDifficulty = 0.66f;
        }
        else
        {
            myDifficulty = 0.7f;
        }

        //loop to make both spawns have same difficulties
        for (int i = 0; i < globalValues.WarriorDifficulties.Length; i++)
        {
            // Every slot, including 0, gets the same value.
            globalValues.WarriorDifficulties[i] = myDifficulty;
        }
    }

    private void createSeed()
    {
        for (int i = 0; i < seedWaves; i++)
        {
            seedAdditionalLives.Add(0);
        }

        // Each entry lists the character ids spawned together in that wave.
        seedLegends[0] = new int[] { 10 };

        seedLegends[1] = new int[] { 3 };

        seedLegends[2] = new int[] { 6 };

        seedLegends[3] = new int[] { 7 };


        seedLegends[4] = new int[] { 10, 11 };
        // While this count is above zero, the wait loop keeps the wave open even if the arena is
        // empty.
        seedAdditionalLives[4] = 2;
        seedLegends[5] = new int[] { 1 };

        seedLegends[6] = new int[] { 4 };
        seedLegends[7] = new int[] { 8 };

        seedLegends[8] = new int[] { 11, 12 };
        seedAdditionalLives[8] = 3;
        seedLegends[9] = new int[] { 3, 9 };

        seedLegends[10] = new int[] { 6, 8};
        seedLegends[11] = new int[] { 2, 5 };

        seedLegends[12] = new int[] { 10, 11, 12 };
        seedAdditionalLives[12] = 4;
        seedLegends[13] = new int[] { 1, 7 };

        seedLegends[14] = new int[] { 6, 9 };
        seedLegends[15] = new int[] { 2, 4 };

        seedLegends[16] = new int[] { 10, 11, 12 };
        seedAdditionalLives[16] = 6;
        seedLegends[17] = new int[] { 3, 6 , 7};

        seedLegends[18] = new int[] { 2, 5 , 8 };
        seedLegends[19] = new int[] { 1, 4 , 7 };

        seedLegends[20] = new int[] { 10, 11, 12 };
        seedAdditionalLives[20] = 9;
        seedLegends[21] = new int[] { 1, 2 , 3 };

        seedLegends[22] = new int[] { 4, 5 , 6 };
        seedLegends[23] = new int[] { 7, 8 , 9 };
        seedLegends[24] = new int[] { 3, 5 , 9 };

        // This wave spawns nothing, so it ends once the arena is clear and hands over to the
        // random spawning.
        seedLegends[25] = new int[] { };

    }
}
