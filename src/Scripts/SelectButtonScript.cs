/*
 * Starts the selected level when this object is clicked: Start caches the LevelSelectScript on
 * levelSelectLogic, and OnMouseDown moves AdHandler to x = 10, plays this object's AudioSource and
 * sets that script's startGame flag.
 */
using System;

using UnityEngine;

[Serializable()]
public class SelectButtonScript : MonoBehaviour
{
    LevelSelectScript root;
    public void Start()
    {
        root = (LevelSelectScript)GameObject.Find("levelSelectLogic").GetComponent(typeof(LevelSelectScript));
    }

    public void Update()
    {

    }

    public void OnMouseDown()
    {
        Vector3 adHandlerPosition = GameObject.Find("AdHandler").transform.position;
        adHandlerPosition.x = 10f;
        GameObject.Find("AdHandler").transform.position = adHandlerPosition;

        this.audio.Play();
        root.startGame = true;
    }
}
