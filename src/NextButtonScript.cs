/*
 * Clicking this button moves the level-select choice to the next level, updates the title text,
 * swaps the preview and dims the button. Update brings back full opacity after the mouse is
 * released while a later level remains. The selected index, level names, start flag and preview
 * loader are shared through the LevelSelectScript on the levelSelectLogic object.
 */
using UnityEngine;

[System.Serializable]
public class NextButtonScript : MonoBehaviour
{
    LevelSelectScript root;
    TextMesh         textMesh;
    TextMesh         levelTitleText;
    bool             mouseUp = true;
    
    public virtual void Start()
    {
        root = ((LevelSelectScript)GameObject.Find("levelSelectLogic").GetComponent(typeof(LevelSelectScript)));
        levelTitleText = ((TextMesh)GameObject.Find("/thingsToKeep/levelTitleText").GetComponent(typeof(TextMesh)));
        textMesh = ((TextMesh)GetComponent(typeof(TextMesh)));
        // At start, the button is dimmed to half opacity when the selected index is 9 or more.
        if (!(root.currentSelectedLevel < 9))
        {
            Color textColour = textMesh.color;
            textColour.a = 0.5f;
            textMesh.color = textColour;
        }
    }
    public virtual void Update()
    {
        if (mouseUp)
        {
            // The last index is nrOfLevels - 1, so with 10 levels, index 9 keeps the button
            // dimmed.
            if (!(root.currentSelectedLevel >= root.nrOfLevels - 1))
            {
                Color textColour = textMesh.color;
                textColour.a = 1;
                textMesh.color = textColour;
            }
        }
    }
    public virtual void OnMouseDown()
    {
        if (!(root.currentSelectedLevel >= root.nrOfLevels - 1))
        {
            if (!(root.startGame))
            {
                audio.Play();
                root.currentSelectedLevel = root.currentSelectedLevel + 1;
                levelTitleText.text = root.levelNames[(int)(root.currentSelectedLevel)];
                // The old preview track is removed before the coroutine loads the preview for the
                // new index.
                Destroy(GameObject.Find("Track"));
                StartCoroutine_Auto(root.loadLevelPreview((int)(root.currentSelectedLevel)));
                Color textColour = textMesh.color;
                textColour.a = 0.5f;
                textMesh.color = textColour;
            }
        }
        mouseUp = false;
    }
    public virtual void OnMouseUp()
    {
        mouseUp = true;
    }
}
