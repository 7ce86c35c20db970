/*
 * While the object's Animation plays and the "Asset_Captain_Parrot" child is in its "Take 001"
 * clip, picks a random name from a fixed list. It plays that name both as a sound through
 * CAudioManager and as a cross-faded parrot clip, then queues a return to "Take 001". The previous
 * pick's sound is faded out first.
 */
using System;
using UnityEngine;

public class playParrotAnimationScript : MonoBehaviour 
{
	private Animation currentAnimation;
	private GameObject parrot;
	private string[] parrotAnimations;
	private string randomParrotAnimation = String.Empty;
	
	private void Start() 
	{
		currentAnimation = GetComponent<Animation>();
		parrot = transform.Find("Asset_Captain_Parrot").gameObject;
		parrotAnimations = new string[]{"sfx_ship_parrot_kraechz", "sfx_ship_parrot_kraechz2", "sfx_ship_parrot2sec_1", 
			"sfx_ship_parrot2sec_2", "sfx_ship_parrot2sec_3", "sfx_ship_parrot2sec_4"};
	}
	
	private void Update() 
	{
		// A new pick happens on the first pass, while the name is still empty, or once the last
		// chosen clip has stopped playing.
		if(currentAnimation.isPlaying == true && parrot.transform.animation.IsPlaying("Take 001")
			&& (randomParrotAnimation == String.Empty || !parrot.transform.animation.IsPlaying(randomParrotAnimation)))
		{
			if(randomParrotAnimation != String.Empty)
			{
				CAudioManager.Instance.FadeOutAndDestroyGameObject(randomParrotAnimation, 0.5f);
			}
			// The integer overload of Random.Range excludes its upper bound, so the index runs
			// from 0 to 5.
			randomParrotAnimation = parrotAnimations[UnityEngine.Random.Range(0, parrotAnimations.Length)];
			CAudioManager.Instance.Play(randomParrotAnimation, PlayType.PlayContinue);
			parrot.transform.animation.CrossFade(randomParrotAnimation, 0.5f, PlayMode.StopAll);
			// CompleteOthers starts "Take 001" only after the chosen clip finishes.
			parrot.transform.animation.CrossFadeQueued("Take 001", 0.5f, QueueMode.CompleteOthers);
		}
	}
}
