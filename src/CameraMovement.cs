/*
 * Each frame, moves this camera onto the object named Player, pulled back ten units on z.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {
	private Transform target;

	void Start(){
		target = GameObject.Find ("Player").transform;

	}

	void Update(){
		transform.position = target.position + new Vector3 (0,0,-10);
	}

}
