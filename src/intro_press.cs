/*
 * While any key or mouse button is held, loads the main scene.
 */
using UnityEngine;
using UnityEngine.UI;

 public class intro_press : MonoBehaviour {
	void Update () {
		if(Input.anyKey){
			Debug.Log("DIGITOU!!!!!!!!");
			Application.LoadLevel("main");
		}
	}
 }
