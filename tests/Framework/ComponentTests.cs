using System;
using UnityEngine;
using Xunit;

// the framework's scene scripts (002): the 2D cameras, effects that end themselves, sounds through the audio manager, timed messages
public class ComponentTests
{
	// a 1024x768 screen (aspect 4:3) over an arena from (-1000,-500) to (1000,500)
	static readonly Vector2 s_arenaMin = new Vector2(-1000, -500), s_arenaMax = new Vector2(1000, 500);

	[Fact]
	public void TheCameraFollowsItsTargetWithinTheArenaAndItsZoomLimits() { TestGame.Run(CameraBody); }

	static void CameraBody()
	{
		CCamera2D camera = CCamera2D.Instance;
		// Camera.main and camera.transform are used interchangeably below, which holds only
		// because both are this same object.
		Assert.Same(Camera.main.gameObject, camera.gameObject);
		camera.Activate(s_arenaMin, s_arenaMax);
		// A frame passes before each read, so the asserts see the camera after its update.
		EngineHost.Frames(1);
		Assert.Equal(125f, Camera.main.orthographicSize);

		camera.SetCameraPosition(new Vector2(200, 100));
		EngineHost.Frames(1);
		// Only x and y are set; the z of -500 comes from the camera itself.
		Assert.Equal(new Vector3(200, 100, -500), camera.transform.position);

		// half the view (125 high, 166.7 wide) stays inside the arena
		camera.SetCameraPosition(new Vector2(5000, -5000));
		EngineHost.Frames(1);
		// With size 125 the half width is 125 * 4/3 = 166.67, so x clamps to 1000 - 166.67 =
		// 833.33 and y to -500 + 125 = -375; three decimal places absorb float error.
		Assert.Equal(1000 - 125 * 4f / 3f, camera.transform.position.x, 3);
		Assert.Equal(-375f, camera.transform.position.y, 3);

		// at most the arena's height; the next move keeps the larger view inside
		Assert.Equal(500f, camera.SetCameraOrthoSize(1000, true));
		camera.SetCameraPosition(new Vector2(5000, -5000));
		EngineHost.Frames(1);
		Assert.Equal(500f, Camera.main.orthographicSize);
		Assert.Equal(1000 - 500 * 4f / 3f, camera.transform.position.x, 3);
		// At size 500 the view is 1000 high, the arena's full height, so y can only be 0; x clamps
		// to 1000 - 666.67 = 333.33.
		Assert.Equal(0f, camera.transform.position.y, 3);
		// A request of 10 returns 100, so the zoom has a lower limit of 100 as well.
		Assert.Equal(100f, camera.SetCameraOrthoSize(10));
		EngineHost.Frames(1);
		Assert.Equal(100f, Camera.main.orthographicSize);

		// the input manager's gestures: a finger dragged to the right moves the camera to the left, two fingers spreading apart zoom in
		CDralaviaMasterManager.Instance.AddManager<CInputManager>("InputManager");
		CInputManager.Instance.EnableScrolling = true;
		// Size 250 and a centred camera leave room to move either way, so the drag's direction
		// shows in the sign of x.
		camera.SetCameraOrthoSize(250);
		camera.SetCameraPosition(Vector2.zero);
		EngineHost.Frames(1);
		// Finger 0, held at mid-height (384), moves from x = 400 to 600 in steps of 50, one frame
		// each, before it is lifted.
		for (int x = 400; x <= 600; x += 50)
		{
			EngineHost.TouchDown(0, x, 384);
			EngineHost.Frames(1);
		}
		EngineHost.TouchUp(0, 600, 384);
		EngineHost.Frames(1);
		// Only the sign is checked, not how far the drag moves the camera.
		Assert.True(camera.transform.position.x < -1f);
		// Scrolling is switched off so that the two-finger gesture below is read only as a zoom.
		CInputManager.Instance.EnableScrolling = false;
		CInputManager.Instance.EnableZoom = true;
		// Fingers 0 and 1 start at 400 and 600 and spread to 350/650, then 300/700, one frame per
		// step.
		for (int x = 0; x <= 100; x += 50)
		{
			EngineHost.TouchDown(0, 400 - x, 384);
			EngineHost.TouchDown(1, 600 + x, 384);
			EngineHost.Frames(1);
		}
		Assert.True(Camera.main.orthographicSize < 250f);
	}

	[Fact]
	public void TheSmoothCameraEasesToItsTargetAndBackInsideTheBorderTolerance() { TestGame.Run(SmoothCameraBody); }

	static void SmoothCameraBody()
	{
		CCamera2DSmooth camera = CCamera2DSmooth.Instance;
		camera.Activate(s_arenaMin, s_arenaMax);

		camera.SetCameraPosition(new Vector2(200, 0));
		EngineHost.Frames(1);
		// After one frame the smooth camera is part of the way to 200: neither still at 0 nor
		// already there.
		Assert.InRange(camera.transform.position.x, 1f, 199f);
		EngineHost.Frames(60);
		Assert.Equal(200f, camera.transform.position.x, 1);

		camera.SetCameraOrthoSize(180);
		EngineHost.Frames(1);
		// The size eases too, lying strictly between its start and 180 after one frame.
		Assert.InRange(Camera.main.orthographicSize, 126f, 179f);
		EngineHost.Frames(60);
		Assert.Equal(180f, Camera.main.orthographicSize, 1);

		// the hard border is reached, then the camera is eased back to within its tolerance (10)
		camera.SetCameraPosition(new Vector2(5000, 0));
		// At size 180 the half width is 180 * 4/3 = 240, so the hard border for x is 1000 - 240 =
		// 760.
		float border = 1000 - 180 * 4f / 3f;
		EngineHost.Frames(30);
		// After 30 frames x lies between 750 and 759.5, pulled back off the border by no more than
		// the tolerance.
		Assert.InRange(camera.transform.position.x, border - 10f, border - 0.5f);

		// a zoom out to the arena's height (500) settles back to 490, inside the tolerance
		camera.SetCameraOrthoSize(1000);
		EngineHost.Frames(1);
		// The target is capped at 500. After a frame the size lies within 10 of it, and 90 more
		// frames settle it on 490.
		Assert.InRange(Camera.main.orthographicSize, 490f, 500f);
		EngineHost.Frames(90);
		Assert.Equal(490f, Camera.main.orthographicSize, 1);
	}

	// an inactive template below "Effects" whose particles last aDuration + aLifetime seconds
	static GameObject EffectTemplate(string aName, float aDuration, float aLifetime)
	{
		GameObject effect = new GameObject(aName);
		// The lookup needs the Effects object to exist already, so templates are built only after
		// EffectBody has created it.
		effect.transform.parent = GameObject.Find("Effects").transform;
		ParticleSystem particles = effect.AddComponent<ParticleSystem>();
		particles.duration = aDuration;
		particles.startLifetime = aLifetime;
		// Without looping, the system stops after its duration, and the last particles end
		// startLifetime later.
		particles.loop = false;
		return effect;
	}

	[Fact]
	public void AnEffectPlaysAsACopyThatEndsWithItsParticlesLifetime() { TestGame.Run(EffectBody); }

	static void EffectBody()
	{
		CEffectControl control = new GameObject("Effects").AddComponent<CEffectControl>();
		control.EffectObjects = new[] { EffectTemplate("Sparkle", 1f, 0.5f), EffectTemplate("Smoke", 2f, 1f) };
		EngineHost.Frames(1);
		// GameObject.Find skips inactive objects, so the inactive templates are not found.
		Assert.Null(GameObject.Find("Sparkle"));

		control.StartEffect(0);
		// Index 7 is past the two templates; nothing is asserted for it beyond the frames below
		// still running.
		control.StartEffect(7);
		// Sparkle lasts 1 + 0.5 = 1.5 s and Smoke 2 + 1 = 3 s; the checks after 40, 50 and 95
		// frames bracket both ends.
		EngineHost.Frames(40);
		// The path lookup shows that the copy is parented under Effects.
		Assert.NotNull(GameObject.Find("Effects/Sparkle(Clone)"));
		EngineHost.Frames(10);
		Assert.Null(GameObject.Find("Sparkle(Clone)"));
		Assert.NotNull(GameObject.Find("Smoke(Clone)"));
		EngineHost.Frames(45);
		Assert.Null(GameObject.Find("Smoke(Clone)"));

		// after its lifetime an object still waits for its animation
		GameObject burst = new GameObject("Burst");
		Animation animation = burst.AddComponent<Animation>();
		animation.AddClip(new AnimationClip { length = 2f }, "Pop");
		animation.Play("Pop");
		// The LifeTime of 0.5 ends long before the 2 s clip, so the object stays until the clip is
		// over.
		burst.AddComponent<CAutoDestruct>().LifeTime = 0.5f;
		EngineHost.Frames(30);
		Assert.NotNull(GameObject.Find("Burst"));
		EngineHost.Frames(40);
		Assert.Null(GameObject.Find("Burst"));
	}

	// the sound prefab "Sounds/<name>", a second long
	static void Sound(string aName)
	{
		EngineHost.RegisterPrefab(CAudioManager.SOUND_PREFAB_PATH + aName, delegate
		{
			GameObject sound = new GameObject(aName);
			sound.AddComponent<AudioSource>().clip = new AudioClip { samples = 44100 };
			return sound;
		});
	}

	/// <summary>
	/// The played copy is found as a child named after the sound under the AudioManager object.
	/// </summary>
	static float Volume(string aName) { return GameObject.Find("AudioManager/" + aName).GetComponent<AudioSource>().volume; }

	[Fact]
	public void SceneScriptsPlayStopAndCrossFadeSoundsThroughTheAudioManager() { TestGame.Run(AudioBody); }

	static void AudioBody()
	{
		CAudioManager audio = CDralaviaMasterManager.Instance.AddManager<CAudioManager>("AudioManager");
		foreach (string name in new[] { "sfx_click", "sfx_a", "sfx_b", "msc_a", "msc_b" })
			Sound(name);
		EngineHost.RegisterPrefab("Sounds/var_steps", delegate
		{
			GameObject variant = new GameObject("var_steps");
			variant.AddComponent<CRandomAudio>().SoundPrefabNames.AddRange(new[] { "sfx_a", "sfx_b" });
			return variant;
		});
		GameObject actor = new GameObject("Actor");
		CAudioControl control = actor.AddComponent<CAudioControl>();
		// This component receives the AudioManager_ messages sent to the actor below;
		// RequireReceiver turns a missing receiver into an error.
		actor.AddComponent<CDralaviaAnimationDefaultEvents>();

		control.PlayAudioLoop("sfx_click");
		EngineHost.Frames(45);
		Assert.True(audio.IsPlaying("sfx_click"));
		// Stopping takes effect at once, without a frame passing.
		control.StopAudio("sfx_click", PlayType.Loop);
		Assert.False(audio.IsPlaying("sfx_click"));
		// Played once, the one-second clip is still heard after 15 frames and is gone after 35.
		control.PlayAudioOnce("sfx_click");
		EngineHost.Frames(15);
		Assert.True(audio.IsPlaying("sfx_click"));
		EngineHost.Frames(20);
		Assert.False(audio.IsPlaying("sfx_click"));

		// an animation's events: one sound of the container, then stopped
		actor.SendMessage("AudioManager_PlayRandomAudioContainer", "var_steps", SendMessageOptions.RequireReceiver);
		// Exactly one of the two sounds plays, whichever one the container picked.
		Assert.True(audio.IsPlaying("sfx_a") ^ audio.IsPlaying("sfx_b"));
		actor.SendMessage("AudioManager_StopRandomAudioContainer", "var_steps", SendMessageOptions.RequireReceiver);
		Assert.False(audio.IsPlaying("sfx_a") || audio.IsPlaying("sfx_b"));

		// a cross-fade over half a second: the first fades in, then out (and stops) while the second comes in
		actor.SendMessage("AudioManager_SetFadeDuration", 0.5f, SendMessageOptions.RequireReceiver);
		actor.SendMessage("AudioManager_PlayLoopedAndPrepareSoundForCrossFade", "msc_a", SendMessageOptions.RequireReceiver);
		// A sound prepared for the cross-fade starts at volume 0.
		Assert.Equal(0f, Volume("msc_a"));
		EngineHost.Frames(8);
		Assert.InRange(Volume("msc_a"), 0.1f, 0.9f);
		EngineHost.Frames(10);
		Assert.Equal(1f, Volume("msc_a"));
		actor.SendMessage("AudioManager_PlayLoopedAndPrepareSoundForCrossFade", "msc_b", SendMessageOptions.RequireReceiver);
		EngineHost.Frames(8);
		Assert.InRange(Volume("msc_a"), 0.1f, 0.9f);
		Assert.InRange(Volume("msc_b"), 0.1f, 0.9f);
		EngineHost.Frames(10);
		// 18 frames after msc_b began, msc_a has faded out and stopped, while msc_b is at full
		// volume.
		Assert.False(audio.IsPlaying("msc_a"));
		Assert.True(audio.IsPlaying("msc_b"));
		Assert.Equal(1f, Volume("msc_b"));
	}

	[Fact]
	public void AMessageWithATimerEndsAfterItAndOneWithoutStays() { TestGame.Run(MessageBody); }

	static void MessageBody()
	{
		new GameObject("Timed").AddComponent<CTextMessage>().Timer = 1f;
		new GameObject("Untimed").AddComponent<CTextMessage>().Timer = 0f;
		// Timed, with 1 s, survives 25 frames and is gone by 35; Untimed, with 0, is never
		// removed.
		EngineHost.Frames(25);
		Assert.NotNull(GameObject.Find("Timed"));
		EngineHost.Frames(10);
		Assert.Null(GameObject.Find("Timed"));
		Assert.NotNull(GameObject.Find("Untimed"));
	}
}
