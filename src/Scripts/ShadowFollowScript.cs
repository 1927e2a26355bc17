/*
 * Keeps this object under objectToFollow by copying that object's x and z each frame while leaving
 * its own height unchanged; objectToFollow must be assigned or Update throws.
 */
using System;

using UnityEngine;

[Serializable()]
public class ShadowFollowScript : MonoBehaviour
{
    public GameObject objectToFollow;
    public void Start()
    {

    }


    public void Update()
    {
        Vector3 position = this.transform.position;
        position.x = objectToFollow.transform.position.x;
        this.transform.position = position;

        position = this.transform.position;
        position.z = objectToFollow.transform.position.z;
        this.transform.position = position;
    }
}
