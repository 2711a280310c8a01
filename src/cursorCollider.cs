/*
 * Tracks which letter-tagged trigger the puzzle cursor is over, using the object's name as the
 * letter, and sends it to the puzzle on a left click.
 */
using UnityEngine;

public class cursorCollider : MonoBehaviour {

	private Puzzle_Controller puzzle;
	private bool onLetter = false;
	private string letter;
	
	void Start () {
		puzzle = GameObject.Find("Puzzle_Controller").GetComponent<Puzzle_Controller>();
	}
	

	void Update () {
		if ((Input.GetMouseButtonDown(0)) && onLetter) {
				Debug.Log ("clickou " + letter);
				puzzle.submmitLetter (letter);
		}

	}


	void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.tag == "letter") {
			onLetter = true;
			letter = coll.gameObject.name;
			Debug.Log("got " + letter);
		}
	}

	void OnTriggerExit2D(Collider2D coll){
		// Only leaving the stored letter clears it, so entering an overlapping letter keeps the
		// newer one.
		if (coll.gameObject.name == letter) {
			onLetter = false;
			letter = string.Empty;
		} 
	}
}
