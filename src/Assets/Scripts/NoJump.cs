/*
 * Holds only a public head Transform reference for other scripts to read.
 */
using UnityEngine;

public class NoJump : MonoBehaviour {
	public Transform theHeadTransform;
}
