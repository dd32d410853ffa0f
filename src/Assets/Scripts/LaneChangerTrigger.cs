/*
 * Calls ChangeLane on its LaneChanger when the living character enters during play.
 */
using UnityEngine;

public class LaneChangerTrigger : MonoBehaviour {
	public LaneChanger theLaneChanger;
	
	void OnTriggerEnter(Collider other){
		if(SceneManager.gameState == "Scene" && CharacterManager.isAlive && other.tag == "Character"){
			theLaneChanger.ChangeLane();
		}
	}
}
