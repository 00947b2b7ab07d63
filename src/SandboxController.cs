/*
 * Activates one character from the arena's legendObjects at the spawn spot and calls its Spawn,
 * while deactivating all the others. An index outside the list leaves every character deactivated.
 */
using UnityEngine;

public class SandboxController : MonoBehaviour {
	public Transform spawnSpot;
	public ArenaManager arenaManager;
	
	public void EnableCharacter(int index){
		
		for (int i = 0; i < arenaManager.legendObjects.Length; ++i){
			if(i == index){
				Debug.Log("Call spawn");
				GameObject char1 = arenaManager.legendObjects[i];
				char1.gameObject.SetActive (true);
				char1.gameObject.transform.position = spawnSpot.position;
				char1.GetComponent<PlayerScript>().Spawn();
				
			}else{
				arenaManager.legendObjects[i].gameObject.SetActive(false);
			}
		}
	}
}
