/*
 * Shows the current scene for three seconds, then loads the scene whose build index comes next.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LogoScreenScript : MonoBehaviour
{
    public virtual IEnumerator Start()
    {
        MonoBehaviour.print("Logo start");
        yield return new WaitForSeconds(3);
        MonoBehaviour.print("Next scene");
        Application.LoadLevel(Application.loadedLevel + 1);
    }
}
