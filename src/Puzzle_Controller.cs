/*
 * Runs the spirit-board puzzle that stops a ritual. begin_puzzle shows the board and cursor and
 * picks one of three words at random. submmitLetter checks each clicked letter against the next
 * expected one. Finishing the word shows the filled version, and 1.3 seconds later the board
 * closes, ritualOn is cleared and Game_Controller.DestroyRitual runs. ritualOn is set by
 * Game_Controller.startEvent and read by it each frame.
 */
using UnityEngine;
using System.Collections;

public class Puzzle_Controller : MonoBehaviour {

	private string[] letters0 = { "S", "T", "O", "P", };//STOP
	private string[] letters1 = { "G", "E", "T", "O", "U", "T"};//GETOUT
	private string[] letters2 = { "D", "I", "S", "A", "P", "P", "E", "A", "R"};//DISAPPEAR

	public GameObject tabuleiro;
	public GameObject cursor;
	public Item_Controller ItemController;
	private Game_Controller gameController;

	public GameObject palavra0_vazia;
	public GameObject palavra0_preenchida;

	public GameObject palavra1_vazia;
	public GameObject palavra1_preenchida;

	public GameObject palavra2_vazia;
	public GameObject palavra2_preenchida;

	public AudioSource wrongAudio;
	public AudioSource rightAudio;

	private string[] CurrentArray;
	private int ArrayPointer;//int que aumenta conforme o gamer for descobrindo a palavra correta
	public bool onPuzzle = false;//acontecendo puzzle?
	public bool ritualOn = false;//acontecendo ritual?
	private int currentPuzzle;
	
	private  bool tutorialOn = true;
	

	void Start () {
		gameController = GameObject.Find ("Game_Controller").GetComponent<Game_Controller>();
	}
	
	// Update is called once per frame
	void Update () {

	
	}

	public void begin_puzzle(){
		tabuleiro.SetActive (true);
		cursor.SetActive (true);
		// The pointer restarts at zero, and the filled words from the last solve are hidden before
		// a new word is chosen.
		ArrayPointer = 0;
		onPuzzle = true;
		palavra0_preenchida.SetActive (false);
		palavra2_preenchida.SetActive (false);
		palavra1_preenchida.SetActive (false);
		choose_puzzle ();

		if (tutorialOn) {
			ItemController.send_Longer_Messenge ("I think i need to choose the right letters to form this sentence...");
			tutorialOn = false;
		}

	}

	void choose_puzzle(){
		// Integer Random.Range excludes 3, so this picks 0, 1 or 2.
		currentPuzzle = Random.Range (0, 3);
		switch (currentPuzzle) {
		case 0:
			CurrentArray = letters0;
			palavra0_vazia.SetActive(true);
			break;
		case 1:
			CurrentArray = letters1;
			palavra1_vazia.SetActive(true);
			break;
		case 2:
			CurrentArray = letters2;
			palavra2_vazia.SetActive(true);
			break;
		default:
			choose_puzzle();
			break;

		
		}
	}

	public void submmitLetter(string letter){
		// The length check blocks clicks during the 1.3 second delay after a solve. A wrong letter
		// plays a sound but keeps progress. For example, DISAPPEAR needs nine correct clicks, and
		// "A" is expected when the pointer is 3.
		if (onPuzzle && ArrayPointer < CurrentArray.Length) {
				Debug.Log (letter);
				if (letter == CurrentArray [ArrayPointer]) {
						ArrayPointer++;
						rightAudio.Play ();
						if (ArrayPointer >= CurrentArray.Length) {
								Sinaliza_vitoria ();
						}
				} else {
						wrongAudio.Play ();
				}
		}
	}

	void Sinaliza_vitoria(){
		switch (currentPuzzle) {
		case 0:
			palavra0_vazia.SetActive(false);
			palavra0_preenchida.SetActive(true);
			break;
		case 1:
			palavra1_vazia.SetActive(false);
			palavra1_preenchida.SetActive(true);
			break;
		case 2:
			palavra2_vazia.SetActive(false);
			palavra2_preenchida.SetActive(true);
			break;
		}
		StartCoroutine (ganhar_puzzle ());
	}

	IEnumerator ganhar_puzzle2 () {
		
		float alpha = 1.0f;

		
		while (alpha >= 0.0f)
			
		{

			
			Renderer renderer = tabuleiro.GetComponent<Renderer>();

			
			Color c = renderer.material.color;

			c.a = alpha;

			renderer.material.color = c;

			yield return new WaitForSeconds(2.1f);
			
			alpha  -= 0.1f;

		}
		
		
	}

	/// <summary>
	/// Waits before closing so the filled word stays visible. It then clears the puzzle and ritual
	/// flags that the other scripts read.
	/// </summary>
	IEnumerator ganhar_puzzle () {
		yield return new WaitForSeconds (1.3f);
		ItemController.send_Messenge ("Did it!");
		Debug.Log ("vitória");
		ArrayPointer = 0;
		onPuzzle = false;
		tabuleiro.SetActive (false);
		cursor.SetActive (false);
		ritualOn = false;
		gameController.DestroyRitual ();

	}
}
