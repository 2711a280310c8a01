/*
 * Casts a line between two transforms against the container layer each frame. It sets interact
 * while the line hits something, and E destroys whatever the line hit.
 */
using UnityEngine;

public class char_action : MonoBehaviour {
	public bool interact = false;

	public Transform lineStart;
	public Transform lineEnd;
	RaycastHit2D whatIhit;

	void Update () {
		Raycasting ();
	
	}

	void Raycasting(){
		Debug.DrawLine (lineStart.position, lineEnd.position, Color.red);

		if (Physics2D.Linecast (lineStart.position, lineEnd.position, 1 << LayerMask.NameToLayer ("container"))) {
			// The line is cast again to keep the hit itself, using the same points and mask as the
			// check above.
			whatIhit = Physics2D.Linecast (lineStart.position, lineEnd.position, 1 << LayerMask.NameToLayer ("container"));
			interact = true;
		} else {
			interact = false;
		}

		if(Input.GetKeyDown(KeyCode.E) && interact){
			Destroy(whatIhit.collider.gameObject);
		}
			
	}
}
