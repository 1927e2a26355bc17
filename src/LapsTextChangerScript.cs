/*
 * A plus or minus button that changes the shared lap count in GlobalScript and plays its own sound
 * only when a change is made.
 */
using UnityEngine;

[System.Serializable]
public class LapsTextChangerScript : MonoBehaviour 
{
    public   bool negative;
    private  GlobalScript Global;
    
    public virtual void Start ()
    {
    	Global = (GlobalScript)GameObject.Find ("Global").GetComponent (typeof(GlobalScript));
    }
    
    public virtual void OnMouseDown ()
    {
    	if (negative) {
    	    // Keeps the lap count within 1 to 99; a click at either limit does nothing and stays
    	    // silent.
    	    if (Global.nrOfLaps > 1) {
    	        audio.Play ();
    	        Global.nrOfLaps = Global.nrOfLaps - 1;
    	    }
    	} else {
    	    if (Global.nrOfLaps < 99) {
    	        audio.Play ();
    	        Global.nrOfLaps = Global.nrOfLaps + 1;
    	    }
    	}
    }
}
