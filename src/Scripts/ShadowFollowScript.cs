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
        float pos = objectToFollow.transform.position.x;
        Vector3 posTmp = this.transform.position;
        posTmp.x = pos;
        this.transform.position = posTmp;

        pos = objectToFollow.transform.position.z;
        posTmp = this.transform.position;
        posTmp.z = pos;
        this.transform.position = posTmp;
    }
}
