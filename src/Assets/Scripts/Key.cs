/*
 * Runs a wall obstacle that is opened with keys. SetUp places the wall at the first road position,
 * stretches it across the lanes, and puts one or two keys on random lanes. Unlock counts down the
 * keys still needed; at zero it disables the wall collider and plays Disappear. SetUp must run
 * first, because it sets that count.
 */
using UnityEngine;

public class Key : MonoBehaviour {
	public UnlockKey key00, key01;
	public Transform wallTransform;
	public Animator anim;
	public Collider wallCollider;
	public Animator[] keyIdleAnims;
	private int keyCount, keyLane00, keyLane01;

	public void Unlock(){
		keyCount --;

		if(keyCount == 0){
			wallCollider.gameObject.SetActive (false);

			anim.SetTrigger ("Disappear");
		}
	}

	public void SetUp(int count){
		transform.eulerAngles = Vector3.left * 90 + Vector3.forward * 180;
		transform.position = Vector3.forward * RoadManager.currentPoses [0].z;
		wallCollider.gameObject.SetActive (true);

		keyIdleAnims [0].Play (0, 0, Random.value);
		keyCount = count;
		anim.SetTrigger ("Appear");

		// Picks the first key's lane, for example 537 % 3 = 0 with three lanes.
		keyLane00 = Random.Range (0, 1000) % RoadManager.laneCount;

		key00.gameObject.SetActive (true);
		key00.isActive = true;
		key00.Appear ();
		// Moves the key's parent by the x gap between the chosen lane and the key's current
		// position, so the key itself lands on that lane.
		key00.transform.parent.position += Vector3.right * (RoadManager.currentPoses [keyLane00].x - key00.transform.position.x);

		wallTransform.localScale += Vector3.right * (5.468f * ((RoadManager.laneCount - 1) * Managers.roadManager.laneDistances [RoadManager.laneCount - 2] + Managers.roadManager.laneWidth) - wallTransform.localScale.x);

		// With a count of 1 the second key is hidden, so a single Unlock opens the wall.
		if(keyCount == 1){
			key01.gameObject.SetActive (false);
		}
		else{
			key01.gameObject.SetActive (true);
			key01.isActive = true;

			keyIdleAnims [1].Play (0, 0, Random.value);

			// With four lanes, the second key goes on the other half of the road: lanes 0 or 1
			// pair with 2 or 3, and the reverse.
			if(RoadManager.laneCount == 4){
				switch(keyLane00){
				case 0:
				case 1:
					if(Random.value < .5f){
						keyLane01 = 2;
					}
					else{
						keyLane01 = 3;
					}
					break;
				case 2:
				case 3:
					if(Random.value < .5f){
						keyLane01 = 0;
					}
					else{
						keyLane01 = 1;
					}
					break;
				}
			}
			else{
				// Other lane counts redraw until the two lanes differ, which needs at least two
				// lanes for the loop to end.
				keyLane01 = keyLane00;

				while(keyLane01 == keyLane00){
					keyLane01 = Random.Range (0, 1000) % RoadManager.laneCount;
				}
			}

			key01.Appear ();
			key01.transform.parent.position += Vector3.right * (RoadManager.currentPoses [keyLane01].x - key01.transform.position.x);
		}
	}
}
