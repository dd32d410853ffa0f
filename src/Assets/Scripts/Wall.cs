/*
 * Raises the wall when a live character enters its trigger during play.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
	public Animator anim;
	public Collider trapTriggerCollider;
	public Transform theHeadTransform;

	void OnTriggerEnter(Collider other){
		if(SceneManager.gameState == "Scene" && CharacterManager.isAlive && other.tag == "Character"){
			anim.SetTrigger ("Appear");
		}
	}
}
