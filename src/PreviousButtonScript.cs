/*
 * Steps the level-select preview back one level. Start dims the label to half alpha at level 0; a
 * click decrements the level, updates the title, destroys the current Track and starts the
 * coroutine that loads the new preview. Update restores full alpha only after release and only
 * while an earlier level exists.
 */
using UnityEngine;

[System.Serializable]
public class PreviousButtonScript : MonoBehaviour {
	
	LevelSelectScript root;
	TextMesh textMesh;
	
	TextMesh levelTitleText;
	
	bool mouseUp = true;
	
	public virtual void Start () {
		root = (LevelSelectScript)GameObject.Find("levelSelectLogic").GetComponent(typeof(LevelSelectScript));
		levelTitleText = (TextMesh)GameObject.Find("/thingsToKeep/levelTitleText").GetComponent(typeof(TextMesh));
		
		textMesh = (TextMesh)GetComponent(typeof(TextMesh));
		if (root.currentSelectedLevel <= 0) textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0.5f);
	}
	
	public virtual void Update () {
		if (mouseUp && root.currentSelectedLevel > 0) textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1f);
	}
	
	public virtual void OnMouseDown () {
		if (root.currentSelectedLevel > 0 && !root.startGame) {
			audio.Play();
			// The index changes first so the title and the preview coroutine read the new level.
			root.currentSelectedLevel--;
			levelTitleText.text = root.levelNames[(int)root.currentSelectedLevel];
			Destroy(GameObject.Find("Track"));
			StartCoroutine_Auto(root.loadLevelPreview((int)root.currentSelectedLevel));
			textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0.5f);
		}
		// Set even when the click was ignored, so Update leaves the dimmed alpha until OnMouseUp.
		mouseUp = false;
	}
	
	public virtual void OnMouseUp () {
		mouseUp = true;
	}
}
