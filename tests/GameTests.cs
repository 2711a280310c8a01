/*
 * Drives Program.Run with a TextReader fed by each test's iterator, so every yield hands the host
 * one line, and the code after it runs only once that line has been played and reported.
 * Assertions read new output through Printed and the scripts' public fields through
 * GameObject.Find, which sees only active objects. Each frame lasts 0.02 s of game time at time
 * scale 1, so "wait 50" is one second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one game at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the console host's line handling, on the scenes it builds. A test's steps
/// run between the lines it feeds, where they read what was printed and the scripts' public state.
/// </summary>
public class GameTests {
	/// <summary>
	/// One writer per test instance; mark is how much of it Printed has already returned.
	/// </summary>
	readonly StringWriter output = new StringWriter ();
	int mark;

	class Lines : TextReader {
		readonly IEnumerator<string> lines;

		public Lines(IEnumerable<string> lines){
			this.lines = lines.GetEnumerator ();
		}

		public override string ReadLine(){
			// MoveNext resumes the test's iterator up to its next line; null at the end stops
			// Run's loop.
			return lines.MoveNext () ? lines.Current : null;
		}
	}

	void Play(IEnumerable<string> lines){
		Program.Run (new Lines (lines), output);
	}

	/// <summary>
	/// What the game printed since the last call.
	/// </summary>
	string Printed(){
		string all = output.ToString ();
		string since = all.Substring (mark);
		mark = all.Length;
		return since;
	}

	static GameObject Find(string name){
		return GameObject.Find (name);
	}

	static Item_Controller Items { get { return Find ("Itens_Controller").GetComponent<Item_Controller> (); } }

	static void MoveTo(string who, string where){
		Find (who).transform.position = Find (where).transform.position;
	}

	/// <summary>
	/// Moves the mouse onto a letter of the board and clicks it.
	/// </summary>
	static string[] Pick(char letter){
		// The board is centred on the camera, and the camera maps screen (x, y) to its own
		// position plus ((x - 400) / 100, (y - 300) / 100). Index i therefore gives world x -2.5 +
		// 0.5 i and y one unit up, which lands on the letter: R, index 10, is clicked at 650.
		return new[] { "mouse " + (150 + 50 * Program.Letters.IndexOf (letter)) + " 400", "click" };
	}

	[Fact]
	public void AKeyLeavesTheIntro(){
		Play (Steps ());
		IEnumerable<string> Steps(){
			yield return "wait 5";
			Assert.DoesNotContain ("scene main", Printed ());
			// Reporting follows the scene load at the end of the frame, so the E line's own output
			// shows the new scene.
			yield return "E";
			Assert.Contains ("scene main", Printed ());
		}
	}

	[Fact]
	public void WalkingMovesThePlayerAndTheCamera(){
		Play (Steps ());
		IEnumerable<string> Steps(){
			yield return "E";
			// D is held for 30 frames, 0.6 s; only the first digits of the new x are checked.
			yield return "D 30";
			Transform player = Find ("Player").transform;
			Animator flags = player.GetComponent<Animator> ();
			Assert.Contains ("Player at (0.9", Printed ());
			Assert.True (flags.GetBool ("right"));
			yield return "A 2";
			Assert.True (flags.GetBool ("left"));
			Assert.False (flags.GetBool ("right"));
			Assert.Equal (180, player.eulerAngles.y);
			yield return "wait 1";
			Assert.True (flags.GetBool ("idleleft"));
			yield return "UpArrow";
			Assert.True (flags.GetBool ("walk"));
			Vector3 camera = Camera.main.transform.position;
			// The camera is expected on the player in x and y while keeping its z of -10.
			Assert.Equal ((player.position.x, player.position.y, -10f), (camera.x, camera.y, camera.z));
		}
	}

	[Fact]
	public void SearchingFindsAPlanchetteOrNothingThenWaits(){
		Play (Steps ());
		IEnumerable<string> Steps(){
			yield return "E";
			MoveTo ("Player", "armario");
			yield return "E";
			string first = Printed ();
			// Searching is random, so both outcomes are accepted and the count is checked against
			// whichever came.
			bool found = first.Contains ("charText: A new planchette!");
			Assert.True (found || first.Contains ("charText: Nothing here!"));
			Assert.Equal (found ? 4 : 3, Items.paletas);
			// After 1.2 s, the same container is still expected to give nothing.
			yield return "wait 60";
			yield return "E";
			Assert.Contains ("charText: Nothing here!", Printed ());
			Assert.Equal (found ? 4 : 3, Items.paletas);
		}
	}

	[Fact]
	public void PlanchettesNeverPassEleven(){
		Play (Steps ());
		IEnumerable<string> Steps(){
			yield return "E";
			MoveTo ("Player", "armario");
			// Zeroing resetTime lets each of the 60 presses search again; the count must stay at
			// 11 even when a planchette is announced.
			Find ("armario").GetComponent<containerBehaviour> ().resetTime = 0;
			Items.paletas = 11;
			for (int i = 0; i < 60; i++)
				yield return "E";
			Assert.Contains ("charText: A new planchette!", Printed ());
			Assert.Equal (11, Items.paletas);
		}
	}

	[Fact]
	public void ALetterShowsItsKeyAndTheBearGivesTheLast(){
		Play (Steps ());
		IEnumerable<string> Steps(){
			yield return "E";
			MoveTo ("Player", "carta1");
			yield return "E";
			string opened = Printed ();
			Assert.Contains ("letter shown at", opened);
			Assert.Contains ("letterText: The lights are weak.", opened);
			Assert.Contains ("Imgchave1 shown at", opened);
			yield return "wait 50";
			// Fifty frames with the letter open, one second, must print no timer text.
			Assert.DoesNotContain ("timeText", Printed ());
			yield return "click";
			string closed = Printed ();
			Assert.Contains ("letter hidden", closed);
			Assert.Contains ("charText: A key! I bet there`s a door somewhere!", closed);
			MoveTo ("Player", "urso");
			yield return "E";
			string bear = Printed ();
			Assert.Contains ("Imgchave4 shown at", bear);
			Assert.Contains ("urso gone", bear);
		}
	}

	[Fact]
	public void TheDoorOpensWithFourKeys(){
		Play (Steps ());
		IEnumerable<string> Steps(){
			yield return "E";
			MoveTo ("Player", "porta");
			yield return "E";
			Assert.Contains ("charText: Strange... This door needs four keys!", Printed ());
			foreach (string letter in new[] { "carta1", "carta2", "carta3" }) {
				MoveTo ("Player", letter);
				yield return "E";
				yield return "click";
			}
			MoveTo ("Player", "urso");
			yield return "E";
			MoveTo ("Player", "porta");
			yield return "E";
			// Waits 2.6 s before expecting the win screen.
			yield return "wait 130";
			Assert.Contains ("gameWon shown at", Printed ());
			yield return "click";
			Assert.Contains ("scene intro_press", Printed ());
		}
	}

	[Fact]
	public void TouchingGhostsStartARitual(){
		Play (Steps ());
		IEnumerable<string> Steps(){
			yield return "E";
			// Putting ghost2 on ghost1 makes their boxes overlap, so the next frame's trigger pass
			// starts the ritual at ghost1's place.
			MoveTo ("ghost2", "ghost1");
			yield return "wait 1";
			string started = Printed ();
			Assert.Contains ("ritualAnimation shown at (-6.00, -3.00)", started);
			Assert.Contains ("charText: A ritual has been started! I need to stop it!", started);
			Assert.Contains ("text: Tempo restante: 35.00", started);
			Assert.Contains ("Tension = 1.6", started);
		}
	}

	[Fact]
	public void ARitualLeftAloneGrowsThenEndsTheGame(){
		Play (Steps ());
		IEnumerable<string> Steps(){
			yield return "E";
			MoveTo ("ghost2", "ghost1");
			yield return "wait 1";
			// After 1091 frames of waiting, 21.82 s, the ritual has not grown; 20 more frames, 0.4
			// s, must grow it, and 760 more, 15.2 s, must end the game.
			yield return "wait 1090";
			Assert.DoesNotContain ("ritualAnimation2", Printed ());
			yield return "wait 20";
			string grown = Printed ();
			Assert.Contains ("ritualAnimation hidden", grown);
			Assert.Contains ("ritualAnimation2 shown at (-6.00, -3.00)", grown);
			Assert.Contains ("Tension = 2.6", grown);
			yield return "wait 760";
			string lost = Printed ();
			Assert.Contains ("ritualResolvido plays", lost);
			Assert.Contains ("Tension = 3", lost);
			Assert.Contains ("gameOver shown at", lost);
			yield return "click";
			Assert.Contains ("scene intro_press", Printed ());
		}
	}

	[Fact]
	public void SpellingTheWordStopsTheRitual(){
		Play (Steps ());
		IEnumerable<string> Steps(){
			yield return "E";
			MoveTo ("ghost2", "ghost1");
			MoveTo ("Player", "ghost1");
			yield return "wait 2";
			// With no planchettes the click must be refused; with one, it opens the board and uses
			// the planchette up.
			Items.paletas = 0;
			yield return "click";
			Assert.Contains ("charText: I need Planchettes to stop this ritual!", Printed ());
			Items.paletas = 1;
			yield return "click";
			Assert.Contains ("tabuleiro shown at", Printed ());
			Assert.Equal (0, Items.paletas);
			int shown = 0;
			// Find skips inactive objects, so the first palavraN_vazia found is the word on show,
			// and its index picks the spelling.
			while (Find ("palavra" + shown + "_vazia") == null)
				shown++;
			string word = new[] { "STOP", "GETOUT", "DISAPPEAR" } [shown];

			// A wrong letter after the first: its sound plays and the word goes on from the second.
			foreach (string step in Pick (word [0]))
				yield return step;
			foreach (string step in Pick ('R'))
				yield return step;
			Assert.Contains ("wrongAudio plays", Printed ());
			foreach (char letter in word.Substring (1)) {
				foreach (string step in Pick (letter))
					yield return step;
			}
			Assert.Contains ("palavra" + shown + "_preenchida shown at", Printed ());
			yield return "wait 70";
			string done = Printed ();
			Assert.Contains ("charText: Did it!", done);
			Assert.Contains ("tabuleiro hidden", done);
			Assert.Contains ("ritualAnimation hidden", done);
			Assert.Contains ("Tension = 3", done);

			// The next ritual has 0.7 s less.
			Find ("ghost2").transform.position = new Vector3 (3, -3, 0);
			yield return "wait 1";
			MoveTo ("ghost2", "ghost1");
			yield return "wait 1";
			Assert.Contains ("text: Tempo restante: 34.30", Printed ());
		}
	}

	[Fact]
	public void TheCountdownStopsWhileALetterIsOpen(){
		Play (Steps ());
		IEnumerable<string> Steps(){
			yield return "E";
			MoveTo ("ghost2", "ghost1");
			yield return "wait 1";
			MoveTo ("Player", "carta1");
			yield return "E";
			Assert.Contains ("letter shown at", Printed ());
			yield return "wait 50";
			Assert.DoesNotContain ("Tempo restante", Printed ());
			yield return "click";
			yield return "wait 50";
			Assert.Contains ("text: Tempo restante", Printed ());
		}
	}

	[Fact]
	public void GhostsWaitThenWanderOnALeash(){
		Play (Steps ());
		IEnumerable<string> Steps(){
			yield return "E";
			yield return "wait 290";
			// 290 frames, 5.8 s, without ghost1 moving from its start.
			Assert.Equal (-6, Find ("ghost1").transform.position.x);
			float farthest = 0;
			// 3000 frames, 60 s, measuring each ghost's largest x or y distance from where it was
			// built.
			for (int i = 0; i < 3000; i++) {
				yield return "wait 1";
				foreach ((string name, float x) in new[] { ("ghost1", -6f), ("ghost2", -4.5f) }) {
					Vector3 p = Find (name).transform.position;
					farthest = Math.Max (farthest, Math.Max (Math.Abs (p.x - x), Math.Abs (p.y + 3)));
				}
			}
			// A leg may run one frame past its 0.6 s.
			Assert.InRange (farthest, 0.5f, 2 * 0.6f + 0.05f);
		}
	}
}
