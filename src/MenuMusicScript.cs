/*
 * Keeps one menu music object playing across scene loads, and any later copy destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class MenuMusicScript : MonoBehaviour
{
    public virtual void Start()
    {
        // This temporary name stops the Find below from matching this object itself.
        transform.name = "TempMenuMusic";
        if (GameObject.Find("menuMusic") == null)
        {
            transform.name = "menuMusic";
            ((AudioSource)transform.GetComponent(typeof(AudioSource))).audio.Play();
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(transform.gameObject);
    }
}
