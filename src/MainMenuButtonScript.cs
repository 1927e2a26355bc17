/*
 * When clicked, plays the positive select sound through the sounds object, moves AdHandler to x =
 * 10, waits 0.2 seconds, then loads build index 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MainMenuButtonScript : MonoBehaviour 
{
    public virtual IEnumerator OnMouseDown ()
    {
    	((AudioSource)GameObject.Find ("sounds").GetComponent (typeof(AudioSource))).audio.PlayOneShot ((AudioClip)Resources.Load ("Sounds/menu_select_positive"));
    	Vector3 adHandlerPosition = GameObject.Find ("AdHandler").transform.position;
    	adHandlerPosition.x = 10f;
    	GameObject.Find ("AdHandler").transform.position = adHandlerPosition;
    	yield return new WaitForSeconds (0.2f);
    	Application.LoadLevel (1);
    }
}
