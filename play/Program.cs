// The start: does the engine's part for the game's scripts on the UnityEngine stand-in. It builds
// the three scenes in code with the game's classes, holds the keys typed on standard input and
// prints what the screen shows. Art is missing: sprites and sounds are named placeholders.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	static readonly string[] keys = { "up", "down", "left", "right", "w", "a", "s", "d", "space" };

	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.Write(Command(line) ? Screen() : "unknown command: " + line + "\n");
		}
		Engine.Quit();
	}

	// Clears what an earlier run left, registers the scenes and loads the menu.
	public static void Start()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Quit();
		Engine.scenes["Menu"] = BuildMenu;
		Engine.scenes["Credits"] = BuildCredits;
		Engine.scenes["MainScene"] = BuildMainScene;
		Engine.Load("Menu");
	}

	// "KEY [SECONDS]" holds a key that long, or one frame, then lets it go for a frame;
	// "wait SECONDS" runs the game with no key. False for anything else.
	public static bool Command(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float seconds = 0;
		if (words.Length == 0 || words.Length > 2 || (words[0] != "wait" && !keys.Contains(words[0]))
			|| (words.Length == 2 && !float.TryParse(words[1], out seconds)))
		{
			return false;
		}
		bool key = words[0] != "wait";
		if (key)
		{
			Input.held.Add(words[0]);
		}
		for (int i = Math.Max(1, (int) Math.Round(seconds / Engine.frameTime)); i > 0; i--)
		{
			Engine.Frame();
		}
		if (key)
		{
			Input.held.Remove(words[0]);
			Engine.Frame();
		}
		return true;
	}

	// The scene and game time, then the labels drawn in the last frame, the texts, the visible
	// sprites and the sounds played since the last screen.
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		screen.AppendFormat("== {0} {1:0.00}s\n", Application.loadedLevelName, Engine.time);
		foreach (var label in Engine.labels.Where(l => !string.IsNullOrEmpty(l.Value)))
		{
			screen.AppendFormat("label ({0}, {1}): {2}\n", label.Key.x, label.Key.y, label.Value);
		}
		foreach (GUIText text in UnityEngine.Object.FindObjectsOfType<GUIText>().Where(t => t.enabled))
		{
			screen.AppendLine("text: " + text.text);
		}
		foreach (SpriteRenderer sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.enabled && s.color.a > 0))
		{
			Vector2 p = sprite.transform.position;
			string alpha = sprite.color.a < 1 ? " alpha " + sprite.color.a.ToString("0.##") : "";
			// Rounded, and + 0 so that a position a hair below zero reads 0, not -0.
			screen.AppendFormat("sprite {0} ({1}, {2}){3}\n", sprite.gameObject.name, Math.Round(p.x, 2) + 0.0, Math.Round(p.y, 2) + 0.0, alpha);
		}
		if (Engine.played.Count > 0)
		{
			var sounds = Engine.played.GroupBy(n => n).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
			screen.AppendLine("sounds: " + string.Join(", ", sounds));
			Engine.played.Clear();
		}
		return screen.ToString();
	}

	static GameObject Make(string name, float x, float y, GameObject parent = null)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector2(x, y);
		if (parent != null)
		{
			obj.transform.parent = parent.transform;
		}
		return obj;
	}

	static GameObject Sprite(string name, float x, float y, GameObject parent = null)
	{
		GameObject obj = Make(name, x, y, parent);
		obj.AddComponent<SpriteRenderer>();
		return obj;
	}

	static void Box(GameObject obj, float size, bool trigger)
	{
		BoxCollider2D box = obj.AddComponent<BoxCollider2D>();
		box.size = new Vector2(size, size);
		box.isTrigger = trigger;
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	static void BuildMenu()
	{
		GameObject manager = new GameObject("GameManager");
		GameManager game = manager.AddComponent<GameManager>();
		manager.AddComponent<AudioSource>();
		game.typeSound = Clip("type");
		game.optionsSound = Clip("options");
		game.beepSound = Clip("beep");
		game.dialSound = Clip("dial");
		new GameObject("Menu").AddComponent<MainMenu>().arrow = Sprite("Arrow", 0.8f, 0.3f);
		Sprite("English", 0, 0.3f);
		Sprite("Spanish", 0, 0);
		Sprite("Credits", 0, -0.3f);
	}

	static void BuildCredits()
	{
		new GameObject("Credits").AddComponent<Credits>();
	}

	// The room: the player at the centre, the questions right, up and left of it, the phone below.
	static void BuildMainScene()
	{
		GameObject player = Make("Player", 0, 0);
		player.tag = "Player";
		player.layer = 8;
		player.AddComponent<Rigidbody2D>();
		Box(player, 0.5f, false);
		MainCharControl control = player.AddComponent<MainCharControl>();
		player.AddComponent<MainCharView>();
		player.AddComponent<AudioSource>().clip = Clip("footstep");
		Sprite("PlayerSprite", 0, 0, player).AddComponent<Animator>();
		control.exclamation = Sprite("Exclamation", 0, 0.6f, player).GetComponent<SpriteRenderer>();

		GUIManager gui = new GameObject("GUIManager").AddComponent<GUIManager>();
		gui.fade = Sprite("Fade", 0, 0).GetComponent<SpriteRenderer>();
		gui.fade.color = new Color(0, 0, 0, 1);

		SceneManager scene = new GameObject("SceneManager").AddComponent<SceneManager>();
		scene.finalImages = new[] { "Police", "Psychologist", "Partner", "Pizza", "TravelAgent", "MenInBlack" }.Select(n => Sprite(n, 0, 0)).ToArray();
		scene.retry = Sprite("Retry", 0, -1);
		foreach (GameObject hidden in scene.finalImages.Append(scene.retry))
		{
			hidden.SetActive(false);
		}

		GameObject phone = Sprite("Phone", 0, -2);
		Phone calls = phone.AddComponent<Phone>();
		calls.emptySprite = Sprite("EmptyBattery", 0, -1.6f, phone);
		calls.fullSprite = Sprite("FullBattery", 0, -1.6f, phone);
		GameObject phoneTrigger = Make("PhoneTrigger", 0, -2, phone);
		Box(phoneTrigger, 1.8f, true);
		phoneTrigger.AddComponent<PhoneTrigger>();

		string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Questions"), "*.txt").OrderBy(f => f).ToArray();
		Vector2[] places = { new Vector2(2, 0), new Vector2(0, 2), new Vector2(-2, 0) };
		for (int i = 0; i < files.Length; i++)
		{
			GameObject thing = Sprite(Path.GetFileNameWithoutExtension(files[i]), places[i].x, places[i].y);
			thing.AddComponent<Question>().questionFile = new TextAsset { text = File.ReadAllText(files[i]) };
			Box(thing, 0.5f, false);
			GameObject trigger = Make("QuestionTrigger", places[i].x, places[i].y, thing);
			trigger.layer = 2;
			Box(trigger, 1.8f, true);
			trigger.AddComponent<QuestionTrigger>();
		}

		GameObject scores = new GameObject("DebugCamera");
		scores.AddComponent<DebugCamera>();
		Make("Scores", 0, 0, scores).AddComponent<GUIText>();
	}
}
