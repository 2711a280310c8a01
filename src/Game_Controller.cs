/*
 * Runs the ritual countdown and the two end states each frame. Update checks death first, then the
 * item controller's Win flag, then an active ritual on the puzzle controller. Either end state
 * fades to black and then waits for a click to reload the intro scene. Ghosts call startEvent to
 * begin a ritual, and PlayerBehaviour calls startMiniGame to open the puzzle. DestroyRitual runs
 * both when the puzzle is solved and when the countdown runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;
using FMOD.Studio;

public class Game_Controller : MonoBehaviour {
	private bool dead = false;
	private bool win = false;

	private Puzzle_Controller puzzle;
	private Item_Controller ItemController;

	public GameObject ritualAnimation;
	public GameObject ritualAnimation2;
	public GameObject blackTexture;
	public GameObject gameOver;
	public GameObject gameWon;
	public Text text;
	public Text timeText;

	/// <summary>
	/// Seconds a ritual may run. DestroyRitual lowers it by 0.7 each time, so 35 becomes 34.3 and
	/// then 33.6.
	/// </summary>
	private float timeLimit = 35.0f;
	private float counter;
	private Vector2 ritualPosition;
	private float alphaFadeValue;
	private float time = 0;

	public AudioSource ritualResolvido;

	public EventInstance musicEvent;
	private ParameterInstance musicIntensity;
	private StudioEventEmitter emitter;


	void Start () {
		puzzle = GameObject.Find ("Puzzle_Controller").GetComponent<Puzzle_Controller> ();
		ItemController = GameObject.Find ("Itens_Controller").GetComponent<Item_Controller> ();
		blackTexture.GetComponent<SpriteRenderer> ().color = new Color (0, 0, 0, 0);

		emitter = GetComponent<StudioEventEmitter>();
	}
	

	void Update () {
		// The clock runs at a twentieth of game time, so after 20 seconds it shows 01.00.
		time += Time.deltaTime * 0.05f;
		timeText.text = "0" + time.ToString("F2");
		if (dead) {
			// Clamp01 limits each step, not the total. At deltaTime/3 per frame, alpha passes 0.8
			// after about 2.4 seconds, and only then do the end screen and the click count.
			alphaFadeValue += Mathf.Clamp01 (Time.deltaTime / 3);
			blackTexture.GetComponent<SpriteRenderer> ().color = new Color (0, 0, 0, alphaFadeValue);
			if (alphaFadeValue > 0.8f) {
				if(Input.GetMouseButtonDown(0)){
					Application.LoadLevel("intro_press");
				}
				gameOver.SetActive (true);
			}

		}

		else if(ItemController.Win){
			alphaFadeValue += Mathf.Clamp01 (Time.deltaTime / 3);
			blackTexture.GetComponent<SpriteRenderer> ().color = new Color (0, 0, 0, alphaFadeValue);
			if(alphaFadeValue > 0.8f){
				if(Input.GetMouseButtonDown(0)){
					Application.LoadLevel("intro_press");
				}
				gameWon.SetActive(true);
			}
		}

		else if (puzzle.ritualOn) {
			if (!ItemController.onLetter) {
				text.text = "Tempo restante: " + (timeLimit - counter).ToString ("F2");
				counter += Time.deltaTime;
				emitter.SetParameter("Tension", 1.6f);
			}
			// From 22 seconds on, the first animation is swapped for the second at the stored
			// ritual position. The 22 does not shrink with timeLimit.
			if (counter > 22) {
					ritualAnimation.SetActive (false);
					ritualAnimation2.transform.position = ritualPosition;
					ritualAnimation2.SetActive (true);
					emitter.SetParameter("Tension", 2.6f);

				}

			if(counter > timeLimit){
				DestroyRitual();
				dead = true;
				Debug.Log("Game Over");
			}
		} else {
				// Outside a ritual the counter resets, so the next ritual gets the full limit.
				text.text = string.Empty;
				counter = 0;

		}
	}


	public void startEvent(Vector2 position){
		// Refused while a ritual or letter is already open, so only one ritual runs at a time.
		if (!puzzle.ritualOn && !ItemController.onLetter) {
				ritualAnimation.transform.position = position;
			ritualPosition = position;
				ritualAnimation.SetActive (true);
				puzzle.ritualOn = true;
			ItemController.send_Longer_Messenge ("A ritual has been started! I need to stop it!");

		}
	}

	public void DestroyRitual(){
		ritualAnimation.SetActive (false);
		ritualAnimation2.SetActive (false);
		timeLimit = timeLimit - 0.7f;
		emitter.SetParameter("Tension", 3.0f);
		ritualResolvido.Play ();
	}

	public void startMiniGame(){
		if (!puzzle.onPuzzle) {
				puzzle.begin_puzzle();
		}

	}
	
}
