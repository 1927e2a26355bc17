/*
 * Animates a level-select item. Until LevelSelectScript sets startGame, the item eases toward
 * scale 0.24, closing 30% of the gap each frame, and turns half a degree per frame. After that it
 * stops turning and eases to 0.27.
 */
using UnityEngine;

[System.Serializable]
public class LevelSelectLevelAppear : MonoBehaviour 
{
    public   LevelSelectScript root;
    
    public virtual void Start ()
    {
    	root = (LevelSelectScript)GameObject.Find ("levelSelectLogic").GetComponent (typeof(LevelSelectScript));
    }
    
    public virtual void Update ()
    {
    	if (!root.startGame) {
    	    transform.localScale = transform.localScale + ((Vector3.one * 0.24f) - transform.localScale) * 0.3f;
    	    Vector3 angles = transform.localEulerAngles;
    	    angles.y = transform.localEulerAngles.y + 0.5f;
    	    transform.localEulerAngles = angles;
    	} else {
    	    transform.localScale = transform.localScale + ((Vector3.one * 0.27f) - transform.localScale) * 0.3f;
    	}
    }
}
