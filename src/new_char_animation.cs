/*
 * Sets the Animator's "walk" flag while any arrow key is held and clears it otherwise.
 */
using UnityEngine;

public class new_char_animation : MonoBehaviour {
	private Animator move;
	
	void Start () {
		move = GetComponent<Animator> ();
	
	}
	
	void Update () {
		if(Input.GetKey(KeyCode.UpArrow)||Input.GetKey(KeyCode.DownArrow)||Input.GetKey(KeyCode.RightArrow)||Input.GetKey(KeyCode.LeftArrow)) {
			move.SetBool("walk",true);

		}
		else {move.SetBool("walk",false);}
	
	}
}
