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
        int moveAmount = 10;
        Vector3 adTmp = GameObject.Find("AdHandler").transform.position;
        adTmp.x = moveAmount;
        GameObject.Find("AdHandler").transform.position = adTmp;

        this.audio.Play();
        root.startGame = true;
    }
}
