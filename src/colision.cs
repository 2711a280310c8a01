/*
 * Remembers the last container-tagged trigger the player entered. Pressing E forwards it to
 * Item_Controller.interact, but only at normal time scale, so nothing fires while a letter has
 * time frozen.
 */
using UnityEngine;

public class colision : MonoBehaviour {
	private GameObject collision;
	private Item_Controller ItemController;
	

	void Start(){
		ItemController = GameObject.Find ("Itens_Controller").GetComponent<Item_Controller> ();
	}

	void Update(){
		if (collision != null) {
			if (Time.timeScale == 1){
				if (Input.GetKeyDown (KeyCode.E)) {
					ItemController.interact (collision.gameObject);
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.tag == "container") {
			collision = coll.gameObject;
			Debug.Log(coll.gameObject.name );
		}

		
	}

	void OnTriggerExit2D(Collider2D coll){
		// Entering a second container replaces the first, and leaving only clears the one stored.
		if (coll.gameObject == collision) {
			collision = null;
		}
	}
}
