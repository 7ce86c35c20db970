/*
 * Keeps a child particle system replaying while the object's Animation plays, after pre-advancing
 * it in Start.
 */
using UnityEngine;

public class playChildParticleSystemScript : MonoBehaviour 
{
	private Animation currentAnimation;
	private ParticleSystem childParticle;
	
	private void Start() 
	{
		currentAnimation = GetComponent<Animation>();
		childParticle = GetComponentInChildren<ParticleSystem>();
		// Advances the particles by one full duration, not including the system's own children,
		// before any Play call.
		childParticle.Simulate(childParticle.duration, false);
	}
	
	private void Update() 
	{
		if(currentAnimation.isPlaying == true && childParticle.isPlaying == false)
		{
			childParticle.Play();
		}
	}
}
