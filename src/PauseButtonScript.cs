/*
 * Pauses the race when clicked. It shows the play button and options background, hides the
 * countdown, lowers the root AudioSource's volume to 0.2, moves AdHandler to x = -10, sets
 * gamePaused and hides itself. PlayButtonScript reverses each step.
 */
using UnityEngine;

[System.Serializable]
public class PauseButtonScript : MonoBehaviour 
{
    private  GameObject playButton;
    private  GameObject optionsBackground;
    private  RootScript root;
    private  GameObject countDownTextBackground;
    private  GameObject countDownText;
    
    public virtual void Start ()
    {
    	root = (RootScript)GameObject.Find ("root").GetComponent (typeof(RootScript));
    	countDownTextBackground = GameObject.Find ("countDownTextBackground");
    	countDownText = GameObject.Find ("countDownText");
    	// These lookups must come before the deactivation below, because GameObject.Find does not
    	// return inactive objects.
    	playButton = GameObject.Find ("playButton");
    	optionsBackground = GameObject.Find ("optionsBackground");
    	playButton.SetActive (false);
    	optionsBackground.SetActive (false);
    }
    
    public virtual void OnMouseDown ()
    {
    	playButton.SetActive (true);
    	optionsBackground.SetActive (true);
    	// The countdown objects are only toggled if their background was found at Start.
    	if (countDownTextBackground != null) {
    	    countDownTextBackground.SetActive (false);
    	    countDownText.SetActive (false);
    	}
    	((AudioSource)GameObject.Find ("sounds").GetComponent (typeof(AudioSource))).audio.PlayOneShot ((AudioClip)Resources.Load ("Sounds/menu_pause"));
    	((AudioSource)GameObject.Find ("root").GetComponent (typeof(AudioSource))).audio.volume = 0.2f;
    	Vector3 adHandlerPosition = GameObject.Find ("AdHandler").transform.position;
    	adHandlerPosition.x = -10f;
    	GameObject.Find ("AdHandler").transform.position = adHandlerPosition;
    	root.gamePaused = true;
    	// Once hidden, this button comes back only when the play button reactivates it.
    	gameObject.SetActive (false);
    }
}
