/*
 * Holds settings shared across scenes (player states, lap count, selected track) and keeps them
 * alive with DontDestroyOnLoad.
 */
using UnityEngine;

[System.Serializable]
public class GlobalScript : MonoBehaviour 
{
    public   int[] playerStates;
    public   int nrOfLaps = 5;
    public   int selectedTrack;
    
    public virtual void Start ()
    {
    	// Renaming first stops Find from matching this object, so an existing Global makes this
    	// copy destroy itself.
    	transform.name = "TempGlobal";
    	if (GameObject.Find ("Global") == null) transform.name = "Global"; else UnityEngine.Object.Destroy (gameObject);
    	playerStates = new int[] { 2, 1, 0, 0 };
    	UnityEngine.Object.DontDestroyOnLoad (transform.gameObject);
    }
}
