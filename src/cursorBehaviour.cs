/*
 * Hides the system cursor and moves this object to the mouse's world position. Setting z to the
 * distance from the camera keeps the object's own depth.
 */
using UnityEngine;

public class cursorBehaviour : MonoBehaviour {
	
	void Start () {
		Cursor.visible = false;
	}
	
	void Update () {
		Vector3 MousePosition = Input.mousePosition;

		MousePosition.z = transform.position.z - Camera.main.transform.position.z;

		transform.position = Camera.main.ScreenToWorldPoint (MousePosition);
	}
}
