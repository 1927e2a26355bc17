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
        // Applied per frame, not per second. From a 0.5 kick the wave rises about 2.25 units
        // before falling.
        ySpeed -= 0.05f; //Gravitation on the water to get in down-position

        Vector3 position = this.transform.position;
        position.y = this.transform.position.y + ySpeed;
        this.transform.position = position;

        // Clamping to exactly startY is what lets the equality check in OnTriggerEnter work.
        if (this.transform.position.y < startY)
        {
            position = this.transform.position;
            position.y = startY;
            this.transform.position = position;
            ySpeed = 0;
        }
    }

    public void OnTriggerEnter(Collider trig)
    {
        if (trig.transform.name.Contains("Player")) //Go up if a player is close
        {
            // Only starts a wave from rest, so touching it again mid-wave does not restart it.
            if (this.transform.position.y == startY)
                ySpeed = 0.5f;
        }
    }
}
