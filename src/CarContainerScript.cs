/*
 * Shows and edits one player slot's setting, stored in GlobalScript's playerStates array. Start
 * and Update read the slot's value and fade the three labels so only the matching one is fully
 * opaque. Update also eases the car model's size and spins it. A click cycles the value downward
 * and plays a matching menu sound. Because GlobalScript persists across scene loads, the choice
 * outlives this menu.
 */
using UnityEngine;

[System.Serializable]
public class CarContainerScript : MonoBehaviour 
{
    /// <summary>
    /// Index into playerStates for this slot; it must be below the array's length, which
    /// GlobalScript sets to four.
    /// </summary>
    public   int playerNr;
    private  GlobalScript _global;
    private  Transform car;
    private  TextMesh playerText;
    private  TextMesh computerText;
    private  TextMesh offText;
    
    public virtual void Start ()
    {
    	// Needs an object named Global and children named car, playerText, computerText and
    	// offText; missing ones cause null reference errors.
    	_global = (GlobalScript)GameObject.Find ("Global").GetComponent (typeof(GlobalScript));
    	car = transform.Find ("car");
    	playerText = (TextMesh)transform.Find ("playerText").GetComponent (typeof(TextMesh));
    	computerText = (TextMesh)transform.Find ("computerText").GetComponent (typeof(TextMesh));
    	offText = (TextMesh)transform.Find ("offText").GetComponent (typeof(TextMesh));
    	// Value 0 shows offText at full opacity, 1 shows computerText and 2 shows playerText,
    	// while the other two labels drop to alpha 0.3. Any other value leaves the alphas as set
    	// in the scene.
    	if (_global.playerStates [playerNr] == 0) {
    	    Color playerColor = playerText.color;
    	    playerColor.a = 0.3f;
    	    playerText.color = playerColor;
    	    Color computerColor = computerText.color;
    	    computerColor.a = 0.3f;
    	    computerText.color = computerColor;
    	    Color offColor = offText.color;
    	    offColor.a = 1;
    	    offText.color = offColor;
    	} else if (_global.playerStates [playerNr] == 1) {
    	    Color playerColor = playerText.color;
    	    playerColor.a = 0.3f;
    	    playerText.color = playerColor;
    	    Color computerColor = computerText.color;
    	    computerColor.a = 1;
    	    computerText.color = computerColor;
    	    Color offColor = offText.color;
    	    offColor.a = 0.3f;
    	    offText.color = offColor;
    	} else if (_global.playerStates [playerNr] == 2) {
    	    Color playerColor = playerText.color;
    	    playerColor.a = 1;
    	    playerText.color = playerColor;
    	    Color computerColor = computerText.color;
    	    computerColor.a = 0.3f;
    	    computerText.color = computerColor;
    	    Color offColor = offText.color;
    	    offColor.a = 0.3f;
    	    offText.color = offColor;
    	}
    }
    
    public virtual void Update ()
    {
    	if (_global.playerStates [playerNr] == 0) {
    	    // Eases the car toward half scale by closing 30% of the remaining gap each frame. From
    	    // scale 1, the next frames give 0.85, then 0.745, approaching 0.5 without overshoot.
    	    car.localScale = car.localScale + ((Vector3.one * 0.5f) - car.localScale) * 0.3f;
    	    Color playerColor = playerText.color;
    	    playerColor.a = 0.3f;
    	    playerText.color = playerColor;
    	    Color computerColor = computerText.color;
    	    computerColor.a = 0.3f;
    	    computerText.color = computerColor;
    	    Color offColor = offText.color;
    	    offColor.a = 1;
    	    offText.color = offColor;
    	} else if (_global.playerStates [playerNr] == 1) {
    	    Vector3 carAngles = car.eulerAngles;
    	    // Spins the car one degree per frame, so the speed depends on frame rate; states 1 and
    	    // 2 ease toward scales 0.7 and 1.
    	    carAngles.y = car.eulerAngles.y + 1;
    	    car.eulerAngles = carAngles;
    	    car.localScale = car.localScale + ((Vector3.one * 0.7f) - car.localScale) * 0.3f;
    	    Color playerColor = playerText.color;
    	    playerColor.a = 0.3f;
    	    playerText.color = playerColor;
    	    Color computerColor = computerText.color;
    	    computerColor.a = 1;
    	    computerText.color = computerColor;
    	    Color offColor = offText.color;
    	    offColor.a = 0.3f;
    	    offText.color = offColor;
    	} else if (_global.playerStates [playerNr] == 2) {
    	    Vector3 carAngles = car.eulerAngles;
    	    carAngles.y = car.eulerAngles.y + 1;
    	    car.eulerAngles = carAngles;
    	    car.localScale = car.localScale + ((Vector3.one - car.localScale) * 0.3f);
    	    Color playerColor = playerText.color;
    	    playerColor.a = 1;
    	    playerText.color = playerColor;
    	    Color computerColor = computerText.color;
    	    computerColor.a = 0.3f;
    	    computerText.color = computerColor;
    	    Color offColor = offText.color;
    	    offColor.a = 0.3f;
    	    offText.color = offColor;
    	}
    }
    
    public virtual void OnMouseDown ()
    {
    	// Steps the state down and wraps below zero, so repeated clicks cycle 2, 1, 0, 2.
    	_global.playerStates [playerNr] = _global.playerStates [playerNr] - 1;
    	if (_global.playerStates [playerNr] < 0) _global.playerStates [playerNr] = 2;
    	// Reaching 0 plays the negative menu sound and the other values play the positive one,
    	// both taken from the menuSounds object.
    	if (_global.playerStates [playerNr] == 0) ((AudioSource)GameObject.Find ("menuSounds").GetComponent (typeof(AudioSource))).audio.PlayOneShot (((MenuSoundsScript)GameObject.Find ("menuSounds").GetComponent (typeof(MenuSoundsScript))).menuSoundNegative); else ((AudioSource)GameObject.Find ("menuSounds").GetComponent (typeof(AudioSource))).audio.PlayOneShot (((MenuSoundsScript)GameObject.Find ("menuSounds").GetComponent (typeof(MenuSoundsScript))).menuSoundPositive);
    }
}
