/*
 * Holds positive and negative menu sound clips set in the Inspector; its Start and Update are
 * empty.
 */
using UnityEngine;

[System.Serializable]
public class MenuSoundsScript : MonoBehaviour
{
    public AudioClip menuSoundPositive;
    public AudioClip menuSoundNegative;

    public virtual void Start()
    {
    }
    public virtual void Update()
    {
    }
}
