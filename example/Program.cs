// The start: lays out what the menu and the stage would hold, runs their frames and prints what happens.
using System;
using GooglePlayGames;
using UnityEngine;

// Loading first drops every object not kept alive, so the menu starts from the players made next.
Application.LoadLevel("Menu");
// Each player gets its own object with an AudioSource added before the script, so the source
// already exists when AddComponent sends the script's Awake.
AudioSource music = Example.Player<BgMusicPlayer>().audio, sound = Example.Player<AudioPlayer>().audio;
// One frame sends Start to the new scripts, then FixedUpdate and Update.
Engine.Step();
Console.WriteLine($"Menu: music {music.isPlaying}, sound {sound.isPlaying}");
// Loading the stage drops objects not kept by DontDestroyOnLoad; the print after the next frame
// shows whether the music's object went with them.
Bottons botton = Example.Stage(3);
Engine.Step();
Console.WriteLine($"Stage: music gone {music == null}");

// Three bots on the line y 0, at x 0, 10 and 30; each is a box 0.5 wide with frontCheck 0.7 and
// beak 0.5 ahead and sightEnd 1 below.
Beakbot bob = Example.Bot("Bob", 0), ada = Example.Bot("Ada", 10), cal = Example.Bot("Cal", 30);
// These boxes are 1 wide, so a 0.5-wide bot touches one once their centres are within 0.75, here
// from x 1.25.
Example.Tagged("trigger", "DirectionTrigger", 2);
Example.Tagged("edge", "DestroyOffScreen", -5);
Waspbot wasp = Example.Tagged("wasp", "Enemy", 13).AddComponent<Waspbot>();
// Runs about 125 frames of 0.02 s.
Example.Run(2.5f);
Console.WriteLine($"Ada: {ada.GetComponent<Animator>().triggers[0]}, HP {ada.HP}; wasp HP {wasp.HP}");
Example.Run(1);
Console.WriteLine($"Bob turned at the trigger, walked off screen: {bob == null}, bots {botton.bbotcount}");
// 0.3 left of Ada is within the 0.75 that boxes 0.5 and 1 wide need, so the next frame sends
// OnTriggerEnter2D both ways.
wasp = Example.Tagged("wasp", "Enemy", ada.transform.position.x - 0.3f).AddComponent<Waspbot>();
// Each frame copies the pointer into lastMousePosition, so the later move to (30, 3) measures its
// Mouse X delta from this spot.
Input.mousePosition = cal.transform.position;
Example.Run(1);
Console.WriteLine($"A wasp touched Ada (wasp HP {wasp.HP}): {ada.GetComponent<Animator>().triggers[^1]}, gone {ada == null}, bots {botton.bbotcount}");

// The mouse messages go straight to Cal's components, with one frame run while Cal is held.
cal.gameObject.SendMessage("OnMouseDown");
Input.mousePosition = new(30, 3);
cal.gameObject.SendMessage("OnMouseDrag");
Engine.Step();
cal.gameObject.SendMessage("OnMouseUp");
Console.WriteLine($"Cal dragged to {cal.transform.position}, faces right {cal.facingRight}");

// isEditor is flipped around the two calls so both clients get printed.
Application.isEditor = true;
Console.Write($"Play Games {PluginVersion.VersionString}: editor {PlayGamesClientFactory.GetPlatformPlayGamesClient()}, ");
Application.isEditor = false;
Console.WriteLine($"device {PlayGamesClientFactory.GetPlatformPlayGamesClient()}");

// The scenes' layout, for the start and the tests.
public static class Example
{
	public static T Player<T>() where T : Component, new()
	{
		GameObject player = new(typeof(T).Name);
		player.AddComponent<AudioSource>();
		return player.AddComponent<T>();
	}

	public static Bottons Stage(int bots)
	{
		Application.LoadLevel("Stage");
		Tagged("ground", null, 20, -1, 60).layer = LayerMask.NameToLayer("HighGround");
		Bottons botton = new GameObject("Botton") { tag = "Botton" }.AddComponent<Bottons>();
		botton.bbotcount = bots;
		return botton;
	}

	public static GameObject Tagged(string name, string tag, float x, float y = 0, float width = 1)
	{
		GameObject thing = new(name) { tag = tag };
		thing.transform.position = new(x, y);
		thing.AddComponent<Collider2D>().size = new(width, 1);
		return thing;
	}

	public static Beakbot Bot(string name, float x)
	{
		GameObject bot = Tagged(name, null, x, 0, 0.5f);
		Child(bot, "frontCheck", 0.7f, 0);
		Child(bot, "beak", 0.5f, 0);
		bot.AddComponent<AudioSource>();
		bot.AddComponent<AudioSource>();
		bot.AddComponent<Animator>();
		bot.AddComponent<Rigidbody2D>();
		Beakbot beakbot = bot.AddComponent<Beakbot>();
		beakbot.WalkSpeed = 2;
		beakbot.sightStart = bot.transform;
		beakbot.sightEnd = Child(bot, "sightEnd", 0, -1);
		return beakbot;
	}

	static Transform Child(GameObject parent, string name, float x, float y)
	{
		Transform child = new GameObject(name).transform;
		child.parent = parent.transform;
		child.localPosition = new(x, y);
		return child;
	}

	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.02f)
			Engine.Step();
	}
}
