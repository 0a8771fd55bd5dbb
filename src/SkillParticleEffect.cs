/*
 * Play activates the object and its children and starts the particles. Update deactivates them
 * once no particle in the hierarchy is alive.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class SkillParticleEffect : MonoBehaviour
{
    void Start()
    {			
    }
	
    public void Play()
    {
        gameObject.SetActiveRecursively(true);
        particleSystem.Play(true);
    }

    public void Update()
    {
        if (!particleSystem.IsAlive(true))
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActiveRecursively(false);
            }
        }
    }
}
