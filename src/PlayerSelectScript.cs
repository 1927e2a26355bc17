/*
 * Sets a player slot on click: writes this button's buttonState into the global slot of the player
 * given by the parent CarContainerScript, then plays the negative menu sound for 0 or the positive
 * one otherwise.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSelectScript : MonoBehaviour {
	
	public int buttonState;
	GlobalScript global;
	int playerNr;
	
	public virtual void Start () {
		global = (GlobalScript)GameObject.Find("Global").GetComponent(typeof(GlobalScript));
		playerNr = ((CarContainerScript)transform.parent.GetComponent(typeof(CarContainerScript))).playerNr;
	}
	
	public virtual void OnMouseDown () {
		// The race reads these states at start: 0 removes the car, 1 makes a bot, 2 a human.
		global.playerStates[playerNr] = buttonState;
		if (buttonState == 0)
			((AudioSource)GameObject.Find("menuSounds").GetComponent(typeof(AudioSource))).audio.PlayOneShot(((MenuSoundsScript)GameObject.Find("menuSounds").GetComponent(typeof(MenuSoundsScript))).menuSoundNegative);
		else
			((AudioSource)GameObject.Find("menuSounds").GetComponent(typeof(AudioSource))).audio.PlayOneShot(((MenuSoundsScript)GameObject.Find("menuSounds").GetComponent(typeof(MenuSoundsScript))).menuSoundPositive);
	}
}
