/*
 * Places the camera at a fixed offset from the start point, then, while a run is on, moves it only
 * along z to follow ball 0.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	public Vector3 offset;

	public void Init(){
		transform.position = Managers.characterManager.startPosTransform.position + offset;
	}

	void Update(){
		if(SceneManager.gameState == "Scene" && CharacterManager.isAlive){
			transform.position += Vector3.forward * (Managers.characterManager.rigidBodies[0].transform.position.z + offset.z - transform.position.z);
		}
	}
}
