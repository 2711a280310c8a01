/*
 * Makes a ghost wait timeToStart seconds and then wander in the four axis directions, picking a
 * new one every 0.6 seconds. The choice leans back toward the spawn point once the ghost has
 * strayed more than maxDistance on that axis. Animator flags and a 180° turn show which way it
 * faces. Touching another ghost-tagged trigger asks the game controller to start a ritual at this
 * ghost's position.
 */
using UnityEngine;

public class GhostBehaviour : MonoBehaviour {

	private Vector2 direction = new Vector2 (0, 0);
	private float timeToChangeDirection;
	private Animator animator;
	private Game_Controller GameController;
	private float maxDistance = 0.6f;
	public float timeToStart = 6;

	private Vector2 start_position;
	private float timeTracker;


	public void Start(){
		GameController = GameObject.Find ("Game_Controller").GetComponent<Game_Controller> ();
		animator = transform.GetComponent<Animator> ();
		ChangeDirection ();
		start_position =  transform.position;
	}

	public void Update () {

		if (timeTracker < timeToStart) {
			Debug.Log(timeToStart);
			timeTracker += Time.deltaTime;
		} else {
			
			timeToChangeDirection -= Time.deltaTime;
			if (timeToChangeDirection <= 0) {
				ChangeDirection ();
			}
	
			GetComponent<Rigidbody2D> ().velocity = direction;

		}
	
	}

	void ChangeDirection(){
		// maxDistance is reused here as the number of seconds until the next turn.
		timeToChangeDirection = maxDistance;
		// Clears the old direction flag. Leaving "left" undoes the 180° turn made in turn_left, so
		// facing never builds up.
		if (animator.GetBool ("up")) {
			animator.SetBool ("up", false);
		} else if (animator.GetBool ("left")) {
			animator.SetBool ("left", false);
			transform.Rotate (0, 180, 0);
		} else if (animator.GetBool ("down")) {
			animator.SetBool ("down", false);
		} else if (animator.GetBool ("right")) {
			animator.SetBool ("right", false);
		}
		escolhe_direcao ();
	}

	void escolhe_direcao(){
		float distancia_x = start_position.x - transform.position.x;
		float distancia_y = start_position.y - transform.position.y;
		// Random.Range with ints excludes 4, giving 0 to 3. Example: case 0 with distancia_x =
		// -0.8 means the ghost is 0.8 right of its start, so it turns left, back toward the start.
		switch (Random.Range (0, 4)) {
		case 0:
			if(distancia_x < -maxDistance){
				turn_left ();
			}else{
				turn_right();
			}
			break;
		case 1:
			if(distancia_x > maxDistance){
				turn_right ();
			}else{
				turn_left();
			}
			break;
		case 2:
			if(distancia_y < -maxDistance){
				turn_down ();
			}else{
				turn_up();
			}
			break;
		case 3:
			if(distancia_y > maxDistance){
				turn_up ();
			}else{
				turn_down();
			}
			break;
		default:
			escolhe_direcao();
			break;


		}
	}

	void turn_left(){
		animator.SetBool ("left", true);
		direction = new Vector2 (-1, 0);
		transform.Rotate (0, 180, 0);
	}
	void turn_right(){
		animator.SetBool ("right", true);
		direction = new Vector2 (1, 0);
	}
	void turn_up(){
		animator.SetBool ("up", true);
		direction = new Vector2 (0, 1);}
	void turn_down(){
		animator.SetBool ("down", true);
		direction = new Vector2 (0, -1);
	}

	void OnTriggerEnter2D(Collider2D coll) {

		if (coll.gameObject.tag == "ghost") {
				GameController.startEvent (transform.position);
			Debug.Log("colidiu" );
		}

		
	}
}
