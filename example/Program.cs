// The example plays Unity's part: it makes the game's three scenes, loads "Splash", and turns typed commands
// into frames, taps, drags and button presses (README.md lists them).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code and drives the game one fixed frame at a time from text commands; the
/// tests call Register, Command and Set directly, so they share this behaviour.
/// </summary>
public static class Program {

	/// <summary>
	/// Every timed command runs in whole multiples of this, so wait 1 runs 50 frames.
	/// </summary>
	public const float Step = 0.02f; 															// Length of a frame

	static void Main ()
	{
		// Makes float.Parse and printed numbers use '.' whatever the machine's locale, so a
		// command such as 'wait 0.2' reads the same everywhere.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// The builders are registered before the first scene is loaded by name.
		Register ();
		SceneManager.LoadScene ("Splash");
		string line;
		// Stops at end of input, at a line that is just 'quit' (spaces around it allowed), or once
		// Engine.quit is set, as the menu's Exit button does in ExitEndsTheGame.
		while (!Engine.quit && (line = Console.ReadLine ()) != null && line.Trim () != "quit")
			Command (line);
	}

	/// <summary>
	/// Register the scenes that the scripts load
	/// </summary>
	public static void Register ()
	{
		Engine.scenes ["Splash"] = SplashScene;
		Engine.scenes ["Main Menu"] = MenuScene;
		Engine.scenes ["Gameplay"] = GameplayScene;
	}

	/// <summary>
	/// Run one typed command
	/// </summary>
	public static void Command (string line)
	{
		// Dropping empty entries lets extra spaces through; a blank line gives no words, so
		// FirstOrDefault yields null and the help text is printed, while a command missing its
		// arguments throws from the words index.
		var words = line.Split (new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault ()) {
		case "wait":
			// A do-nothing action makes Frames a plain wait of whole frames.
			Frames (words [1], () => { });
			break;
		case "press": 																			// The button whose onClick calls the method
			// Sends the name to every active object, so whichever component has that method runs,
			// as a button's onClick would; ToList takes a copy first so handlers that create or
			// destroy objects don't change the collection during the loop.
			foreach (var o in Engine.objects.Where (o => o.activeInHierarchy).ToList ())
				o.SendMessage (words [1]);
			// One frame follows so the press's effects show up before the next command.
			Engine.Frame (Step);
			break;
		case "drag": 																			// A finger on the touch area
			// Takes the first active object that has a TouchInput; First throws
			// InvalidOperationException when there is none, as in scenes other than Gameplay.
			var touch = Engine.objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<TouchInput> ()).First (t => t != null);
			// The same data object goes to every OnDrag, so 'drag 30 0 1' gives a delta of (30, 0)
			// on each of 50 frames.
			var data = new PointerEventData { delta = new Vector2 (float.Parse (words [1]), float.Parse (words [2])) };
			touch.OnBeginDrag (data);
			// One OnDrag before each frame, and OnEndDrag only after the last one, so the finger
			// is held for the whole time.
			Frames (words [3], () => touch.OnDrag (data));
			touch.OnEndDrag (data);
			break;
		case "tap":
			// Hands the screen point and one frame's length to Engine.Tap.
			Engine.Tap (float.Parse (words [1]), float.Parse (words [2]), Step);
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("commands: wait S, press NAME, drag DX DY S, tap X Y, show, quit");
			break;
		}
	}

	static void Frames (string seconds, Action each)
	{
		// The count is seconds divided by Step, rounded to the nearest whole number: 6.9 gives 345
		// frames, 0.2 gives 10, and a tiny value such as 0.005 gives none.
		for (int i = 0; i < Math.Round (float.Parse (seconds) / Step); i++) {
			each ();
			Engine.Frame (Step);
		}
	}

	/// <summary>
	/// Print what the screen shows
	/// </summary>
	static void Show ()
	{
		Console.WriteLine ("[" + Engine.scene + "] time scale " + Time.timeScale);
		foreach (var o in Engine.objects.Where (o => o.activeInHierarchy)) {
			var bar = o.GetComponent<RectTransform> ();
			// An object with a RectTransform is shown as a bar by its x scale; otherwise by its
			// Text's text, else by its Image's sprite name; with none of these the result is null
			// and the object is skipped.
			string shows = bar != null ? "scale " + bar.localScale.x : o.GetComponent<Text> ()?.text ?? o.GetComponent<Image> ()?.sprite?.name;
			if (shows != null)
				Console.WriteLine ("  " + o.name + ": " + shows);
		}
		// The player line appears only where an object is tagged Player, which only the Gameplay
		// builder makes.
		var player = GameObject.FindGameObjectWithTag ("Player");
		if (player != null)
			Console.WriteLine ("  player at " + player.transform.position + ", heading " + player.transform.eulerAngles.y.ToString ("F0"));
	}

	static void SplashScene ()
	{
		// The Splash and ScreenResolution scripts sit on the splash picture itself.
		var splash = Picture ("Splash", "splash", null);
		splash.AddComponent<Splash> ();
		splash.AddComponent<ScreenResolution> ();
	}

	static void MenuScene ()
	{
		// The label starts hidden and is handed to MainMenu as _loading; the tests expect it to
		// read 'Loading...' after OnPlay.
		var loading = Label ("Loading", null);
		loading.text = "Loading...";
		loading.gameObject.SetActive (false);
		// The sound sprites are ordered off then on; with a saved Sound=0 the 'Sound' image shows
		// 'sound off'.
		Set (new GameObject ("Main Menu").AddComponent<MainMenu> (), "_click", Asset<AudioClip> ("click"), "_loading", loading.gameObject,
			"_soundImages", new [] { Asset<Sprite> ("sound off"), Asset<Sprite> ("sound on") }, "_soundImage", new GameObject ("Sound").AddComponent<Image> ());
	}

	static void GameplayScene ()
	{
		// Gamemanager, Eventmanager and Hashes share this one object.
		var manager = new GameObject ("Gamemanager");
		var game = manager.AddComponent<Gamemanager> ();
		var music = new GameObject ("Music").AddComponent<AudioSource> ();
		music.clip = Asset<AudioClip> ("music");
		Set (manager.AddComponent<Eventmanager> (), "_landing", Asset<AudioClip> ("landing"), "_death", Asset<AudioClip> ("death"), "_music", music);
		manager.AddComponent<Hashes> ();
		var dialogs = new GameObject ("Dialogs");
		// The inactive Dialogs parent hides both dialogs, and Game Over is also inactive itself;
		// the final score label is its child.
		dialogs.SetActive (false);
		Picture ("Pause", "pause dialog", dialogs).SetActive (false);
		var over = Picture ("Game Over", "game over dialog", dialogs);
		over.SetActive (false);
		// The score labels go into public fields directly, while the private fields below are set
		// through Set.
		game.score = Label ("Score", null);
		game.HighScoreTxt = Label ("Best Score", null);
		game.FinalScore = Label ("Final Score", over);
		Set (game, "_click", Asset<AudioClip> ("click"), "_dialogs", dialogs.transform, "_helpDialog", Picture ("Help", "help dialog", null),
			"_snapShotsEnvironment", Snapshots ("environment"), "_snapShotsPlayer", Snapshots ("player"));
		// The Health object is found by its tag; because it has a RectTransform, Show prints it as
		// a bar, which the tests expect at 0.6 after one enemy shot.
		new GameObject ("Health") { tag = "Health" }.AddComponent<RectTransform> ();
		Set (new GameObject ("Touch Area").AddComponent<TouchInput> (), "_horizontalAxis", "Horizontal", "_verticalAxis", "Vertical");
		// The camera has no parent, so (0, 9, -8) is a world position.
		Place (new GameObject ("Main Camera") { tag = "MainCamera" }, null, 0, 9, -8).AddComponent<Camera> ();

		// The container holds the Rigidbody and the orbit script; the Player sits 6 above it and
		// the Dragon at the Player's origin, so moving or turning the container carries both.
		var container = new GameObject ("Player Container") { tag = "Player Container" };
		container.AddComponent<Rigidbody> ();
		var player = Place (new GameObject ("Player") { tag = "Player" }, container, 0, 6, 0);
		// Limits of -360 to 360 on both axes; the drag test narrows the Y pair to -30 to 30
		// through Set.
		Set (container.AddComponent<PlayerOrbit> (), "_minX", -360f, "_maxX", 360f, "_minY", -360f, "_maxY", 360f, "_smoothing", 1f, "_positionalSmoothing", 5f);
		player.AddComponent<Collider> ().size = new Vector3 (2, 2, 2);
		// _tag is the tag of the Ground box below; 100 health and 40 per hit are the numbers the
		// health tests rest on.
		Set (player.AddComponent<PlayerCollider> (), "_tag", "Ground", "_totalHealth", 100f, "_demageAmmount", 40f, "_audioSplash", Asset<AudioClip> ("splash"));
		var dragon = Place (new GameObject ("Dragon") { tag = "Dragon" }, player, 0, 0, 0);
		var animator = dragon.AddComponent<Animator> ();
		animator.SetFloat (Animator.StringToHash ("Motion_Speed"), 1); 							// As its controller sets it
		animator.AddClipEvent ("Fire", 0.5f, "Fire"); 											// The Fire clip ends in its event
		dragon.AddComponent<AudioSource> ();
		var fireball = new GameObject ("Fireball");
		// Because it is removed from Engine.objects, Show and the press loop never reach the
		// template.
		Engine.objects.Remove (fireball); 														// A prefab, out of the scene
		Set (fireball.AddComponent<Fireballs> (), "_speed", 20f);
		fireball.AddComponent<Collider> ().size = Vector3.one * 0.5f;
		// The ray point is 0.5 below the dragon and the mouth 1 ahead along its local z.
		Set (dragon.AddComponent<PlayerController> (), "_rayCastPoint", Place (new GameObject ("Ray Point"), dragon, 0, -0.5f, 0).transform,
			"_fallingDistance", 3f, "_dragonFire", fireball, "_dragonFireSound", Asset<AudioClip> ("fire"),
			"_fireballShootingPosition", Place (new GameObject ("Mouth"), dragon, 0, 0, 1).transform, "glideSpeed", 3f);

		Box ("Ground", "Ground", 0, -1, 0, 200, 2, 30);
		// Unlike Ground, the lake is a trigger; one test turns that off to try plain contact.
		Box ("Lake", "Surface Over", 0, -1, 65, 200, 2, 100).isTrigger = true;
		// Three shooting boxes in a row along z, at height 6, the player's height.
		foreach (float z in new [] { 35f, 40f, 45f })
			Box ("Shot", "Enemy Shooting", 0, 6, z, 2, 2, 2);
		// Enemies at x -4 and 4; with 10 health and 10 damage, one fireball leaves 0 and kills.
		foreach (float x in new [] { -4f, 4f })
			Set (Box ("Enemy", "Enemy", x, 8, 20, 2, 2, 2).gameObject.AddComponent<Damagehandler> (), "_health", 10f, "_damage", 10f);
	}

	/// <summary>
	/// Set fields by name, as Unity's loader sets a scene's fields
	/// </summary>
	public static void Set (object target, params object [] namesAndValues)
	{
		// Entries are read in pairs, field name then value; a name matching no field makes
		// GetField return null and SetValue throw, and an odd count throws on the last name;
		// NonPublic reaches private [SerializeField] fields.
		for (int i = 0; i < namesAndValues.Length; i += 2)
			target.GetType ().GetField ((string)namesAndValues [i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (target, namesAndValues [i + 1]);
	}

	/// <summary>
	/// Only the name is set; the tests look for messages such as 'sound: click' that carry it.
	/// </summary>
	static T Asset<T> (string name) where T : UnityEngine.Object, new () => new T { name = name };  // A blank placeholder

	/// <summary>
	/// Order is paused then playing; the tests expect 'environment playing' on load and
	/// 'environment paused' on pause.
	/// </summary>
	static AudioMixerSnapshot [] Snapshots (string group) => new [] { Asset<AudioMixerSnapshot> (group + " paused"), Asset<AudioMixerSnapshot> (group + " playing") };

	static GameObject Place (GameObject o, GameObject parent, float x, float y, float z)
	{
		// Parenting first makes the coordinates local to the parent; with no parent they are world
		// coordinates.
		if (parent != null)
			o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3 (x, y, z);
		return o;
	}

	static Collider Box (string name, string tag, float x, float y, float z, float width, float height, float depth)
	{
		// The object is tagged when made, since tests and scripts find these boxes by tag.
		var box = Place (new GameObject (name) { tag = tag }, null, x, y, z).AddComponent<Collider> ();
		box.size = new Vector3 (width, height, depth);
		return box;
	}

	static GameObject Picture (string name, string sprite, GameObject parent)
	{
		var picture = Place (new GameObject (name), parent, 0, 0, 0);
		picture.AddComponent<Image> ().sprite = Asset<Sprite> (sprite);
		return picture;
	}

	/// <summary>
	/// A label is placed at the parent's origin, or at the world origin with no parent.
	/// </summary>
	static Text Label (string name, GameObject parent) => Place (new GameObject (name), parent, 0, 0, 0).AddComponent<Text> ();
}
