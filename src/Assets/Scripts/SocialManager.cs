using UnityEngine;

public class SocialManager : MonoBehaviour {
}
