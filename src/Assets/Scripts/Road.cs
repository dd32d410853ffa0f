/*
 * Holds public head Transform and MeshFilter references for other scripts.
 */
using UnityEngine;

public class Road : MonoBehaviour {
	public Transform theHeadTransform;
	public MeshFilter meshFilter;
}
