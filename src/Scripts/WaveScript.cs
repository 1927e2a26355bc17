using System;
using System.Linq;

using UnityEngine;

[Serializable()]
public class WaveScript : MonoBehaviour
{
    float startY;
    float ySpeed;
    public void Start()
    {
        startY = this.transform.position.y; //The water will get back up at red y
    }

    public void Update()
    {
        ySpeed -= 0.05f; //Gravitation on the water to get in down-position

        float ypos = this.transform.position.y + ySpeed;
        Vector3 vectorTemp = this.transform.position;
        vectorTemp.y = ypos;
        this.transform.position = vectorTemp;

        if (this.transform.position.y < startY)
        {
            float tempFloat = startY;
            Vector3 tempVector = this.transform.position;
            tempVector.y = tempFloat;
            this.transform.position = tempVector;
            ySpeed = 0;
        }
    }

    public void OnTriggerEnter(Collider trig)
    {
        if (trig.transform.name.Contains("Player")) //Go up if a player is close
        {
            if (this.transform.position.y == startY)
                ySpeed = 0.5f;
        }
    }
}
