/*
 * Ends the level when the living character enters this trigger during play; the finished flag
 * blocks a second call.
 */
using UnityEngine;
public class Destination : MonoBehaviour
{
    public Animator anim;
    public ParticleSystem destinationParticle;

    void Awake()
    {
        // Restarts the animation on layer 0 at a random normalized time between 0 and 1.
        anim.Play(0, 0, Random.value);
    }

    void OnTriggerEnter(Collider other)
    {
        if (SceneManager.gameState == "Scene" && CharacterManager.isAlive && !LevelManager.finished && other.tag == "Character")
        {
            Managers.levelManager.FinishLevel();
        }
    }
}
