/*
 * Start button for player select, drawn only while at least one of the four slots is nonzero. A
 * click then moves the AdHandler object to x 10, tells the select root to begin its camera spin
 * and scene load, and plays this object's audio.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSelectSelectButtonScript : MonoBehaviour {
	
	PlayerSelectRootScript root;
	GlobalScript global;
	
	public virtual void Start () {
		root = (PlayerSelectRootScript)GameObject.Find("PlayerSelectRootScript").GetComponent(typeof(PlayerSelectRootScript));
		global = (GlobalScript)GameObject.Find("Global").GetComponent(typeof(GlobalScript));
	}
	
	public virtual void Update () {
		renderer.enabled = !(global.playerStates[0] == 0 && global.playerStates[1] == 0 && global.playerStates[2] == 0 && global.playerStates[3] == 0);
	}
	
	public virtual void OnMouseDown () {
		// Same check as Update, so clicking the hidden button does nothing.
		if (global.playerStates[0] != 0 || global.playerStates[1] != 0 || global.playerStates[2] != 0 || global.playerStates[3] != 0) {
			GameObject.Find("AdHandler").transform.position = new Vector3(10, GameObject.Find("AdHandler").transform.position.y, GameObject.Find("AdHandler").transform.position.z);
			root.startGame = true;
			audio.Play();
		}
	}
}
