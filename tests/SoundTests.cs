/*
 * Drives the sound manager, its sound slots and the in-game sound controllers through the harness,
 * and checks their state after a counted number of frames. Each test starts the app, then either
 * takes the shared manager or finds sources in the scene. It calls the public play, fade, pause
 * and stop methods and asserts volumes, pitches, clips and recorded one-shots. Manager handles are
 * matched to scene sources by the instance id of their game object, so a null lookup shows that a
 * slot's object is gone.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
	// The Play scene with the System scene merged, the sound manager started.
	static SoundManager EnterPlay()
	{
		Harness.StartToMenu();
		return App.Sound;
	}

	// The sound source behind a handle (the instance id of its object).
	static AudioSource Source(int handle)
	{
		// A linear scan over every AudioSource in the scene. It returns null when no object has
		// that id, and the tests use this to show that a slot was freed.
		foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
		{
			if (source.gameObject.GetInstanceID() == handle) return source;
		}
		return null;
	}

	[Fact]
	public void ManagerPlaysCrossFadesStopsAndRetriesBGM()
	{
		SoundManager sound = EnterPlay();
		int handle = sound.PlayBGM("Game");
		Assert.NotEqual(SoundManager.ERROR_HANDLE, handle);
		AudioSource source = Source(handle);
		Assert.True(source.isPlaying && source.loop);
		// A new BGM starts silent and fades in. The volume reads 0.4 after 30 frames and 0.8 after
		// 61, so the default target is 0.8.
		Assert.Equal(0f, sound.GetVolume(handle));
		Harness.Frames(30);
		Assert.Equal(0.4f, sound.GetVolume(handle), 2);
		Harness.Frames(31);
		Assert.Equal(0.8f, sound.GetVolume(handle), 3);
		// Playing a key that is already playing is refused with ERROR_HANDLE.
		Assert.Equal(SoundManager.ERROR_HANDLE, sound.PlayBGM("Game"));

		// Cross-fade: out over the fade time, then the other clip fades in on the same slot
		Resources.Register("Sound/BGM/other", AudioClip.Create("other", 3f));
		Assert.True(sound.LoadBGM("Other", "other", 0.5f));
		Assert.True(sound.FadeBGM("Other", 1f));
		// The fade-out halves 0.8 to 0.4 at its midpoint. The clip is swapped by frame 61, and
		// then the volume rises to the 0.5 given to LoadBGM. The handle stays valid because the
		// same source is reused.
		Harness.Frames(30);
		Assert.Equal(0.4f, sound.GetVolume(handle), 2);
		Harness.Frames(31);
		Assert.Equal("other", source.clip.name);
		Harness.Frames(61);
		Assert.Equal(0.5f, sound.GetVolume(handle), 3);

		// Paused and resumed by name
		Assert.True(sound.PauseBGM("Other", true));
		Assert.False(source.isPlaying);
		Assert.True(sound.PauseBGM("Other", false));
		Assert.True(source.isPlaying);

		// An empty key stops the last BGM with a fade, then frees its slot
		Assert.True(sound.StopBGM(""));
		Harness.Frames(30);
		// Halfway through the stop fade, the 0.5 volume has dropped to 0.25.
		Assert.Equal(0.25f, sound.GetVolume(handle), 2);
		Harness.Frames(31);
		Assert.False(sound.CheckPlay("Other"));
		Assert.True(source == null);

		// A retry waits for the fading BGM to stop, then plays it again
		handle = sound.PlayBGM("Game", 0f);
		sound.StopBGM("", 1f);
		sound.RetryPlayBGM("Game");
		Harness.Frames(30);
		Assert.Equal(0.4f, sound.GetVolume(handle), 2);
		Harness.Frames(31);
		Assert.True(sound.CheckPlay("Game"));
		// The old handle no longer finds a source, so the replayed Game BGM runs on a different
		// object.
		Assert.True(Source(handle) == null);

		// PauseAll stops the last BGM at once and plays it again
		sound.PauseAll(true);
		Assert.False(sound.CheckPlay("Game"));
		sound.PauseAll(false);
		Assert.True(sound.CheckPlay("Game"));
		sound.StopAll();
		Assert.False(sound.CheckPlay("Game"));

		// PauseAll keeps a BGM on its own channel; a number no key has fades nothing
		sound.PlayBGM("Game", 0f, SoundManager.SOUND_KIND.BGM_01);
		sound.PauseAll(true);
		Assert.False(sound.CheckPlay("Game"));
		sound.PauseAll(false);
		// After the resume, the BGM_01 slot still holds Game.
		Assert.Contains(sound.m_Object, o => o.IsSounKind(SoundManager.SOUND_KIND.BGM_01) && o.IsSoundName("Game"));
		Assert.False(sound.FadeBGM(12345));

		// A slot that played a one-shot keeps the looping clip it switches to
		SoundObject slot = System.Array.Find(sound.m_Object, o => o.IsReady());
		slot.Init(sound.GetSESource());
		slot.Play(SoundManager.SOUND_KIND.SE, "OK", AudioClip.Create("ok", 0.5f), 0f, 1f, false);
		slot.Fade2BGM("Loop", AudioClip.Create("loop", 2f), 0.5f, 1f, SoundManager.SOUND_KIND.SE);
		Harness.Frames(120);
		Assert.True(sound.CheckPlay("Loop"));
	}

	[Fact]
	public void ManagerPlaysSoundEffects()
	{
		SoundManager sound = EnterPlay();
		int handle = sound.PlaySE("OK");
		Assert.NotEqual(0, handle);
		AudioSource source = Source(handle);
		// PlaySE fires the clip as a one-shot, which the source records in OneShots.
		Assert.Equal("ok", Assert.Single(source.OneShots).name);
		Assert.True(sound.SetVolume(handle, 0.5f));
		Assert.Equal(0.5f, sound.GetVolume(handle));
		Assert.True(sound.PauseSE(handle, true));
		// While paused the effect still counts as playing, even after 40 frames. After the resume,
		// 31 frames let it end and free its slot.
		Harness.Frames(40);
		Assert.True(sound.CheckPlay("OK"));
		Assert.True(sound.PauseSE(handle, false));
		Harness.Frames(31);
		Assert.False(sound.CheckPlay("OK"));
		Assert.True(source == null);

		// Paused and resumed after the source has finished it (pitch 3): not replayed, still freed
		handle = sound.PlaySE("OK");
		source = Source(handle);
		// At pitch 3 the source finishes before the pause. The resume must not replay it, yet the
		// slot is still freed 16 frames later.
		sound.SetPitch(handle, 3f);
		Harness.Frames(15);
		Assert.True(sound.PauseSE(handle, true) && sound.PauseSE(handle, false));
		Assert.False(source.isPlaying);
		Harness.Frames(16);
		Assert.True(source == null);

		// Stopped by handle, by name, by kind, and released
		Assert.True(sound.StopSE(sound.PlaySE("OK")));
		Assert.False(sound.CheckPlay("OK"));
		sound.PlaySE("OK");
		sound.StopSE("OK");
		Assert.False(sound.CheckPlay("OK"));
		sound.PlaySE("OK", -1f, 0f, true);
		sound.Stop(SoundManager.SOUND_KIND.SE, 0f);
		Assert.False(sound.CheckPlay("OK"));
		// Releasing the key makes PlaySE return 0 until LoadSE registers the key again.
		Assert.True(sound.ReleaseSE("OK"));
		Assert.Equal(0, sound.PlaySE("OK"));
		Assert.True(sound.LoadSE("OK", "ok"));
		Assert.NotEqual(0, sound.PlaySE("OK"));
	}

	[Fact]
	public void SoundEffectRepeatWithinHalfASecondIsRefused()
	{
		SoundManager sound = EnterPlay();
		Resources.Register("Sound/SE/long", AudioClip.Create("long", 2f));
		Assert.True(sound.LoadSE("Long", "long"));
		int first = sound.PlaySE("Long");
		Assert.NotEqual(0, first);
		Harness.Frames(29);
		// A repeat of the same key 29 frames after the first is refused with 0. The call that
		// passes true as its last argument still gets a handle that StopSE accepts.
		Assert.Equal(0, sound.PlaySE("Long"));
		Assert.True(sound.StopSE(sound.PlaySE("Long", -1f, 0f, true)));
		Harness.Frames(2);
		// After 31 frames in total, a new play is accepted and gets a different handle.
		int second = sound.PlaySE("Long");
		Assert.NotEqual(0, second);
		Assert.NotEqual(first, second);
	}

	[Fact]
	public void PitchIsKeptWithinThree()
	{
		SoundManager sound = EnterPlay();
		int handle = sound.PlayBGM("Game");
		// SetPitch clamps to the range -3 to 3, so 5 becomes 3 and -5 becomes -3. An unknown
		// handle returns false.
		Assert.True(sound.SetPitch(handle, 5f));
		Assert.Equal(3f, Source(handle).pitch);
		sound.SetPitch("Game", -5f);
		Assert.Equal(-3f, Source(handle).pitch);
		Assert.False(sound.SetPitch(12345, 1f));
	}

	[Fact]
	public void DisabledFlagsAndPlatformResumeSilenceSound()
	{
		SoundManager sound = EnterPlay();
		SaveData.SystemSaveData.SEEnabled = false;
		// With SEEnabled off, PlaySE returns 0. Handle 0 then reads volume 0 and cannot be
		// stopped.
		Assert.Equal(0, sound.PlaySE("OK"));
		Assert.Equal(0f, sound.GetVolume(0));
		Assert.False(sound.StopSE(0));
		SaveData.SystemSaveData.BGEnabled = false;
		Assert.Equal(SoundManager.ERROR_HANDLE, sound.PlayBGM("Game"));
		Assert.False(sound.FadeBGM("Game"));
		// A retry while BGEnabled is off never starts the BGM.
		sound.RetryPlayBGM("Game");
		Harness.Frames(2);
		Assert.False(sound.CheckPlay("Game"));

		// Muted and paused while the platform holds the sound
		SaveData.SystemSaveData.BGEnabled = true;
		int handle = sound.PlayBGM("Game", 0f);
		// When Native.SoundResume is 1, the listener is paused and muted on the next frame.
		// Setting it back to 0 restores pause off and volume 1, and the BGM source is still
		// playing.
		Native.SoundResume = 1;
		Harness.Frames(1);
		Assert.True(AudioListener.pause);
		Assert.Equal(0f, AudioListener.volume);
		Native.SoundResume = 0;
		Harness.Frames(1);
		Assert.False(AudioListener.pause);
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(Source(handle).isPlaying);
	}

	[Fact]
	public void BGMObjectFadesToTheNewPitchAtLoopTwo()
	{
		Harness.StartApp();
		Harness.StartRun();
		Harness.Tap("/ApplicationManager/UI Root/HowTo/Button Close");
		AudioSource bgm = Harness.Find("BGM").GetComponent<AudioSource>();
		Assert.True(bgm.isPlaying);
		Assert.Equal("game", bgm.clip.name);

		// The run reaches the end of loop 1
		Harness.Frames(60);
		// Setting loopNum to 1 and placing the player at x 49.99 makes the run enter loop 2 within
		// 51 frames. At that point the BGM is half faded at pitch 1.
		MapGenerator.loopNum = 1;
		Harness.Find("/Game/Stage/Player1").transform.position = new Vector3(49.99f, 0f, 0f);
		Harness.Frames(51);
		Assert.Equal(2, MapGenerator.loopNum);
		Assert.Equal(0.5f, bgm.volume, 2);
		Assert.Equal(1f, bgm.pitch);
		Harness.Frames(51);
		// 51 frames later the BGM is silent and its pitch is 1.05. After another 100 frames it is
		// back to full volume.
		Assert.Equal(0f, bgm.volume);
		Assert.Equal(1.05f, bgm.pitch);
		Harness.Frames(100);
		Assert.Equal(1f, bgm.volume);
		Assert.True(bgm.isPlaying);
	}

	[Fact]
	public void SoundEffectControllersPlayOnceOnTheNextFrame()
	{
		Harness.StartApp();
		Harness.StartRun();
		AudioSource coin = Harness.Find("SoundEffectController").GetComponent<AudioSource>();
		AudioSource over = Harness.Find("GameOverSEController").GetComponent<AudioSource>();
		AudioSource newSE = Harness.Find("newSEController").GetComponent<AudioSource>();
		// Clears the one-shots recorded during startup, so only the calls below are counted.
		coin.OneShots.Clear();
		over.OneShots.Clear();
		newSE.OneShots.Clear();

		SoundEffectController.getCoin();
		GameOverSEController.popUp();
		Harness.Frames(1);
		// popUp sets pitch 3 by the next frame, and gameOver later returns it to 1.
		Assert.Equal(3f, over.pitch);
		GameOverSEController.gameOver();
		Harness.Find("newSEController").SendMessage("sound");
		Harness.Find("newSEController").SendMessage("sound2");
		Harness.Frames(3);
		Assert.Equal(1f, over.pitch);
		// Each call is heard once on a later frame, and each source lists its clips in call order.
		Assert.Equal(new[] { "coin" }, coin.OneShots.ConvertAll(c => c.name));
		Assert.Equal(new[] { "popup", "gameover" }, over.OneShots.ConvertAll(c => c.name));
		Assert.Equal(new[] { "star", "unlock" }, newSE.OneShots.ConvertAll(c => c.name));
	}
}
