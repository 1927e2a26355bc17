/*
 * Shows GlobalScript's lap count on this object's TextMesh. It refreshes every frame so changes
 * from the lap buttons appear at once.
 */
using UnityEngine;

[System.Serializable]
public class LapsTextScript : MonoBehaviour 
{
    private  TextMesh text;
    private  GlobalScript Global;
    
    public virtual void Start ()
    {
    	Global = (GlobalScript)GameObject.Find ("Global").GetComponent (typeof(GlobalScript));
    	text = (TextMesh)GetComponent (typeof(TextMesh));
    	text.text = Global.nrOfLaps.ToString ();
    }
    
    public virtual void Update ()
    {
    	text.text = Global.nrOfLaps.ToString ();
    }
}
