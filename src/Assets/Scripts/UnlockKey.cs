/*
 * A key that, when a live character touches it during play, hides itself and unlocks its Key once,
 * until isActive is set again.
 */
using UnityEngine;

public class UnlockKey : MonoBehaviour {
	public Animator anim;
	public Key theKey;
	public bool isActive;

	public void Appear(){
		anim.SetTrigger ("Appear");
	}

	void OnTriggerEnter(Collider other){
		if(SceneManager.gameState == "Scene" && CharacterManager.isAlive && isActive && other.tag == "Character"){
			isActive = false;
			anim.SetTrigger ("Disappear");
			theKey.Unlock ();
		}
	}
}
