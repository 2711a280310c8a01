/*
 * Holds the player's message line, planchette count, key flags and the letter popup, and decides
 * what touching an object yields. Opening a letter freezes the game by setting timeScale to 0, and
 * Update restores it when the letter is dismissed. The door sets Win only when all four keys are
 * held, and Game_Controller reads that flag. Other objects are treated as containers that
 * sometimes give a planchette.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item_Controller : MonoBehaviour {
	public Text charText;
	public Text paletaText;
	public Text letterText;

	public GameObject letter;
	public GameObject Imgchave1;
	public GameObject Imgchave2;
	public GameObject Imgchave3;
	public GameObject Imgchave4;

	public int paletas = 3;

	private bool chave1 = false;
	private bool chave2 = false;
	private bool chave3 = false;
	private bool chave4 = false;
	public bool onLetter = false;
	public bool Win = false;
	private float textTimer;
	


	void Start(){
		charText.text = "Where am i? What are these things? I should try to stay safe until morning...";
		textTimer = 4.0f;

	}

	/// <summary>
	/// Dismissing a letter restores time and announces the key that came with it.
	/// </summary>
	void Update(){
		if (onLetter) {
			if (Input.GetMouseButtonDown (0) || Input.GetKeyDown(KeyCode.E)) {
				letterText.text = string.Empty;
				letter.SetActive (false);
				onLetter = false;
				Time.timeScale = 1.0f;
				send_Longer_Messenge("A key! I bet there`s a door somewhere!");

			}
		}

		// The timer uses scaled time, so a message does not count down while a letter has time
		// frozen.
		if (textTimer <= 0) {
			charText.text = string.Empty;
		} else {
			textTimer -= Time.deltaTime;
		}
		paletaText.text = "Planchettes: " + paletas;
	}

	/// <summary>
	/// A short message lasts 1 second, while send_Longer_Messenge lasts 3.5.
	/// </summary>
	public void send_Messenge(string text){
		charText.text = text;
		textTimer = 1;
	}

	public void send_Longer_Messenge(string text){
		charText.text = text;
		textTimer = 3.5f;
	}

	public void interact(GameObject objecto){
		Debug.Log (objecto.name);

		// Objects are matched by name, so renaming a scene object changes what it does.
		if (objecto.name == "porta") {
			if(chave1 && chave2 && chave3 && chave4){
				Win = true;
			}
			else{
				send_Longer_Messenge("Strange... This door needs four keys!");
			}

		}

		else if (objecto.name == "carta1") {
			letterText.text = "The lights are weak. Something is blocking them. I triple checked the fuses, everything is alright, I'm certain there is something supernatural in there.I tried to lock it away with that said magic shield from my grandpa...Hope it will stop the problem.";
			letter.SetActive(true);
			onLetter = true;
			Time.timeScale = 0.0f;
			chave1 = true;
			Imgchave1.SetActive(true);
		}
		else if (objecto.name == "carta2") {
			letterText.text = "Strange figures roam the house, the lights have gotten even worse. Whatever is causing this mess, it seems to be in the whole house!Everywhere I go, a see something moving in the shadows!I'm going to stick close to the crystal ball over there, there is some strange glow pouring from it.";
			letter.SetActive(true);
			onLetter = true;
			Time.timeScale = 0.0f;
			chave2 = true;
			Imgchave2.SetActive(true);
		}
		else if (objecto.name == "carta3") {
			letterText.text = "I have to expel it from here soon, I may not endure it for much longer... Why won't you disappear already? What have I done?I'm afraid... Even the teddy bear seems scary for me now, staring at me with devilish red eyes! I'm getting crazy!";
			letter.SetActive(true);
			onLetter = true;
			Time.timeScale = 0.0f;
			chave3 = true;
			Imgchave3.SetActive(true);
		}

		else if(objecto.name == "urso"){
			chave4 = true;
			Imgchave4.SetActive(true);
			send_Longer_Messenge("A key! I bet there`s a door somewhere!");
		}
		else if (objecto.GetComponent<containerBehaviour> ().verifyCOntainer ()) {
			if(Random.value < 0.3){
				if(paletas < 11){
					paletas++;
				}
				send_Messenge ("A new planchette!");
			}
			else{
				send_Messenge("Nothing here!");
			}
		}
		else {
			send_Messenge ("Nothing here!");
		}
	}
}
