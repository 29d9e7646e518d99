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
}
