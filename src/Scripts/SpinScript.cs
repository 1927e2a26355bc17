/*
 * Spins this object about its vertical axis from a random starting angle, turning by about
 * spinSpeed degrees each frame.
 */
using System;

using UnityEngine;

[Serializable()]
public class SpinScript : MonoBehaviour
{
    public float spinSpeed;
    private float startY;

    public void Start()
    {
        startY = this.transform.position.y;

        int randomStartAngle = UnityEngine.Random.Range(0, 360);
        Vector3 angleChange = this.transform.eulerAngles;
        angleChange.y = randomStartAngle;
        this.transform.eulerAngles = angleChange;
    }

    public void Update()
    {
        Vector3 angleChange = this.transform.eulerAngles;
        // The turn rate shrinks by 10 degrees per frame for each unit the object has dropped below
        // its starting height, e.g. spinSpeed 5 with a drop of 0.2 gives 3; rising above the start
        // height speeds the spin.
        angleChange.y = this.transform.eulerAngles.y + (spinSpeed - (startY - this.transform.position.y) * 10);
        this.transform.eulerAngles = angleChange;
    }
}
