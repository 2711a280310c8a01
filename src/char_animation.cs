/*
 * Sets the player Animator's direction and idle flags from WASD, and mirrors the sprite when
 * facing left. When no key is held, the active direction flag becomes the matching idle flag, so
 * the last facing is kept.
 */
using UnityEngine;

public class char_animation : MonoBehaviour {
	private Animator move;
	
	void Start () {
		move = GetComponent<Animator> ();
	
	}
	
	void Update () {
		// A 180° y rotation mirrors the sprite for both walking left and idling left.
		if (move.GetBool ("left") || move.GetBool ("idleleft")) {
						transform.eulerAngles = new Vector3 (0, 180, 0);
		} else {
			transform.eulerAngles = new Vector3 (0, 0, 0);
		}


		// S is checked first, then W, D and A, so holding S with D shows "down".
		if (Input.GetKey (KeyCode.S)) {
						setFalseIdle ();
						move.SetBool ("down", true);
						move.SetBool ("up", false);
						move.SetBool ("left", false);
						move.SetBool ("right", false);
		} else if (Input.GetKey (KeyCode.W)) {
						setFalseIdle();
						move.SetBool ("down", false);
						move.SetBool ("up", true);
						move.SetBool ("left", false);
						move.SetBool ("right", false);
		} else if (Input.GetKey (KeyCode.D)) {
						setFalseIdle();
						move.SetBool ("down", false);
						move.SetBool ("up", false);
						move.SetBool ("left", false);
						move.SetBool ("right", true);
		} else if (Input.GetKey (KeyCode.A)) {
						setFalseIdle();
						move.SetBool ("down", false);
						move.SetBool ("up", false);
						move.SetBool ("left", true);
						move.SetBool ("right", false);
		} else {
			// With no key held, each set movement flag becomes the matching idle flag.
			if(move.GetBool("up")){
				move.SetBool("up", false);
				move.SetBool("idleup", true);
			}

			if(move.GetBool("left")){
				move.SetBool ("left", false);
				move.SetBool ("idleleft", true);
			}

			if(move.GetBool("right")){
				move.SetBool ("right", false);
				move.SetBool ("idleright", true);

			}

			if(move.GetBool("down")){
				move.SetBool ("down", false);
				move.SetBool ("idledown", true);
			}
				}
	}

	/// <summary>
	/// Clears every idle flag before a movement flag is set, so only one idle flag can remain set
	/// afterward.
	/// </summary>
	void setFalseIdle(){
		move.SetBool ("idleup", false);
		move.SetBool ("idleleft", false);
		move.SetBool ("idleright", false);
		move.SetBool ("idledown", false);
 	}

}
