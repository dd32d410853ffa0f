/*
 * Shows a spike on the given lane and hides one on a new lane, recording both in RoadManager;
 * ChangeLane swaps which spike is shown.
 */
using UnityEngine;

public class LaneChanger : MonoBehaviour {
	public Animator spikeAnim00, spikeAnim01; 
	public Transform theHeadTransform;
	
	public void SetUp(int theLane){
		int newLane = theLane;
		
		// With four lanes, sums of 1 or 5 (lanes 0 and 1, or 2 and 3) are rejected, which forces
		// the other half.
		while(newLane == theLane || (RoadManager.laneCount == 4 && ((newLane + theLane) == 1 || (newLane + theLane) == 5))){
			newLane = Random.Range (0, 100) % RoadManager.laneCount;
		}
		
		spikeAnim01.transform.position = spikeAnim00.transform.position + Vector3.right * (newLane - theLane) * Managers.roadManager.laneDistances[RoadManager.laneCount - 2];
		
		spikeAnim00.SetTrigger ("FastAppear");
		spikeAnim01.SetTrigger ("FastDisappear");
		
		RoadManager.laneChangerSpike00 = theLane;
		RoadManager.laneChangerSpike01 = newLane;
	}
	
	public void ChangeLane(){
		spikeAnim00.SetTrigger ("Disappear");
		spikeAnim01.SetTrigger ("Appear");
	}
}
