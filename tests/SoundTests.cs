/*
 * Tests the sound manager through the AudioSource components on its object. The first test covers
 * repeat blocking, sharing of the ten one-shot channels, and how a looping channel responds to
 * pitch, mute and pause. The second traces which busy channel a new sound takes. The third checks
 * that a loop stays silent while either pause or mute is on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests
{
	/// <summary>
	/// Returns the sources in component order, so index 10 is the first source past the ten
	/// channels; the test expects the loop to add it.
	/// </summary>
	static AudioSource[] Sources() { return SoundManager.Instance.GetComponents<AudioSource>(); }
	static int Playing() { return Sources().Count(s => s.isPlaying); }

	[Fact]
	public void SoundsShareTenChannelsDropQuickRepeatsAndLoopsFollowPauseAndMute()
	{
		World.Title();
		SoundManager sound = SoundManager.Instance;
		sound.Play("Audio/UI/ButtonClick");
		// The repeat is expected to be dropped. Six frames at time scale 0 are enough for the
		// block to lapse, so the third click plays.
		sound.Play("Audio/UI/ButtonClick");
		Assert.Equal(1, Playing());
		Time.timeScale = 0;
		Engine.Step(6);
		Time.timeScale = 1;
		sound.Play("Audio/UI/ButtonClick");
		Assert.Equal(2, Playing());
		// After twelve new clips take the ten channels, stopping all twelve still leaves one click
		// playing.
		for (int i = 0; i < 12; i++) sound.Play("Audio/S" + i);
		Assert.Equal(10, Playing());
		for (int i = 0; i < 12; i++) sound.Stop("Audio/S" + i);
		Assert.Equal(1, Playing());
		sound.Play("Audio/UI/sfxGo");
		sound.Play("Audio/UI/sfxZoom");
		Assert.Equal(3, Playing());

		// Starting the same loop twice adds only one source.
		sound.StartLoop("Audio/Vehicle/sfxSpeedSound");
		sound.StartLoop("Audio/Vehicle/sfxSpeedSound");
		Assert.Equal(11, Sources().Length);
		AudioSource loop = Sources()[10];
		Assert.True(loop.isPlaying && loop.loop);
		sound.SetLoopPitch("Audio/Vehicle/sfxSpeedSound", 1.5f);
		Assert.Equal(1.5f, loop.pitch);
		sound.MuteLooping(true);
		Assert.Equal(0f, loop.volume);
		sound.MuteLooping(false);
		Assert.Equal(1f, loop.volume);

		sound.Pause(true);
		// While paused, a one-shot does not start and the loop is silenced.
		sound.Play("Audio/UI/sfxGo");
		Assert.Equal(1, Playing());
		Assert.Equal(0f, loop.volume);
		sound.Pause(false);
		Assert.Equal(1f, loop.volume);
		sound.StopLoop("Audio/Vehicle/sfxSpeedSound");
		Assert.False(loop.isPlaying);

		// Music mute acts on the main camera's source, not on the manager's channels.
		Globals.MuteMusic(true);
		Assert.Equal(0f, Camera.main.GetComponent<AudioSource>().volume);
		Globals.MuteMusic(false);
		Assert.Equal(1f, Camera.main.GetComponent<AudioSource>().volume);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BusyChannelsGoIdleFirstThenOldestAtTheSameOrLowerPriority()
	{
		World.Title();
		SoundManager sound = SoundManager.Instance;
		for (int i = 0; i < 10; i++)
		{
			// S0 gets priority 20 and the others 50, with one frame between plays so that their
			// ages differ.
			sound.Play("Audio/S" + i, 1, i == 0 ? 20 : 50);
			Engine.Step();
		}
		Sources()[3].Stop();
		// Stopping channel 3 leaves it idle, so A takes it. B (30) passes S0 (20) and replaces the
		// oldest channel at 30 or above, S1. C (10) then replaces S0. D (50) skips C and B and
		// takes S2. E (60) finds no channel at 60 or above and is dropped.
		sound.Play("Audio/A");
		sound.Play("Audio/B", 1, 30);
		sound.Play("Audio/C", 1, 10);
		sound.Play("Audio/D", 1.5f, 50);
		sound.Play("Audio/E", 1, 60);
		Assert.Equal("C B D A S4 S5 S6 S7 S8 S9", string.Join(" ", Sources().Select(s => s.clip.name)));
		Assert.Equal(1.5f, Sources()[2].pitch);
		Assert.Equal(10, Playing());
	}

	[Fact]
	public void LoopsStayQuietUntilBothPauseAndMuteAreLifted()
	{
		World.Title();
		SoundManager sound = SoundManager.Instance;
		// A loop started while paused plays at volume 0, and it returns to 1 only once pause and
		// mute are both off.
		sound.Pause(true);
		sound.StartLoop("Audio/Vehicle/sfxPowerNoise");
		AudioSource loop = Sources()[10];
		Assert.True(loop.isPlaying);
		Assert.Equal(0f, loop.volume);
		sound.MuteLooping(true);
		sound.Pause(false);
		Assert.Equal(0f, loop.volume);
		sound.Pause(true);
		sound.MuteLooping(false);
		Assert.Equal(0f, loop.volume);
		sound.Pause(false);
		Assert.Equal(1f, loop.volume);
	}
}
