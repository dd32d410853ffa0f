/*
 * Holds the shop's page rectangles and item count per page; it has no behaviour.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {
	public RectTransform[] charPageRectTransforms, roadPageRectTransforms, trailPageRectTransforms;
	public int itemPerPage;
}
