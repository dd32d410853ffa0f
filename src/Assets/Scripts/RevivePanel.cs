/*
 * Pause freezes scaled game time by setting the time scale to zero.
 */
using UnityEngine;

public class RevivePanel : MonoBehaviour {
	public void Pause(){
		Time.timeScale = 0;
	}
}
