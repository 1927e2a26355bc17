/*
 * When clicked, plays its own audio, moves AdHandler to x = 10, waits 0.3 seconds, then loads the
 * scene one build index below the current one.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BackButtonScript : MonoBehaviour 
{
    public virtual IEnumerator OnMouseDown ()
    {
    	audio.Play ();
    	Vector3 adHandlerPosition = GameObject.Find ("AdHandler").transform.position;
    	adHandlerPosition.x = 10f;
    	GameObject.Find ("AdHandler").transform.position = adHandlerPosition;
    	yield return new WaitForSeconds (0.3f);
    	Application.LoadLevel (Application.loadedLevel - 1);
    }
}
