/*
 * Drone challenge. After base setup it gathers spawn points tagged RespawnDrone and spawns drones
 * in waves of globalValues.spawnRate. Each wave waits until all its drones are destroyed, and
 * spawn points must be more than 5 units from the first legend object. Update ends the challenge
 * when the player dies or every drone is spawned and cleared, with victory only in the latter
 * case.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DroneChallengeManager : ChallengeManager2
{
	public List<GameObject> spawnsList = new List<GameObject>();

	public GameObject[] spawns;

	public List<GameObject> tmpSpawnsList;

	public List<DamageableObject> droneDamageList = new List<DamageableObject>();

	private int droneSpawnsLeft;

	private bool spawnFound;

	private void Start()
	{
		base.Start();
		spawns = GameObject.FindGameObjectsWithTag("RespawnDrone");
		foreach (GameObject item in spawns)
		{
			spawnsList.Add(item);
		}
		droneSpawnsLeft = msChallenge.currentSettings.maxObject;
		// Set after base.Start, so the end-of-match destroyed count works from maxObject.
		totalObjs = msChallenge.currentSettings.maxObject;
		StartCoroutine(SpawnDrones());
		if (RASettings.PlayGameMusic)
		{
			PlayMusic.instance.PlaySelectedMusic(6);
		}
	}

	public IEnumerator SpawnDrones()
	{
		while (droneSpawnsLeft > 0)
		{
			remainingObjs = droneSpawnsLeft;
			tmpSpawnsList = new List<GameObject>(spawnsList);
			for (int i = 0; i < globalValues.spawnRate; i++)
			{
				int randomItemID = 0;
				// Near points are dropped from a working copy that refills when empty, so the
				// search retries every 0.05 s until a far point appears.
				while (!spawnFound)
				{
					if (tmpSpawnsList.Count == 0)
					{
						tmpSpawnsList = new List<GameObject>(spawnsList);
					}
					// The upper bound is exclusive for ints, so any point in the list may be chosen.
					randomItemID = Random.Range(0, tmpSpawnsList.Count);
					if (Vector3.Distance(ArenaManager.self.legendObjects[0].transform.position, tmpSpawnsList[randomItemID].transform.position) > 5f)
					{
						spawnFound = true;
					}
					else
					{
						tmpSpawnsList.RemoveAt(randomItemID);
					}
					yield return new WaitForSeconds(0.05f);
				}
				spawnFound = false;
				GameObject drone = Object.Instantiate(msChallenge.currentSettings.spawnObject, tmpSpawnsList[randomItemID].transform.position, Quaternion.identity) as GameObject;
				tmpSpawnsList.RemoveAt(randomItemID);
				droneDamageList.Add(drone.GetComponent<DamageableObject>());
				droneSpawnsLeft--;
				if (droneSpawnsLeft == 0)
				{
					break;
				}
				yield return null;
			}
			while (droneDamageList.Count > 0)
			{
				// Drones at zero health leave the list and lower the remaining count; the next
				// wave starts only once the list is empty.
				for (int j = 0; j < droneDamageList.Count; j++)
				{
					if (droneDamageList[j].Health <= 0f)
					{
						droneDamageList.RemoveAt(j);
						remainingObjs--;
					}
				}
				yield return null;
			}
			yield return null;
		}
	}

	private void Update()
	{
		if (finished || !initDone)
		{
			return;
		}
		if (PlayerDead() || DronesDead())
		{
			if (!PlayerDead() && DronesDead())
			{
				victory = true;
			}
			onChallengeEnd();
		}
	}

	private bool DronesDead()
	{
		if (droneDamageList.Count <= 0 && droneSpawnsLeft <= 0)
		{
			return true;
		}
		return false;
	}
}
