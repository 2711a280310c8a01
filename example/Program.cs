/*
 * Runs the game headless from typed lines: it registers two scene builders, loads the intro, then
 * turns each line into held keys, a mouse move, a click or idle frames. After each understood
 * line, Report compares the scene with what it recorded last time and prints only the differences:
 * scene changes, objects shown, hidden or gone, new label text, sounds played, emitter parameters
 * and the player's position. The three static maps hold that record and are emptied whenever the
 * scene name changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

/// <summary>
/// Does the engine's part of the host: builds the scenes, feeds typed input, runs frames and prints
/// what a player would see and hear change.
/// </summary>
public static class Program {
	public const string Letters = "STOPGEUDIAR";

	/// <summary>
	/// Null before the first report, so that report always prints the scene line.
	/// </summary>
	static string scene;
	static readonly Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool> ();
	/// <summary>
	/// Keyed by a label, the player object or an (emitter, parameter name) tuple, which compares by
	/// value.
	/// </summary>
	static readonly Dictionary<object, string> seen = new Dictionary<object, string> ();
	static readonly Dictionary<AudioSource, int> played = new Dictionary<AudioSource, int> ();

	public static void Main(){
		Run (Console.In, Console.Out);
	}

	public static void Run(TextReader input, TextWriter output){
		// Keeps float parsing and the "F2" output on a dot whatever the machine's culture.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.Reset ();
		Engine.AddScene ("intro_press", BuildIntro);
		Engine.AddScene ("main", BuildMain);
		scene = null;
		// LoadLevel only queues the name; Frame builds the scene at its end, so the intro's
		// scripts start on the first typed line.
		Application.LoadLevel ("intro_press");
		Engine.Frame ();
		Report (output);
		string line;
		while ((line = input.ReadLine ()) != null) {
			if (Play (line))
				Report (output);
			else
				output.WriteLine ("not understood: " + line);
		}
	}

	static bool Play(string line){
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 1 && words [0] == "click") {
			// Frame clears mouseDown when it ends, so a click lasts one frame.
			Input.mouseDown = true;
			Engine.Frame ();
			return true;
		}
		if (words.Length == 3 && words [0] == "mouse" && float.TryParse (words [1], out float x) && float.TryParse (words [2], out float y)) {
			Input.mousePosition = new Vector3 (x, y, 0);
			Engine.Frame ();
			return true;
		}
		// No count means one frame; a count that is not a number is rejected, and zero or a
		// negative count runs nothing but is still understood.
		int frames = 1;
		if (words.Length == 0 || words.Length > 2 || words.Length == 2 && !int.TryParse (words [1], out frames))
			return false;
		if (words [0] == "wait") {
			Frames (frames);
		} else if (Enum.TryParse (words [0], out KeyCode key) && Enum.IsDefined (key)) {
			// The key is held through all the frames but counts as newly pressed only in the
			// first, since Frame empties keysDown, and it is released before the next line.
			Input.keys.Add (key);
			Input.keysDown.Add (key);
			Frames (frames);
			Input.keys.Remove (key);
		} else {
			return false;
		}
		return true;
	}

	static void Frames(int count){
		for (int i = 0; i < count; i++)
			Engine.Frame ();
	}

	static void Report(TextWriter output){
		if (Application.loadedLevelName != scene) {
			scene = Application.loadedLevelName;
			output.WriteLine ("scene " + scene);
			shown.Clear ();
			seen.Clear ();
			played.Clear ();
		}
		foreach (GameObject o in Engine.objects) {
			bool now = o.activeInHierarchy;
			// The first report of an object only records its state, so objects that start hidden
			// print nothing.
			if (shown.TryGetValue (o, out bool was) && was != now)
				output.WriteLine (now ? o.name + " shown at " + Place (o) : o.name + " hidden");
			shown [o] = now;
			Text text = o.GetComponent<Text> ();
			if (text != null && Changed (text, text.text))
				output.WriteLine (o.name + ": " + text.text);
			AudioSource sound = o.GetComponent<AudioSource> ();
			if (sound != null) {
				// An unseen source counts as zero plays, so one played before its first report
				// still prints.
				if (played.GetValueOrDefault (sound) < sound.plays)
					output.WriteLine (o.name + " plays");
				played [sound] = sound.plays;
			}
			StudioEventEmitter emitter = o.GetComponent<StudioEventEmitter> ();
			if (emitter == null)
				continue;
			foreach (KeyValuePair<string, float> parameter in emitter.parameters) {
				if (Changed ((emitter, parameter.Key), parameter.Value.ToString ()))
					output.WriteLine (parameter.Key + " = " + parameter.Value);
			}
		}
		// Copies the keys because removing from a dictionary while enumerating it throws.
		foreach (GameObject o in new List<GameObject> (shown.Keys)) {
			if (!Engine.objects.Contains (o)) {
				output.WriteLine (o.name + " gone");
				shown.Remove (o);
			}
		}
		GameObject player = GameObject.Find ("Player");
		// Positions compare as two-decimal text, so a move under half a hundredth prints nothing.
		if (player != null && Changed (player, Place (player)))
			output.WriteLine ("Player at " + Place (player));
	}

	static bool Changed(object key, string value){
		// A missing key counts as "", so an empty label is never reported until it gets text.
		bool changed = value != seen.GetValueOrDefault (key, "");
		seen [key] = value;
		return changed;
	}

	static string Place(GameObject o){
		Vector3 p = o.transform.position;
		return "(" + p.x.ToString ("F2") + ", " + p.y.ToString ("F2") + ")";
	}

	static void BuildIntro(){
		new GameObject ("intro").AddComponent<intro_press> ();
	}

	static void BuildMain(){
		GameObject camera = Make ("Main Camera", 0, 0, "MainCamera");
		camera.transform.position = new Vector3 (0, 0, -10);
		camera.AddComponent<Camera> ();
		camera.AddComponent<CameraMovement> ();

		// Objects join the engine's list in creation order, which is the order their scripts get
		// Start and Update and the order Linecast tries them.
		Game_Controller game = new GameObject ("Game_Controller").AddComponent<Game_Controller> ();
		game.gameObject.AddComponent<StudioEventEmitter> ();
		game.ritualAnimation = Ritual ("ritualAnimation");
		game.ritualAnimation2 = Ritual ("ritualAnimation2");
		game.blackTexture = new GameObject ("blackTexture");
		game.blackTexture.AddComponent<SpriteRenderer> ();
		game.gameOver = Hidden ("gameOver");
		game.gameWon = Hidden ("gameWon");
		game.text = Label ("text");
		game.timeText = Label ("timeText");
		game.ritualResolvido = Sound ("ritualResolvido");

		Item_Controller items = new GameObject ("Itens_Controller").AddComponent<Item_Controller> ();
		items.charText = Label ("charText");
		items.paletaText = Label ("paletaText");
		items.letterText = Label ("letterText");
		items.letter = Hidden ("letter");
		items.Imgchave1 = Hidden ("Imgchave1");
		items.Imgchave2 = Hidden ("Imgchave2");
		items.Imgchave3 = Hidden ("Imgchave3");
		items.Imgchave4 = Hidden ("Imgchave4");

		BuildPuzzle (items, camera);
		BuildPlayer ();

		Furniture ("porta", 6, 0);
		Furniture ("carta1", 0, 3);
		Furniture ("carta2", 3, 3);
		Furniture ("carta3", -3, 3);
		Furniture ("urso", 0, -3).layer = LayerMask.NameToLayer ("container");
		Furniture ("armario", 3, 0).AddComponent<containerBehaviour> ();
		Furniture ("estante", -3, 0).AddComponent<containerBehaviour> ();

		Ghost ("ghost1", -6);
		Ghost ("ghost2", -4.5f);
	}

	static void BuildPuzzle(Item_Controller items, GameObject camera){
		Puzzle_Controller puzzle = new GameObject ("Puzzle_Controller").AddComponent<Puzzle_Controller> ();
		puzzle.ItemController = items;
		puzzle.tabuleiro = Hidden ("tabuleiro");
		// Under the camera at local z 10, the board follows it and lands on world z 0.
		Child (puzzle.tabuleiro, camera, 0, 0).localPosition = new Vector3 (0, 0, 10);
		for (int i = 0; i < Letters.Length; i++)
			Child (Box (Make (Letters [i].ToString (), 0, 0, "letter"), 0.4f, 0.4f), puzzle.tabuleiro, -2.5f + 0.5f * i, 1);
		puzzle.cursor = Box (Hidden ("cursor"), 0.1f, 0.1f);
		puzzle.cursor.AddComponent<cursorBehaviour> ();
		puzzle.cursor.AddComponent<cursorCollider> ();
		puzzle.palavra0_vazia = Hidden ("palavra0_vazia");
		puzzle.palavra0_preenchida = Hidden ("palavra0_preenchida");
		puzzle.palavra1_vazia = Hidden ("palavra1_vazia");
		puzzle.palavra1_preenchida = Hidden ("palavra1_preenchida");
		puzzle.palavra2_vazia = Hidden ("palavra2_vazia");
		puzzle.palavra2_preenchida = Hidden ("palavra2_preenchida");
		puzzle.wrongAudio = Sound ("wrongAudio");
		puzzle.rightAudio = Sound ("rightAudio");
	}

	static void BuildPlayer(){
		GameObject player = Box (Make ("Player", 0, 0, "Player"), 0.5f, 0.5f);
		// With drag 10, the engine divides the velocity by 1.2 every 0.02 s frame.
		player.AddComponent<Rigidbody2D> ().drag = 10;
		player.AddComponent<Animator> ();
		player.AddComponent<movement> ().speed = 2;
		player.AddComponent<char_animation> ();
		player.AddComponent<new_char_animation> ();
		player.AddComponent<colision> ();
		player.AddComponent<PlayerBehaviour> ();
		char_action action = player.AddComponent<char_action> ();
		action.lineStart = Child (new GameObject ("lineStart"), player, 0, 0);
		action.lineEnd = Child (new GameObject ("lineEnd"), player, 0.5f, 0);
	}

	static void Ghost(string name, float x){
		// The ghosts start 1.5 apart on y -3, more than their 1-unit boxes span, so they only
		// touch once moved.
		GameObject ghost = Box (Make (name, x, -3, "ghost"), 1, 1);
		ghost.AddComponent<Animator> ();
		ghost.AddComponent<Rigidbody2D> ();
		ghost.AddComponent<GhostBehaviour> ();
	}

	static GameObject Furniture(string name, float x, float y){
		return Box (Make (name, x, y, "container"), 1, 1);
	}

	static GameObject Make(string name, float x, float y, string tag){
		GameObject o = new GameObject (name);
		o.tag = tag;
		o.transform.position = new Vector3 (x, y, 0);
		return o;
	}

	static GameObject Hidden(string name){
		GameObject o = new GameObject (name);
		o.SetActive (false);
		return o;
	}

	static GameObject Ritual(string name){
		GameObject o = Box (Hidden (name), 2, 2);
		o.tag = "ritual";
		return o;
	}

	static GameObject Box(GameObject o, float width, float height){
		o.AddComponent<Collider2D> ().size = new Vector2 (width, height);
		return o;
	}

	static Transform Child(GameObject o, GameObject parent, float x, float y){
		o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3 (x, y, 0);
		return o.transform;
	}

	static Text Label(string name){
		return new GameObject (name).AddComponent<Text> ();
	}

	static AudioSource Sound(string name){
		return new GameObject (name).AddComponent<AudioSource> ();
	}
}
