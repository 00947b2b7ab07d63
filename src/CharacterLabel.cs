using UnityEngine;

public class CharacterLabel : MonoBehaviour
{
	public Transform parent;
	public Vector3 Offset;

	void OnEnable(){
		this.transform.rotation = Quaternion.identity;
		// It is detached so it keeps world rotation; LateUpdate then follows only the parent's
		// position.
		this.transform.SetParent (null);
	}
	
	void LateUpdate ()
	{	//Calcul de la nouvelle position au cours de l'actualisation de la scène
		this.transform.position = parent.position + Offset;	//Le personnage a été bougé à cette frame
	}
}
