/*
 * Places a corner marker for a human player and animates it with simple damped springs. Start
 * destroys the marker for a bot or a missing PlayerScript. Otherwise it builds a bobbing "Tap to
 * turn" label with a background, pins the marker 70 pixels in from the chosen screen corner and
 * starts it at zero scale. Update grows the marker while the countdown timer is positive and
 * shrinks it toward 0.3 once all laps are done. The first frame of tempTurn adds a spin kick and
 * removes the label.
 */
using UnityEngine;

[System.Serializable]
public class CornerIndicatorScript : MonoBehaviour 
{
    public   bool top;
    public   bool right;
    public   int playerNr;
    private  RootScript root;
    private  float fakeAngle;
    private  float rotSpeed;
    private  float scaleSpeed;
    private  bool wiggleOnce;
    private  PlayerScript playerScript;
    private  bool detectedTouch;
    private  Vector3 startRot;
    private  GameObject tapToTurnTextObject;
    private  TextMesh tapToTurnText;
    private  GameObject tapToTurnBackground;
    
    public virtual void Start ()
    {
    	root = (RootScript)GameObject.Find ("root").GetComponent (typeof(RootScript));
    	playerScript = (PlayerScript)GameObject.Find ("Player" + playerNr).GetComponent (typeof(PlayerScript));
    	int screenY;
    	int screenX;
    	// Destroy takes effect at the end of the frame, so the corner placement below still runs
    	// for a marker being removed.
    	if ((playerScript == null) || (playerScript.bot)) UnityEngine.Object.Destroy (gameObject); else {
    	    tapToTurnTextObject = new GameObject ();
    	    tapToTurnTextObject.name = "tapToTurnText";
    	    tapToTurnTextObject.transform.position = transform.position;
    	    tapToTurnTextObject.transform.eulerAngles = new Vector3 (45f, 135f, 0);
    	    tapToTurnText = (TextMesh)tapToTurnTextObject.AddComponent ("TextMesh");
    	    tapToTurnText.anchor = TextAnchor.MiddleCenter;
    	    tapToTurnText.font = (Font)Resources.Load ("Fonts/gnuolane rg");
    	    tapToTurnText.renderer.material = tapToTurnText.font.material;
    	    tapToTurnText.characterSize = 0.3f;
    	    tapToTurnText.fontSize = 64;
    	    tapToTurnTextObject.transform.parent = transform;
    	    tapToTurnBackground = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/tapTextBackground"));
    	    tapToTurnBackground.transform.position = transform.position;
    	    tapToTurnBackground.transform.eulerAngles = new Vector3 (45f, 135f, 0);
    	    tapToTurnBackground.transform.parent = transform;
    	    if (right) {
    	        tapToTurnText.text = "Tap to turn >";
    	        Vector3 textPosition = tapToTurnTextObject.transform.localPosition;
    	        // Offsets the label 7 local units along z, positive for right corners and negative
    	        // for left, beside the background at ±5.8.
    	        textPosition.z = tapToTurnTextObject.transform.localPosition.z + 7;
    	        tapToTurnTextObject.transform.localPosition = textPosition;
    	        tapToTurnBackground.transform.localPosition = new Vector3 (0, -0.5f, 5.8f);
    	    } else {
    	        tapToTurnText.text = "< Tap to turn";
    	        Vector3 textPosition = tapToTurnTextObject.transform.localPosition;
    	        textPosition.z = tapToTurnTextObject.transform.localPosition.z - 7;
    	        tapToTurnTextObject.transform.localPosition = textPosition;
    	        tapToTurnBackground.transform.localPosition = new Vector3 (0, -0.5f, -5.8f);
    	    }
    	}
    	screenY = 70;
    	screenX = 70;
    	// Screen coordinates start at the bottom-left, so top and right corners are inset 70
    	// pixels from the far edges; depth 25 puts the marker 25 units in front of the camera.
    	if (top) screenY = (int)(Camera.main.pixelHeight - 70);
    	if (right) screenX = (int)(Camera.main.pixelWidth - 70);
    	transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (screenX, screenY, 25f));
    	transform.localScale = Vector3.zero;
    	startRot = transform.eulerAngles;
    }
    
    public virtual void Update ()
    {
    	if (tapToTurnTextObject != null) {
    	    Vector3 textPosition = tapToTurnTextObject.transform.localPosition;
    	    if (right) {
    	        // Bobs the label on a sine with a period of about 2.1 seconds, keeping z between
    	        // 6.5 and 8.1, mirrored for left corners.
    	        textPosition.z = 7.3f - (Mathf.Sin (Time.time * 3) * 0.8f);
    	    } else {
    	        textPosition.z = -7.3f + (Mathf.Sin (Time.time * 3) * 0.8f);
    	    }
    	    tapToTurnTextObject.transform.localPosition = textPosition;
    	}
    	if (playerScript.tempTurn) {
    	    // detectedTouch makes this run once per tempTurn press. It resets the rotation, pushes
    	    // the scale spring inward by 0.1, adds an integer spin kick from -5 to 4, and removes
    	    // the label for good.
    	    if (!detectedTouch) {
    	        transform.eulerAngles = startRot;
    	        scaleSpeed -= 0.1f;
    	        rotSpeed += Random.Range (-5, 5);
    	        if (tapToTurnTextObject != null) {
    	            UnityEngine.Object.Destroy (tapToTurnBackground);
    	            UnityEngine.Object.Destroy (tapToTurnTextObject);
    	        }
    	        detectedTouch = true;
    	    }
    	} else detectedTouch = false;
    	if ((root.countDownTimer > 0) && (!playerScript.allLapsCompleted)) {
    	    if (!wiggleOnce) {
    	        rotSpeed += Random.Range (-5, 5);
    	        wiggleOnce = true;
    	    }
    	    // Damped spring toward scale 1. From scale 0 the first frame gives speed 0.06 × 0.9 =
    	    // 0.054, and the overshoot settles because the speed keeps only 90% each frame.
    	    scaleSpeed += (1 - transform.localScale.x) * 0.06f;
    	    scaleSpeed *= 0.9f;
    	    transform.localScale = transform.localScale + new Vector3 (scaleSpeed, scaleSpeed, scaleSpeed);
    	} else {
    	    if ((playerScript.allLapsCompleted)) {
    	        scaleSpeed += (0.3f - transform.localScale.x) * 0.06f;
    	        scaleSpeed *= 0.9f;
    	        transform.localScale = transform.localScale + new Vector3 (scaleSpeed, scaleSpeed, scaleSpeed);
    	    }
    	}
    	// fakeAngle tracks the total spin applied, so a spring can pull it back to zero; with
    	// damping of 0.95 the marker wobbles, then settles at its start angle.
    	rotSpeed += (0 - fakeAngle) * 0.1f;
    	rotSpeed *= 0.95f;
    	fakeAngle += rotSpeed;
    	transform.Rotate (transform.up, rotSpeed);
    }
}
