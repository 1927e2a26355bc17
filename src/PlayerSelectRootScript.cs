/*
 * Spins the player-select camera rig and loads the next scene once a start is requested. Until
 * startGame is set, yaw eases from the 90 set in Start toward 0 by 10% per frame; after that it
 * turns ever faster and loads the next scene once yaw falls into 200 to 260.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSelectRootScript : MonoBehaviour {
	
	public bool startGame = false;
	Transform cameraHolder;
	float gameStartRotSpeed;
	
	public virtual void Start () {
		cameraHolder = GameObject.Find("CameraHolder").transform;
		cameraHolder.eulerAngles = new Vector3(cameraHolder.eulerAngles.x, 90f, cameraHolder.eulerAngles.z);
	}
	
	public virtual void Update () {
		if (startGame) {
			// Speed grows 0.03 per 60fps frame; decreasing yaw wraps from 0 to 360, so the load
			// fires after the wrap.
			gameStartRotSpeed += 0.03f * (60 * Time.deltaTime);
			cameraHolder.eulerAngles = new Vector3(cameraHolder.eulerAngles.x, cameraHolder.eulerAngles.y - gameStartRotSpeed, cameraHolder.eulerAngles.z);
			
			
			if (cameraHolder.eulerAngles.y < 260 && cameraHolder.eulerAngles.y > 200) {
				Application.LoadLevel(Application.loadedLevel+1);
			}
		} else {
			cameraHolder.eulerAngles = new Vector3(cameraHolder.eulerAngles.x, cameraHolder.eulerAngles.y * 0.9f, cameraHolder.eulerAngles.z);
		}
	}
}
