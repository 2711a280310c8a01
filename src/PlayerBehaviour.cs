/*
 * Lets the player stop a ritual. Entering a ritual-tagged trigger arms onRitual and shows a
 * tutorial once, and leaving it disarms onRitual. A click or E while armed spends one planchette
 * and asks the game controller to open the letter puzzle.
 */
using UnityEngine;

public class PlayerBehaviour : MonoBehaviour {

	private Game_Controller GameController;
	private Item_Controller ItemController;
	private Puzzle_Controller puzzle;

	private bool ritualTutorial = false;
	private bool onRitual = false;

	void Start () {
		GameController = GameObject.Find ("Game_Controller").GetComponent<Game_Controller> ();
		ItemController = GameObject.Find ("Itens_Controller").GetComponent<Item_Controller> ();
		puzzle = GameObject.Find ("Puzzle_Controller").GetComponent<Puzzle_Controller> ();
	}
	

	void Update () {
		// While the board is open a click picks a letter, even after walking back into the area.
		if(onRitual && !puzzle.onPuzzle){
			if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.E)){
				// onRitual is cleared after spending, so one click cannot spend a second
				// planchette.
				if(ItemController.paletas > 0){
					ItemController.paletas--;
					GameController.startMiniGame();
					onRitual = false;
				}
				else{
					ItemController.send_Messenge("I need Planchettes to stop this ritual!");
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.tag == "ritual") {
				onRitual = true;
				// The tutorial text appears only on the first ritual entered.
				if (!ritualTutorial) {
						ItemController.send_Longer_Messenge ("Click with the left mouse button to stop the ritual!");
						ritualTutorial = true;
				}
		}
	}

	void OnTriggerExit2D(Collider2D coll){
		Debug.Log(coll.gameObject.tag);
		if (coll.gameObject.tag == "ritual") {
			onRitual = false;
		} 
	}
}
