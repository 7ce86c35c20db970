/*
 * While the object's Animation is playing, restarts the child particle system whenever it stops
 * and advances the tk2d sprite by one frame, wrapping to the first.
 */
using UnityEngine;

public class changeSpriteScript : MonoBehaviour 
{
	private Animation currentAnimation;
	private tk2dSprite currentSprite;
	private ParticleSystem childParticle;
	
	private void Start() 
	{
		currentAnimation = GetComponent<Animation>();
		childParticle = GetComponentInChildren<ParticleSystem>();
		currentSprite = GetComponent<tk2dSprite>();
	}
	
	private void Update() 
	{
		if(currentAnimation.isPlaying == true && childParticle.isPlaying == false)
		{
			childParticle.Play();
			// The sprite steps only when the particles restart, so with four sprites, id 3 wraps
			// to 0, and id 1 becomes 2.
			if(currentSprite.spriteId == currentSprite.Collection.Count - 1)
			{
				currentSprite.spriteId = 0;
			}
			else
			{
				currentSprite.spriteId += 1;
			}
		}
	}
}
