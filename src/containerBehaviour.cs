/*
 * Gives a container a cooldown: verifyCOntainer succeeds only when the timer is out, then restarts
 * it at resetTime. The timer starts at zero, so the first check succeeds.
 */
using UnityEngine;

public class containerBehaviour : MonoBehaviour {
	private float timer;
	public float resetTime = 30;

	void Start(){

	}
	void Update(){
		if(timer > 0){
			timer -= Time.deltaTime;
		}
	}

	public bool verifyCOntainer(){
		if (timer <= 0) {
			timer = resetTime;
			return true;
		} else {
			return false;
		}

	}
}
