/*
 * Plays each part of the game end to end: a test loads a scene by name, feeds it typed commands
 * through Program.Command, then checks scene objects, captured console output and the saved
 * settings file. Console output, Time.timeScale, Screen.sleepTimeout, PlayerPrefs.file and
 * Engine.quit are static and shared, so parallel runs are turned off and the constructor resets
 * them before every test. Small helpers find objects by name or tag and read what a Text or Image
 * shows.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, then the rules they rest on; each starts from a fresh scene and empty settings,
/// made by the example's scene code and played with its commands
/// </summary>
public class GameTests {

	/// <summary>
	/// Collects a single test's console output; Printed searches it.
	/// </summary>
	StringWriter _printed = new StringWriter (); 											// What the player saw and heard

	public GameTests ()
	{
		// A fresh temporary file per test starts with no saved settings; tests that need some
		// write the file before loading.
		PlayerPrefs.file = Path.GetTempFileName ();
		Console.SetOut (_printed);
		// Puts back state earlier tests change: a pause sets timeScale to 0, Splash sets
		// sleepTimeout, Exit sets quit.
		Time.timeScale = 1;
		Screen.sleepTimeout = 0;
		Engine.quit = false;
		Program.Register ();
	}

	static void Load (string scene)
	{
		SceneManager.LoadScene (scene);
		// One frame runs so the new scene's first-frame setup is done before any assertion.
		Engine.Frame (Program.Step);
	}

	static void Run (params string [] commands)
	{
		foreach (var command in commands)
			Program.Command (command);
	}

	/// <summary>
	/// The text must end a printed line, so a line that only starts with it does not match, though
	/// a longer line ending with it does.
	/// </summary>
	bool Printed (string line) => _printed.ToString ().Contains (line + Environment.NewLine);
	static GameObject Find (string name) => GameObject.Find (name);
	/// <summary>
	/// Text first, else the Image's sprite name; a missing object throws.
	/// </summary>
	static string Shown (string name) => Find (name).GetComponent<Text> ()?.text ?? Find (name).GetComponent<Image> ().sprite.name;
	static Transform Player => GameObject.FindGameObjectWithTag ("Player").transform;
	static Animator Dragon => GameObject.FindGameObjectWithTag ("Dragon").GetComponent<Animator> ();
	/// <summary>
	/// Enemies are told apart by x, -4 and 4 at start, so { 4 } means the one at -4 is gone.
	/// </summary>
	static float [] Enemies => Engine.objects.Where (o => o.tag == "Enemy").Select (o => o.transform.position.x).ToArray ();

	[Fact]
	public void SplashKeepsTheScreenAwakeAndOpensTheMenuAfterSevenSeconds ()
	{
		Load ("Splash");
		// 6.9 s is 345 frames and 0.2 more makes 355, on either side of the seven-second
		// (350-frame) switch.
		Run ("wait 6.9");
		Assert.Equal ("Splash", Engine.scene);
		Assert.Equal (SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.True (Printed ("resolution: 1280x720 full screen"));
		Run ("wait 0.2");
		Assert.Equal ("Main Menu", Engine.scene);
	}

	[Fact]
	public void MenuOpensWithItsBannerAndTheSavedSoundSetting ()
	{
		// Settings are written as name=value lines before the scene reads them.
		File.WriteAllText (PlayerPrefs.file, "Sound=0");
		Load ("Main Menu");
		Assert.Equal ("sound off", Shown ("Sound"));
		Assert.Equal (0, AudioListener.volume);
		Assert.True (Printed ("ad: top banner") && Printed ("resolution: 1280x720 full screen"));
	}

	[Fact]
	public void PlayShowsLoadingAndLoadsTheGameplay ()
	{
		Load ("Main Menu");
		// Sent straight to the object with no frame run, so the loading label is checked before
		// the scene changes; the wait that follows is one frame.
		Find ("Main Menu").SendMessage ("OnPlay");
		Assert.True (Printed ("sound: click"));
		Assert.Equal ("Loading...", Shown ("Loading"));
		Run ("wait 0.02");
		Assert.Equal ("Gameplay", Engine.scene);
	}

	[Fact]
	public void SoundTurnsOffAtOnceAndStaysOffAtTheNextStart ()
	{
		Load ("Main Menu");
		Run ("press OnSound");
		Assert.Equal ("sound off", Shown ("Sound"));
		Assert.Equal (0, AudioListener.volume);
		Run ("press Exit");
		var saved = PlayerPrefs.file;
		PlayerPrefs.file = saved; 													// The next start reads the file
		Load ("Main Menu");
		Assert.Equal ("sound off", Shown ("Sound"));
	}

	[Fact]
	public void MoreGamesOpensTheStore ()
	{
		Load ("Main Menu");
		Run ("press MoreGames");
		Assert.True (Printed ("open URL: https://play.google.com/store/apps/developer?id=Sample%20Developer&hl=en"));
	}

	[Fact]
	public void ExitEndsTheGame ()
	{
		Load ("Main Menu");
		Run ("press Exit");
		Assert.True (Engine.quit && Printed ("quit"));
	}

	[Fact]
	public void GameplayOpensWithScoreZeroTheSavedBestHelpAndBanner ()
	{
		File.WriteAllText (PlayerPrefs.file, "highscorePos=15");
		Load ("Gameplay");
		Assert.Equal ("0", Shown ("Score"));
		Assert.Equal ("15", Shown ("Best Score"));
		Assert.NotNull (Find ("Help"));
		Assert.True (Printed ("ad: bottom banner") && Printed ("snapshot: environment playing") && Printed ("snapshot: player playing"));
	}

	[Fact]
	public void HelpShowsOnlyTheFirstTime ()
	{
		Load ("Gameplay");
		// The reload from OnRestart must come up without the Help picture the first load showed.
		Run ("press OnRestart");
		Assert.Null (Find ("Help"));
	}

	[Fact]
	public void DragTurnsThePlayerAndItGlidesAlongItsHeading ()
	{
		Load ("Gameplay");
		// A delta of 30 on each of 50 frames turns the heading to between 10 and 90 degrees; the
		// second after must carry the player over 0.5 along both x and z.
		Run ("drag 30 0 1");
		Assert.InRange (Player.eulerAngles.y, 10, 90);
		var before = Player.position;
		Run ("wait 1");
		Assert.True (Player.position.x > before.x + 0.5f && Player.position.z > before.z + 0.5f);
		// Narrows the Y limits to -30 to 30 before the vertical drags.
		Program.Set (GameObject.FindGameObjectWithTag ("Player Container").GetComponent<PlayerOrbit> (), "_minY", -30f, "_maxY", 30f);
		Run ("drag 0 -20 0.5", "wait 0.02", "drag 0 1 0.2"); 								// Nose up, let go, then a little down
		Assert.True (Player.forward.y > 0);
	}

	[Fact]
	public void TappedEnemyIsBurntAndScoresANewBest ()
	{
		Load ("Gameplay");
		Run ("tap 551 338", "wait 2");
		Assert.True (Printed ("sound: fire"));
		Assert.Equal (new [] { 4f }, Enemies);
		// One kill scores 5; with no saved best, the best becomes 5 and is saved.
		Assert.Equal ("5", Shown ("Score"));
		Assert.Equal ("5", Shown ("Best Score"));
		Assert.Equal (5, PlayerPrefs.GetInt ("highscorePos"));
	}

	[Fact]
	public void BestScoreStaysUntilBeaten ()
	{
		File.WriteAllText (PlayerPrefs.file, "highscorePos=20");
		Load ("Gameplay");
		Run ("tap 551 338", "wait 2");
		Assert.Equal ("5", Shown ("Score"));
		Assert.Equal ("20", Shown ("Best Score"));
		Assert.Equal (20, PlayerPrefs.GetInt ("highscorePos"));
	}

	[Fact]
	public void StrongerEnemyTakesTwoHits ()
	{
		Load ("Gameplay");
		// The first enemy, at x -4, gets 20 health, so one hit leaves 20 - 10 = 10 and the second
		// brings it to 0.
		Program.Set (Engine.objects.First (o => o.tag == "Enemy").GetComponent<Damagehandler> (), "_health", 20f);
		Run ("tap 551 338", "wait 2");
		Assert.Equal (2, Enemies.Length);
		Assert.Equal ("0", Shown ("Score"));
		Run ("tap 551 338", "wait 2");
		Assert.Equal (new [] { 4f }, Enemies);
		Assert.Equal ("5", Shown ("Score"));
	}

	[Fact]
	public void TapOnTheSkyOrTheGroundFiresNothing ()
	{
		Load ("Gameplay");
		Run ("tap 640 600", "tap 640 100", "wait 2");
		Assert.False (Printed ("sound: fire"));
		Assert.Equal (2, Enemies.Length);
	}

	[Fact]
	public void NoSecondFireUntilTheFireballIsThrown ()
	{
		Load ("Gameplay");
		// The second tap comes while the first fireball is in flight and has no effect, so only
		// one enemy dies; a later tap kills the other, 5 + 5 = 10.
		Run ("tap 551 338", "tap 729 338", "wait 2");
		Assert.Equal (new [] { 4f }, Enemies);
		Run ("tap 729 338", "wait 2");
		Assert.Empty (Enemies);
		Assert.Equal ("10", Shown ("Score"));
	}

	[Fact]
	public void EnemyShotShrinksTheHealthBar ()
	{
		Load ("Gameplay");
		// Enough time for one enemy shot: 100 - 40 leaves 0.6 of the bar, and the game goes on.
		Run ("wait 11.5");
		Assert.Equal (0.6f, Find ("Health").transform.localScale.x, 3);
		Assert.Null (Find ("Game Over"));
	}

	[Fact]
	public void ThirdShotEndsTheGameShowingTheScoreAndSavingSettings ()
	{
		File.WriteAllText (PlayerPrefs.file, "highscorePos=30");
		Load ("Gameplay");
		// Three shots of 40 take 120 from 100 health, ending the game with the one kill's 5 as
		// final score.
		Run ("tap 551 338", "wait 15");
		Assert.Null (GameObject.FindGameObjectWithTag ("Player Container"));
		Assert.Equal ("5", Shown ("Final Score"));
		Assert.True (Printed ("ad: interstitial"));
		Assert.Contains ("Help=1", File.ReadAllText (PlayerPrefs.file));
	}

	[Fact]
	public void DiveIntoTheLakeKillsThePlayer ()
	{
		Load ("Gameplay");
		var dragon = Dragon;
		// The positive vertical drag is the opposite of the nose-up drag in the drag test and
		// takes the player down into the lake.
		Run ("wait 5", "drag 0 40 3");
		Assert.True (Printed ("sound: death") && Printed ("sound: splash"));
		Assert.True (dragon.GetCurrentAnimatorStateInfo (0).IsName ("Death"));
		Assert.True (Engine.objects.First (o => o.name == "Player Container").GetComponent<Rigidbody> ().useGravity);
		Assert.NotNull (Find ("Game Over"));
	}

	[Fact]
	public void LakeContactKillsOnlyWhileGlidingAndStopsTheMusic ()
	{
		Load ("Gameplay");
		// With the trigger off, the same dive makes no death until the Glide bool is set by hand.
		Find ("Lake").GetComponent<Collider> ().isTrigger = false;
		var dragon = Dragon;
		Run ("wait 5", "drag 0 40 3");
		Assert.False (Printed ("sound: death"));
		dragon.SetBool (Animator.StringToHash ("Glide"), true);
		Run ("wait 0.1");
		Assert.True (Printed ("sound: death") && Printed ("sound stopped: music"));
		Assert.NotNull (Find ("Game Over"));
	}

	[Fact]
	public void FallingEndsWhenTheGroundIsNear ()
	{
		Load ("Gameplay");
		var dragon = Dragon;
		// Setting the animator values by hand starts a fall without flying the dragon down.
		dragon.SetBool (Animator.StringToHash ("Falling"), true);
		dragon.SetFloat (Animator.StringToHash ("Altitude Decrease"), 5);
		Run ("wait 1");
		Assert.True (Printed ("sound: landing"));
		Assert.True (dragon.GetCurrentAnimatorStateInfo (0).IsName ("Landing Position"));
		Assert.False (dragon.GetBool (Animator.StringToHash ("Falling")));
	}

	[Fact]
	public void PauseStopsTimeAndResumeGoesOn ()
	{
		Load ("Gameplay");
		Run ("press OnPause", "wait 1");
		var at = Player.position;
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("pause dialog", Shown ("Pause"));
		Assert.True (Printed ("ad: video") && Printed ("snapshot: environment paused") && Printed ("snapshot: player paused"));
		Run ("wait 1");
		// Frames still run with timeScale 0, yet the player must not move at all.
		Assert.True (Player.position == at);
		Run ("press OnResume", "wait 1");
		Assert.Null (Find ("Pause"));
		Assert.True (Player.position.z > at.z + 2);
	}

	[Fact]
	public void RestartReloadsTheGameplayAndMainMenuLoadsTheMenu ()
	{
		Load ("Gameplay");
		// Restarting from the paused state must bring timeScale back to 1, with score 0 and both
		// enemies back.
		Run ("tap 551 338", "wait 2", "press OnPause", "press OnRestart");
		Assert.Equal ("0", Shown ("Score"));
		Assert.Equal (2, Enemies.Length);
		Assert.Equal (1, Time.timeScale);
		Run ("press OnMainMenu");
		Assert.Equal ("Main Menu", Engine.scene);
	}

	[Fact]
	public void HelpOpensAndCloses ()
	{
		Load ("Gameplay");
		// Closes the Help that the first load shows; OnHelp then opens it again.
		Run ("press OnHelpClick");
		Assert.Null (Find ("Help"));
		Run ("press OnHelp");
		Assert.Equal ("help dialog", Shown ("Help"));
	}
}
