/*
 * Kills the character when a Character-tagged collider enters or stays in this trigger during the
 * Scene state; the stay check catches overlaps that began earlier.
 */
using UnityEngine;
public class DeadZone : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (SceneManager.gameState == "Scene" && CharacterManager.isAlive && other.tag == "Character")
        {
            Managers.characterManager.Die();
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (SceneManager.gameState == "Scene" && CharacterManager.isAlive && other.tag == "Character")
        {
            Managers.characterManager.Die();
        }
    }
}
