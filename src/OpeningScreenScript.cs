/*
 * Runs the title screen. The tap-to-start text pulses, taps are ignored for the first 100
 * frame-units, and the first tap after that sets startGame and plays the attached AudioSource.
 * Timers and rotation speed are scaled by Time.deltaTime * 60, so they advance 60 per second at
 * any frame rate. Before the tap, the camera holder's pitch eases toward 359; after it, the pitch
 * swings back and the next build scene loads.
 */
using UnityEngine;

[System.Serializable]
public class OpeningScreenScript : MonoBehaviour
{
    public bool       startGame          = false;
    Transform         cameraHolder;
    Camera            mainCamera;
    /// <summary>
    /// The negative start delays rotation: the speed rises 0.03 per 60 fps frame, so turning begins
    /// after about 27 frames.
    /// </summary>
    float             gameStartRotSpeed  = -0.8f;
    float             startTimer         = 0;
    float             changeLevelTimer   = 0;
    TextMesh          tapToStartText;
    TextMesh          tapToStartTextDark;
    
    public virtual void Start()
    {
        cameraHolder       = GameObject.Find("CameraHolder").transform;
        mainCamera         = ((Camera)cameraHolder.Find("Main Camera").GetComponent(typeof(Camera)));
        tapToStartText     = ((TextMesh)GameObject.Find("tapToStartText").GetComponent(typeof(TextMesh)));
        tapToStartTextDark = ((TextMesh)GameObject.Find("tapToStartTextDark").GetComponent(typeof(TextMesh)));
        Vector3 cameraAngles = cameraHolder.eulerAngles;
        // Pitch starts at 270, which the idle branch of Update then eases upward.
        cameraAngles.x = 270;
        cameraHolder.eulerAngles = cameraAngles;
    }
    public virtual void Update()
    {
        // Alpha swings between about -0.07 and 1.47 (0.7 ± 1/1.3), at 3 radians per second.
        float textAlpha = 0.7f + Mathf.Sin(Time.time * 3) / 1.3f;
        Color textColour = tapToStartText.color;
        textColour.a = textAlpha;
        tapToStartText.color = textColour;
        Color darkTextColour = tapToStartTextDark.color;
        // The dark copy takes the same alpha, so the two texts pulse together.
        darkTextColour.a = tapToStartText.color.a;
        tapToStartTextDark.color = darkTextColour;
        // 100 units is about 1.7 seconds at 60 fps; the timer stops counting once it passes that.
        if (!(startTimer <= 100))
        {
            if (Input.GetMouseButtonDown(0))
            {
                // This guard stops repeated taps from restarting the sound.
                if (!(startGame))
                {
                    startGame = true;
                    ((AudioSource)gameObject.GetComponent(typeof(AudioSource))).audio.Play();
                }
            }
        }
        else
        {
            startTimer += Time.deltaTime * 60;
        }
        if (startGame)
        {
            changeLevelTimer += Time.deltaTime * 60;
            gameStartRotSpeed += 0.03f * (60 * Time.deltaTime);
            if (!(gameStartRotSpeed <= 0))
            {
                Vector3 cameraAngles = cameraHolder.eulerAngles;
                cameraAngles.x = cameraHolder.eulerAngles.x - gameStartRotSpeed * (60 * Time.deltaTime);
                cameraHolder.eulerAngles = cameraAngles;
            }
            if (!(cameraHolder.eulerAngles.x >= 275))
            {
                // The scene loads only when the pitch reads below 275 and more than 120 units
                // (about 2 seconds) have passed since the tap.
                if (!(changeLevelTimer <= 120))
                {
                    Application.LoadLevel(Application.loadedLevel + 1);
                }
            }
        }
        else
        {
            Vector3 cameraAngles = cameraHolder.eulerAngles;
            // Each frame closes 5% of the gap to 359; for example, 270 becomes 274.45.
            cameraAngles.x = cameraHolder.eulerAngles.x + (359 - cameraHolder.eulerAngles.x) * 0.05f;
            cameraHolder.eulerAngles = cameraAngles;
        }
    }
}
