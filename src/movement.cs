/*
 * Sets the Rigidbody2D velocity from WASD at the set speed. Later checks overwrite earlier ones,
 * so S beats W, and W beats A and D. With no key held, the velocity is left unchanged.
 */
using UnityEngine;

public class movement : MonoBehaviour {
	public float speed = 0;

	void Update () {
		if (Input.GetKey (KeyCode.D)) {
			GetComponent<Rigidbody2D>().velocity = Vector2.right * speed;
		}

		if (Input.GetKey (KeyCode.A)) {
			GetComponent<Rigidbody2D>().velocity = - Vector2.right * speed;
		}

		if (Input.GetKey (KeyCode.W)) {
			GetComponent<Rigidbody2D>().velocity = Vector2.up * speed;
		}

		if (Input.GetKey (KeyCode.S)) {
			GetComponent<Rigidbody2D>().velocity = - Vector2.up * speed;
		}

	}
}
