using System;
using System.IO;
using UnityEngine;
using Xunit;

// the framework's scene scripts (parrot, sprite, particles), on objects built as a scene holds them,
// and the editor's wrapper generator
public class ScriptTests
{
	static readonly string[] s_Squawks = { "sfx_ship_parrot_kraechz", "sfx_ship_parrot_kraechz2", "sfx_ship_parrot2sec_1",
		"sfx_ship_parrot2sec_2", "sfx_ship_parrot2sec_3", "sfx_ship_parrot2sec_4" };

	// an object with an animation playing the clip of that length
	static GameObject Animated(float aClipLength, WrapMode aWrap)
	{
		GameObject root = new GameObject("Root");
		Animation animation = root.AddComponent<Animation>();
		animation.AddClip(new AnimationClip { length = aClipLength, wrapMode = aWrap }, "Anim");
		animation.Play("Anim");
		return root;
	}

	// as Animated, with a child particle system that plays aBurst seconds and its particles' lifetime as long
	static GameObject Animated(float aClipLength, WrapMode aWrap, float aBurst, out ParticleSystem aParticles)
	{
		GameObject root = Animated(aClipLength, aWrap);
		GameObject child = new GameObject("Particles");
		child.transform.parent = root.transform;
		aParticles = child.AddComponent<ParticleSystem>();
		aParticles.loop = false;
		aParticles.duration = aBurst;
		aParticles.startLifetime = aBurst;
		return root;
	}

	[Fact]
	public void ChangeSpriteStepsTheSpriteWithEachBurstAndWraps() { TestGame.Run(ChangeSpriteBody); }

	static void ChangeSpriteBody()
	{
		ParticleSystem particles;
		GameObject root = Animated(1f, WrapMode.Loop, 0.5f, out particles);
		tk2dSpriteCollectionData collection = root.AddComponent<tk2dSpriteCollectionData>();
		collection.spriteNames = new[] { "a", "b", "c" };
		tk2dSprite sprite = root.AddComponent<tk2dSprite>();
		sprite.Collection = collection;
		sprite.spriteId = 1;
		root.AddComponent<changeSpriteScript>();

		// the burst ends after a second, then each restart steps the sprite
		EngineHost.Frames(45);
		Assert.Equal(2, sprite.spriteId);
		EngineHost.Frames(30);
		Assert.Equal(0, sprite.spriteId);
		root.animation.Stop();
		EngineHost.Frames(60);
		Assert.Equal(0, sprite.spriteId);
	}

	[Fact]
	public void ChildParticlesReplayWhileTheAnimationPlays() { TestGame.Run(ChildParticlesBody); }

	static void ChildParticlesBody()
	{
		ParticleSystem particles;
		GameObject root = Animated(1.8f, WrapMode.Once, 0.5f, out particles);
		root.AddComponent<playChildParticleSystemScript>();

		// pre-run half-way, the first burst ends at 0.5 s; the replays at 0.5 s and 1.5 s run on past the animation's end (1.8 s)
		EngineHost.Frames(65);
		Assert.True(particles.isPlaying);
		EngineHost.Frames(35);
		Assert.False(particles.isPlaying);
	}

	[Fact]
	public void TheParrotSquawksAtRandomAndReturnsToIdle() { TestGame.Run(ParrotBody); }

	static void ParrotBody()
	{
		CDralaviaMasterManager.Instance.AddManager<CAudioManager>("AudioManager");
		foreach (string squawk in s_Squawks)
			EngineHost.RegisterPrefab("Sounds/" + squawk, delegate
			{
				GameObject sound = new GameObject();
				sound.AddComponent<AudioSource>().clip = new AudioClip { samples = 79380 };
				return sound;
			});
		GameObject ship = Animated(1f, WrapMode.Loop);
		GameObject parrot = new GameObject("Asset_Captain_Parrot");
		parrot.transform.parent = ship.transform;
		Animation clips = parrot.AddComponent<Animation>();
		clips.AddClip(new AnimationClip { length = 1f, wrapMode = WrapMode.Loop }, "Take 001");
		foreach (string squawk in s_Squawks)
			clips.AddClip(new AnimationClip { length = 1f }, squawk);
		clips.Play("Take 001");
		ship.AddComponent<playParrotAnimationScript>();

		EngineHost.Frames(1);
		string first = Array.Find(s_Squawks, clips.IsPlaying);
		Assert.NotNull(first);
		Assert.False(clips.IsPlaying("Take 001"));
		Assert.True(CAudioManager.Instance.IsPlaying(first));

		// the squawk ends, the queued idle clip starts the next one
		EngineHost.Frames(40);
		Assert.NotNull(Array.Find(s_Squawks, clips.IsPlaying));

		// a squawk (1.8 s) chosen again after its 1 s clip: its fade-out is cancelled and it is heard to its end
		string last = null, repeated = null;
		float lastTime = 0f;
		for (int i = 0; i < 30000 && repeated == null; i++)
		{
			EngineHost.Frames(1);
			string now = Array.Find(s_Squawks, clips.IsPlaying);
			if (now == null)
				continue;
			if (now == last && clips[now].time < lastTime)
				repeated = now;
			last = now;
			lastTime = clips[now].time;
		}
		Assert.NotNull(repeated);
		EngineHost.Frames(18);
		Assert.True(CAudioManager.Instance.IsPlaying(repeated));
		Assert.Equal(1f, GameObject.Find(repeated).GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void TheWrapperGeneratorWritesAWrapperAndLeavesAnIdenticalOneAlone() { TestGame.Run(WrapperBody); }

	static void WrapperBody()
	{
		string assets = TestGame.NewFolder();
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", assets);
		try
		{
			Type type = typeof(MelveLio.CSuMOkDialog);
			dralaviaCreateWrapperAttribute attribute = (dralaviaCreateWrapperAttribute)Attribute.GetCustomAttribute(type, typeof(dralaviaCreateWrapperAttribute));
			string path = Path.Combine(assets, "Wrappers", "MelveLio", "WrapperCSuMOkDialog.cs");
			Assert.True(attribute.CreateScript(type));
			Assert.Contains("public class WrapperCSuMOkDialog : MelveLio.CSuMOkDialog", File.ReadAllText(path));

			DateTime written = new DateTime(2020, 1, 1);
			File.SetLastWriteTime(path, written);
			Assert.False(attribute.CreateScript(type));
			Assert.Equal(written, File.GetLastWriteTime(path));

			File.WriteAllText(path, "old");
			Assert.True(attribute.CreateScript(type));
			Assert.Contains("WrapperCSuMOkDialog", File.ReadAllText(path));
		}
		finally
		{
			Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
		}
	}
}
