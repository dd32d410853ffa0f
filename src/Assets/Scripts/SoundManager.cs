/*
 * Plays each of five clips once through one shared AudioSource. audioSource and the clips must be
 * set before any call, as GameScene does.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public AudioSource audioSource;
	public AudioClip clickSound, jumpSound, dieSound, wrongClickSound, selectCharSound;

	public void PlayClickSound(){
		audioSource.PlayOneShot (clickSound);
	}

	public void PlayJumpSound(){
		audioSource.PlayOneShot (jumpSound);
	}

	public void PlayDieSound(){
		audioSource.PlayOneShot (dieSound);
	}

	public void PlayWrongClickSound(){
		audioSource.PlayOneShot (wrongClickSound);
	}

	public void PlaySelectCharSound(){
		audioSource.PlayOneShot (selectCharSound);
	}
}
