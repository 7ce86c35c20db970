/*
 * Counts down a lifetime each frame and destroys its game object once that time has run out and
 * none of its listed sprite animations or Animation components is still playing.
 */
using UnityEngine;

public class CAutoDestruct : MonoBehaviour {
	public float LifeTime = 0;
	public tk2dAnimatedSprite[] spriteAnimations;
	public Animation[] Animations;

	// Use this for initialization
	void Awake()
	{
		// Zero counts as unset and is replaced by the particle lifetime; a nonzero value assigned
		// before Awake runs is kept.
		if (LifeTime == 0)
		{
			LifeTime = CUnityUtils.ParticleGetTotalLifeTime(gameObject);
		}
		if (spriteAnimations == null)
		{
			spriteAnimations = GetComponentsInChildren<tk2dAnimatedSprite>();
		}
		if (Animations == null)
		{
			Animations = GetComponentsInChildren<Animation>();
		}
	}

	// Update is called once per frame
	void Update () {
		// The countdown stops once LifeTime is negative, so after expiry the object only waits for
		// animations; e.g. 0.5 with 0.3-second frames reaches -0.1 on the second frame.
		if (LifeTime >= 0) LifeTime -= Time.deltaTime;
		if (LifeTime < 0 && !IsPlaying()) GameObject.Destroy(this.gameObject);
	}

	private bool IsPlaying()
	{
		bool result = false;
		if (spriteAnimations != null)
		{
			foreach (tk2dAnimatedSprite spriteAnim in spriteAnimations)
			{
				if (spriteAnim.Playing)
					result = true;
			}
		}

		if (Animations != null)
		{
			foreach (Animation anim in Animations)
			{
				if (anim.isPlaying)
					result = true;
			}
		}
		
		return result;
	}
}
