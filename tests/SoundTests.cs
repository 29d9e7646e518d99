// Sound on/off from the main menu, and playback through SoundManager, NPSound and NPSoundPlayer:
// registration, no stacking, random groups without repeats, recycling, and the level's gnome voices.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
	// The main menu's SoundScene, after the Landing panel's Play.
	static SoundScene MainMenuSound()
	{
		Host.Start();
		Assert.True(Player.WaitForPanel(Scenes.menuPanels, "Landing", 2));
		Player.Press(AppDelegate.instance.UI_Helper, "Play");
		Player.Frame();
		return Scenes.menuPanels.GetComponentInChildren<SoundScene>();
	}

	[Fact]
	public void ToggleSoundFlipsSavesAndShowsTheMatchingButton()
	{
		SoundScene sound = MainMenuSound();
		Assert.True(sound.soundOn.active);
		Assert.False(sound.soundOff.active);

		Player.Press(sound, "ToggleSound");
		Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(sound.soundOn.active);
		Assert.True(sound.soundOff.active);

		// Back to the menu (it opens on MainMenu now): a new SoundManager reads the saved choice.
		Application.LoadLevel("Menu");
		Player.Frame();
		Assert.True(Player.WaitForPanel(Scenes.menuPanels, "MainMenu", 1));
		Player.Frame();
		sound = Scenes.menuPanels.GetComponentInChildren<SoundScene>();
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(sound.soundOff.active);

		Player.Press(sound, "ToggleSound");
		Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(sound.soundOn.active);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ASoundTurnedOnJustBeforeQuittingIsOnAtTheNextStart()
	{
		PlayerPrefs.SetInt("SoundOn", 0);
		PlayerPrefs.Save();			// off since an earlier run
		Player.Press(MainMenuSound(), "ToggleSound");
		Player.Escape();
		Player.Answer("OK");
		Assert.Empty(Host.errors);

		Host.Reset();				// the next start reads the saved file
		Scenes.Register();
		PlayerPrefs.Reload();
		Fresh<StageManager>();
		Assert.True(MainMenuSound().soundOn.active);
	}

	[Fact]
	public void PlayDoesNotStackRandomGroupsDoNotRepeatAndRecyclingParksSources()
	{
		GameObject horn = new GameObject("Horn");
		NPSound honk = Scenes.Sound(horn, "honk", null);
		for (int i = 1; i <= 3; i++) Scenes.Sound(horn, "tune " + i, "Tunes");
		Player.Frame();
		NPSoundPlayer player = horn.GetComponent<NPSoundPlayer>();
		Assert.Same(honk, player.GetSound("honk"));

		SoundManager sounds = SoundManager.instance;
		AudioSource first = sounds.Play("honk", horn);
		Assert.True(first.isPlaying);
		Assert.Same(horn.transform, first.transform.parent);
		Assert.Null(sounds.Play("honk", horn));		// still playing: not stacked
		Player.Wait(1.1f);				// the placeholder clip lasts 1 s
		Assert.Same(first, sounds.Play("honk", horn));

		// Every tune of the group once before any repeats.
		HashSet<string> played = new HashSet<string>();
		for (int i = 0; i < 3; i++)
		{
			string name;
			Assert.NotNull(sounds.PlayRandom("Tunes", null, out name, horn, horn));
			played.Add(name);
		}
		Assert.Equal(3, played.Count);

		sounds.RecycleSounds(horn);
		Assert.Empty(player.audioSourceDictionary);
		Assert.Same(sounds.transform, first.transform.parent);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ALevelPlaysItsAmbienceAndTheGnomesSpeak()
	{
		StartLevel(0, 1);
		GameObject gnome = Scenes.gnomes[0], trigger = Scenes.Find(gnome, "Audio Trigger");

		// A bomb falling into a gnome's trigger makes it call out.
		GameObject bomb = Scenes.Obj("Bomb", null, Scenes.gnomeX - 200, -300);
		bomb.tag = "Bomb";
		bomb.AddComponent<Rigidbody>();
		bomb.AddComponent<SphereCollider>().radius = 20;
		Player.Wait(0.3f);
		AudioSource call = trigger.GetComponent<NPSoundPlayer>().audioSourceDictionary["gnome incoming"];
		Assert.True(call.isPlaying);

		// Mumbles and phrases come on their timers.
		Player.Wait(3);
		List<string> heard = Scenes.gnomes.SelectMany(g => g.GetComponent<NPSoundPlayer>().audioSourceDictionary.Keys).ToList();
		Assert.Contains(heard, n => n.StartsWith("gnome mumble"));
		Assert.Contains(heard, n => n.StartsWith("gnome phrase"));
		Assert.True(GameManager.Instance.GetComponent<NPSoundPlayer>().audioSourceDictionary["garden ambience"].isPlaying);
		Assert.Empty(Host.errors);
	}

	// AmbientPlayer: no clip plays more than twice running, and a single clip keeps playing. With no
	// extra gap, the wait after a clip is 80% of its length, so the gaps tell the clips apart.
	[Fact]
	public void AmbientClipsPlayNoMoreThanTwiceRunningAndASingleClipRepeats()
	{
		AmbientPlayer mix = Scenes.Obj("Ambience").AddComponent<AmbientPlayer>(), single = Scenes.Obj("Wind").AddComponent<AmbientPlayer>();
		mix.maxTimeBetweenSounds = single.maxTimeBetweenSounds = 0;
		mix.sounds = new[] { new AudioClip(), new AudioClip { length = 2 } };
		single.sounds = new[] { new AudioClip() };
		Player.Frame();
		List<AudioSource> sources = mix.GetComponentsInChildren<AudioSource>().Concat(single.GetComponentsInChildren<AudioSource>()).ToList();
		bool[] was = new bool[4];
		List<float>[] starts = { new List<float>(), new List<float>() };
		for (float t = 0; t < 30; t += Player.dt)
		{
			for (int i = 0; i < 4; i++)
			{
				if (sources[i].isPlaying && !was[i]) starts[i / 2].Add(Time.realtimeSinceStartup);
				was[i] = sources[i].isPlaying;
			}
			Player.Frame();
		}
		string clips = string.Concat(starts[0].Zip(starts[0].Skip(1), (a, b) => b - a < 1.2f ? "1" : "2"));
		Assert.True(clips.Length > 15);
		Assert.DoesNotContain("111", clips);
		Assert.DoesNotContain("222", clips);
		Assert.True(starts[1].Count > 30);
		Assert.Empty(Host.errors);
	}
}
