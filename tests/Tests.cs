/*
 * Checks the game's scripts in scenes built with Example, stepping frames by hand and asserting on
 * audio flags, animator triggers, HP, positions and bot counts. Statics carry over between tests
 * (the object list, PlayerPrefs, the pointer and the Application flags), so tests that build
 * objects first load a level to drop leftovers. A trigger message fires only on the frame two
 * boxes start to overlap, and a destroyed object equals null from then on.
 */
using GooglePlayGames;
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

// One class, as the stand-in's scene is shared: the tests run in turn, each unmuting what it mutes.
public class Tests
{
	[Fact]
	public void Sound()
	{
		Application.LoadLevel("Menu");
		AudioSource sound = Example.Player<AudioPlayer>().audio;
		Engine.Step();
		Assert.True(sound.isPlaying);
		PlayerPrefs.SetInt("AudioIsMuted", 1);
		Engine.Step();
		Assert.False(sound.isPlaying);
		PlayerPrefs.SetInt("AudioIsMuted", 0);
		Engine.Step();
		PlayerPrefs.SetInt("BGMIsMuted", 1);
		Engine.Step();
		PlayerPrefs.SetInt("BGMIsMuted", 0);
		Assert.False(sound.isPlaying);
	}

	[Fact]
	public void MenuMusic()
	{
		Application.LoadLevel("Menu");
		AudioSource music = Example.Player<BgMusicPlayer>().audio;
		Engine.Step();
		Assert.True(music.isPlaying);
		Application.LoadLevel("Options");
		AudioSource second = Example.Player<BgMusicPlayer>().audio;
		PlayerPrefs.SetInt("BGMIsMuted", 1);
		Engine.Step();
		Assert.True(second == null && !music.isPlaying);
		Example.Stage(0);
		Engine.Step();
		Assert.True(music == null);
		Application.LoadLevel("Menu");
		PlayerPrefs.SetInt("BGMIsMuted", 0);
		music = Example.Player<BgMusicPlayer>().audio;
		Engine.Step();
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void Walking()
	{
		Example.Stage(1);
		Beakbot bot = Example.Bot("walker", 0);
		Example.Tagged("trigger", "DirectionTrigger", 2);
		Example.Run(0.5f);
		Assert.Equal((false, -2), (bot.facingRight, bot.rigidbody2D.velocity.x));
	}

	[Fact]
	public void Dragging()
	{
		Example.Stage(1);
		Beakbot bot = Example.Bot("dragged", 0);
		bot.gameObject.SendMessage("OnMouseDown");
		Input.mousePosition = new(-1, 2);
		bot.gameObject.SendMessage("OnMouseDrag");
		Engine.Step();
		Assert.Equal((true, false, 2), (bot.dragged, bot.facingRight, bot.transform.position.y));
		bot.gameObject.SendMessage("OnMouseUp");
		Assert.False(bot.dragged);
	}

	[Fact]
	public void Fighting()
	{
		Example.Stage(1);
		Beakbot bot = Example.Bot("fighter", 0);
		// At 1.15 the wasp's box misses the bot's by 0.4, as touching needs centres within 0.75.
		Waspbot wasp = Example.Tagged("wasp", "Enemy", 1.15f).AddComponent<Waspbot>();
		Engine.Step();
		Assert.True(bot.audio.isPlaying && bot.GetComponent<Animator>().triggers.Contains("dash"));
		PlayerPrefs.SetInt("SFXIsMuted", 1);
		Example.Run(0.04f);
		PlayerPrefs.SetInt("SFXIsMuted", 0);
		Assert.False(bot.audio.isPlaying);
		Example.Run(0.04f);
		// 2.15 is 1.15 plus the one step HitReceived pushes a wasp hit from its left.
		Assert.Equal((2, 3, 2.15f), (wasp.HP, bot.HP, wasp.transform.position.x));
		for (int touch = 0; touch < 2; touch++)
		{
			// 0.3 behind the bot overlaps it; moving the wasp to x 10 for a frame ends the
			// contact, so the next placement sends a fresh OnTriggerEnter2D.
			wasp.transform.position = bot.transform.position - new Vector3(0.3f, 0);
			Engine.Step();
			wasp.transform.position = new(10, 0);
			Engine.Step();
		}
		bot.Hurt();
		Assert.Equal((1, 0), (wasp.HP, bot.HP));
	}

	[Fact]
	public void Dying()
	{
		Bottons botton = Example.Stage(2);
		Beakbot bot = Example.Bot("doomed", 0), walker = Example.Bot("walker", 10);
		// At 10.6 the edge already overlaps the walker at 10 (0.6 apart, within 0.75), so they
		// meet on the first frame.
		Example.Tagged("edge", "DestroyOffScreen", 10.6f);
		bot.HP = 0;
		Engine.Step();
		// Index 1 is the second of the two AudioSources Bot adds.
		Assert.True(walker == null && botton.bbotcount == 1 && bot.GetComponents<AudioSource>()[1].isPlaying);
		// About 35 frames.
		Example.Run(0.7f);
		Assert.True(bot == null && botton.bbotcount == 0);
		// A destroyed bot equals null but its components stay readable; this checks for exactly
		// one explosion among the triggers.
		Assert.Single(bot.GetComponent<Animator>().triggers, "explosion");
	}

	[Fact]
	public void PlayGamesClient()
	{
		Application.isEditor = true;
		Assert.IsType<DummyClient>(PlayGamesClientFactory.GetPlatformPlayGamesClient());
		Application.isEditor = false;
		Assert.IsType<AndroidClient>(PlayGamesClientFactory.GetPlatformPlayGamesClient());
		Assert.Equal((2306, "0.9.02"), (PluginVersion.VersionInt, PluginVersion.VersionString));
	}
}
