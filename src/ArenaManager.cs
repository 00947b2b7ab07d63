using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class ArenaManager : MonoBehaviour
{
   //conteneur d'objets du jeu
    public static ArenaManager self; //seul objet du jeu

	public GameObject[] legendObjects;

	//données pour l'arène:
    private const float respawnDelay = 0.5f;
	public List<int> warriorsActive = new List<int>(); //personnage(s) en cours de partie

    private GameObject[] arenaPlatforms; //plateformes de l'arène, ramassées dans le tableau
    public float[] ArenaHorizontalLimits;
    public LayerMask PlayableSurfaces;

    //Points d'apparitions
    public Transform[] spawnSpots = new Transform[10];
    private List<GameObject> spawnsList = new List<GameObject>();
    private GameObject[] spawns;

    public Transform ArenaCenter;

    private bool countdownEnded; //geré par countdown

    List<int> rugbyTextureIds = new List<int>();
    List<int> spartacusTextureIds = new List<int>();
    List<int> thorTextureIds = new List<int>();
    List<int> wukongTextureIds = new List<int>();

    private void Awake()
    {
        //Assigner les variables
        self = this;

        //Récupérer les existants
        spawns = GameObject.FindGameObjectsWithTag("Respawn");
        arenaPlatforms = GameObject.FindGameObjectsWithTag("Arena");

		// Indexed by fighter ID, so IDs must stay below 37.
		legendObjects = new GameObject[37];

        //Réinitialiser les paramètres du jeu
        if (SystemInfo.graphicsMemorySize >= 512) //gestionnaire de caractéristiques d'appareil, calcul de la mémoire graphique en Mo
        {
            GameObject.Find("Sun").GetComponent<Light>().shadows = LightShadows.Soft; //compo std lumière, ombres douces
        }
        else if (globalValues.HighQuality) //livre statique des paramètres du jeu (passés par l'utilisateur le cas échéant), Bool qualité haute
        {
            //Rendu haute qualité - Ombres douces
            GameObject.Find("Sun").GetComponent<Light>().shadows = LightShadows.Soft;
        }
        else 
        {
            //Rendu basse qualité - Pas d'ombres
            GameObject.Find("Sun").GetComponent<Light>().shadows = LightShadows.None;
        }

		LoadScreen.Hide();
	}
    
    public void FirstSpawn(int ID)
    {   //génération du personnage correspondant à l'index passé en paramètre
        int index = (int)globalValues.Warriors[ID];
        Vector3 sp = GetSpawnLocation(ID); //position d'apparition du personnage choisi
        //instance du prefab du personnage en question
        this.legendObjects[ID] = Instantiate(globalValues.characterPrefabs[index], sp, Quaternion.Euler(Vector3.up * -90)) as GameObject;
        this.legendObjects[ID].SetActive(true);
        //scripts du personnage génèrés
        PlayerScript ps = legendObjects[ID].GetComponent<PlayerScript>();
        ps.ID = ID; //id du personnage
        ps.team = globalValues.WarriorTeams[ID];
        ps.ArenaManager = this;
        ps.Handler = globalValues.WarriorTypes[ID]; //IA ou joueur ?
        ps.transform.position = sp; //le positionne
        
        //ia
        AI_Handler aiHandler = legendObjects[ID].GetComponent<AI_Handler>();
        // A difficulty of 0 counts as unset and becomes 0.5.
        aiHandler.difficulty = globalValues.WarriorDifficulties[ID] == 0 ? 0.5f : globalValues.WarriorDifficulties[ID]; //la difficulté par défaut est de 0.5

        // countdownEnded is set by OnCountdownEnd. A fighter created after that is told directly,
        // since it would otherwise never get the signal.
        if (countdownEnded)
        {
            aiHandler.OnCountdownEnd();
        }
        //texture
        setLegendTexture(ID);
		//physique
		IgnoreEveryPlatform(legendObjects[ID].GetComponent<Collider>());
		//statique
        globalValues.matchCharacters[ID] = legendObjects[ID]; //maj

        ps.Spawn();
    }
    
    public void SimpleRespawnCaller(int ID)
    {
        StartCoroutine(SimpleRespawn(ID));
    }
    
    IEnumerator SimpleRespawn(int ID)
    {
        // Scaled time, so the wait does not advance while timeScale is 0.
        yield return new WaitForSeconds(respawnDelay); //default 0.5 s
        AI_Handler aiHandler = legendObjects[ID].GetComponent<AI_Handler>();
        //assignations
        aiHandler.difficulty = globalValues.WarriorDifficulties[ID] == 0 ? 0.5f : globalValues.WarriorDifficulties[ID]; //encore la difficulté défaut
        legendObjects[ID].transform.position = GetSpawnLocation(ID); //position d'apparition encore, sans prefab
        legendObjects[ID].SetActive(true); //actif
        legendObjects[ID].GetComponent<PlayerScript>().Spawn(); //apparition
        
        // Only Rugby in the Rugby challenge takes a fresh skin on each respawn, drawn from the same
        // pool.
        if (globalValues.Warriors[ID] == RumbleWarrior.Rugby && msChallenge.currentSettings.Type == ChallengeType.Rugby)
        {
            setLegendTexture(ID); //mettre son skin
        }
        
        IgnoreEveryPlatform(legendObjects[ID].GetComponent<Collider>()); //nouveaux attributs pour la physique
        if (countdownEnded)
        {
            aiHandler.OnCountdownEnd();
        }
    }
    
    public void CheckIfRespawn(int ID)
    {
        PlayerScript ps = legendObjects[ID].GetComponent<PlayerScript>();
        //Si mode challenge et que c'est un bot
        if (msChallenge.currentSettings.Type == ChallengeType.Rugby && ps.Handler == characterHandlers.bot)
        {
            self.warriorsActive.Remove(ID);
            ChallengeManager2.self.remainingObjs--;
            // A challenge bot comes back only while the remaining count is still at least
            // spawnRate. For example, with spawnRate 3, a remaining count of 3 respawns the bot,
            // while 2 leaves it out of warriorsActive.
            if (ChallengeManager2.self.remainingObjs > 0 && ChallengeManager2.self.remainingObjs >= globalValues.spawnRate)
            {
                StartCoroutine(SimpleRespawn(ID));
            }
        }
        else if (msChallenge.currentSettings.Type == ChallengeType.Survival && ps.Handler == characterHandlers.bot)
        {
            // In survival the count rises on each bot death, unlike challenge mode where it falls.
            ChallengeManager2.self.remainingObjs++;
            // The check comes before the decrement. With 2 lives left in the wave pool, two more
            // respawns happen; at 0 the bot is removed and the pool drops to -1.
            if (SurvivalChallengeManager.self.seedAdditionalLives[ChallengeManager2.self.wave] > 0)
            {
                StartCoroutine(SimpleRespawn(ID));
            }
            else
            {
                self.warriorsActive.Remove(ID);
            }
            SurvivalChallengeManager.self.seedAdditionalLives[ChallengeManager2.self.wave]--;
        }
        else
        {
            self.warriorsActive.Remove(ID);
            StartCoroutine(processDeath(ID));
        }
    }

	IEnumerator processDeath (int ID)
	{
        //Ads

        PlayerScript ps = legendObjects[ID].GetComponent<PlayerScript>();

        // The continue offer appears only for player one, only when their lives counter is at most
        // 1, only once per match (AdWatched), and only if a rewarded video is loaded.
        if(Advertisement.IsReady("rewardedVideo") && !VictoryMenuController.self.AdWatched && globalValues.WarriorLives[0] <= 1 && ps.Handler == characterHandlers.P1){
            ChallengeManager2.self.stopwatch.stopped = true;
            MatchStopCanvas.self.OnMatchEnd(0);
            yield return new WaitForSeconds(1f);
            VictoryMenuController.self.saveMePopup.SetActive(true);
            Time.timeScale = 0;
            // Time is frozen while the popup is open. yield return null still runs at timeScale 0,
            // so this loop polls every frame until the popup is closed.
            while(VictoryMenuController.self.saveMePopup.activeSelf == true)
                yield return null;
            Time.timeScale = 1;
        }

        yield return null;
		
		if(msChallenge.currentSettings.Type == ChallengeType.RumbleArena){
			if(globalValues.WarriorTeams[0] != globalValues.WarriorTeams[ID])
				ChallengeManager2.self.addDestroyedObj();
		}

		// This decrement runs after the popup, so a fighter at 1 life reaches 0 here and dies
		// instead of respawning.
		globalValues.WarriorLives[ID]--; //maj du compteur de vies

        if (globalValues.WarriorLives[ID] > 0) //si le personnage a encore des vies
        {
	        StartCoroutine(SimpleRespawn(ID));
        }
        else //sinon mort du personnage
        {
            ps.CharacterDies();
        }
    }
	////////////Callers
	/////////////////////

	void OnCountdownEnd()
	{
        countdownEnded = true;
    }
	

	/// <summary>
	/// get plateforms disponibles
	/// </summary>
    public GameObject[] GetPlatforms()
    { //liste des plateformes disponibles, ramassées dans le tableau arenaPlatforms, précédemment
        if(arenaPlatforms.Length <= 0)
            Debug.LogError("Platforms not found");
        return arenaPlatforms;
    }

    public void IgnoreEveryPlatform(Collider col)
    {	//Comportement de la physique avec les collisions
        foreach (GameObject platform in arenaPlatforms) //boucle sur les plateformes disponibles
        {
            Physics.IgnoreCollision(col, platform.GetComponent<Collider>());
        }
    }

	//désigne une possible position de spawn aléatoirement (ou bien celle par défaut)
	public Vector3 GetSpawnLocation(int ID){
		Vector3 p;
		if (msChallenge.currentSettings.Type == ChallengeType.Survival) {
			if (spawnsList.Count == 0) {
				foreach (GameObject item in spawns) {
					spawnsList.Add(item);
				}
			}
			// Spots are drawn without repeat until every "Respawn"-tagged spot has been used once,
			// and then the list is refilled.
			int localId = Random.Range (0, spawnsList.Count);
			p = spawnsList [localId].transform.position;
			spawnsList.RemoveAt (localId);
		} else
			p = spawnSpots[ID].position;
		return p;
	}

	//gère la coloration du personnage
	public void setLegendTexture(int ID){
		// Each branch only logs on failure, such as a missing child path or component; the fighter
		// keeps its current material.
		if (globalValues.Warriors [ID] == RumbleWarrior.Spartacus) {
			try {
				SelectMaterial sm = legendObjects [ID].transform.Find ("avatar_holder/Spartacus/Spartacus").GetComponent<SelectMaterial> ();
				sm.SetMaterial (globalValues.WarriorTextures [ID]);
			} catch {
				Debug.Log ("Exception setting characters random texture");
			}

		} else if (globalValues.Warriors [ID] == RumbleWarrior.Thor) {
			try {
				SelectMaterial sm = legendObjects [ID].transform.Find ("avatar_holder/Thor/thor_remesh_005").GetComponent<SelectMaterial> ();
				sm.SetMaterial (globalValues.WarriorTextures [ID]);
			} catch {
				Debug.Log ("Exception setting characters random texture");
			}

		} else if (globalValues.Warriors [ID] == RumbleWarrior.Wukong) {
			try {
				SelectMaterial sm = legendObjects [ID].transform.Find ("avatar_holder/Wukong_Junior/Wukong").GetComponent<SelectMaterial> ();
				sm.SetMaterial (globalValues.WarriorTextures [ID]);
			} catch {
				Debug.Log ("Exception setting characters random texture");
			}

		} else if (globalValues.Warriors [ID] == RumbleWarrior.Rugby) {
			try {
				SelectMaterial sm = legendObjects [ID].transform.Find ("avatar_holder/Rugby/Character").GetComponent<SelectMaterial> ();
				if (msChallenge.currentSettings.Type == ChallengeType.Survival) {
					sm.SetMaterial (globalValues.WarriorTextures [ID]);
				} else {
					// Rugby skins are dealt without repeat from all material indices, so fighters
					// differ until the set is used up and refilled.
					if (rugbyTextureIds.Count == 0) {
						for (int i = 0; i < sm.materials.Length; i++) {
							rugbyTextureIds.Add (i);
						}
					}
					int randId = Random.Range (0, rugbyTextureIds.Count);
					int texId = rugbyTextureIds [randId];
					rugbyTextureIds.RemoveAt (randId);
					sm.SetMaterial (texId);
				}

			} catch {
				Debug.Log ("Exception setting characters random texture");
			}
		}
	}
}
