/*
 * Resumes from pause when clicked, undoing PauseButtonScript. It reshows the pause button and
 * countdown, hides the options background, restores the root AudioSource to full volume, moves
 * AdHandler back to x = 10, clears gamePaused and hides itself.
 */
using UnityEngine;

[System.Serializable]
public class PlayButtonScript : MonoBehaviour 
{
    private  GameObject pauseButton;
    private  RootScript root;
    private  GameObject countDownTextBackground;
    private  GameObject countDownText;
    
    public virtual void Start ()
    {
    	pauseButton = GameObject.Find ("pauseButton");
    	root = (RootScript)GameObject.Find ("root").GetComponent (typeof(RootScript));
    	countDownTextBackground = GameObject.Find ("countDownTextBackground");
    	countDownText = GameObject.Find ("countDownText");
    }
    
    public virtual void OnMouseDown ()
    {
    	pauseButton.SetActive (true);
    	// This is looked up at click time rather than cached; it can be found because pausing
    	// reactivated it.
    	GameObject.Find ("optionsBackground").SetActive (false);
    	// The countdown objects are restored only if they were found when this button started.
    	if (countDownTextBackground != null) {
    	    countDownTextBackground.SetActive (true);
    	    countDownText.SetActive (true);
    	}
    	((AudioSource)GameObject.Find ("sounds").GetComponent (typeof(AudioSource))).audio.PlayOneShot ((AudioClip)Resources.Load ("Sounds/menu_play"));
    	((AudioSource)GameObject.Find ("root").GetComponent (typeof(AudioSource))).audio.volume = 1f;
    	Vector3 adHandlerPosition = GameObject.Find ("AdHandler").transform.position;
    	adHandlerPosition.x = 10f;
    	GameObject.Find ("AdHandler").transform.position = adHandlerPosition;
    	root.gamePaused = false;
    	gameObject.SetActive (false);
    }
}
