using UnityEngine;

[System.Serializable]
public class GlobalScript : MonoBehaviour 
{
    public   int[] playerStates;
    public   int nrOfLaps;
    public   int selectedTrack;
    
    public GlobalScript () {nrOfLaps = 5;}
    public virtual void Start ()
    {
    	transform.name = "TempGlobal";
    	if (GameObject.Find ("Global") == null) transform.name = "Global"; else UnityEngine.Object.Destroy (gameObject);
    	playerStates = new int[] { 2, 1, 0, 0 };
    	UnityEngine.Object.DontDestroyOnLoad (transform.gameObject);
    }
    
    public virtual void Main ()
    {
    }
}
