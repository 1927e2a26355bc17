/*
 * Runs the level-select screen. On start it reads the chosen track from the shared GlobalScript,
 * shows that track's title and spawns its preview prefab under allLevels. Until startGame is set,
 * each frame eases the camera holder's yaw from 90 toward 0. Once startGame is true, it fades out
 * and destroys the menu music and writes the selection back to GlobalScript. It also spins the
 * camera, and within set yaw windows it fades the background and loads the matching scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelSelectScript : MonoBehaviour
{
    /// <summary>
    /// Offset from selection to scene index: selection 0 loads build scene 4, and selection 9 loads
    /// scene 13.
    /// </summary>
    int loadLevelNrOffset = 4;
    public float currentSelectedLevel;
    public int   nrOfLevels                 = 2;
    public bool  startGame                  = false;
    bool         startGameDoOnce            = false;
    Transform    allLevels;
    TextMesh     levelTitleText;
    bool         allowUpdate;
    Transform    cameraHolder;
    Camera       mainCamera;
    float        gameStartRotSpeed          = -0.8f;
    GlobalScript global;
    AudioSource  music;
    GameObject   musicGameObject;
    public Color fadeToColour;
    public string[] levelNames;
    
    public virtual IEnumerator Start()
    {
        levelTitleText       = ((TextMesh)GameObject.Find("/thingsToKeep/levelTitleText").GetComponent(typeof(TextMesh)));
        // currentSelectedLevel indexes this list directly, so the ten entries cover selections 0
        // to 9.
        levelNames           = (string[])(new UnityScript.Lang.Array("1. Turbo Forest", "2. Turns and Timing", "3. Mind the Edge", "4. Robo-Roundabout", "5. Speedaholic", "6. Helicopter Face", "7. Tricky Turns", "8. Cheer Bear", "9. On the Right Track", "10. Fast Food Drive Thru").ToBuiltin(typeof(string)));
        allLevels            = GameObject.Find("allLevels").transform;
        cameraHolder         = GameObject.Find("thingsToKeep/CameraHolder").transform;
        mainCamera           = ((Camera)cameraHolder.Find("Main Camera").GetComponent(typeof(Camera)));
        global               = ((GlobalScript)GameObject.Find("Global").GetComponent(typeof(GlobalScript)));
        music                = ((AudioSource)GameObject.Find("menuMusic").GetComponent(typeof(AudioSource)));
        musicGameObject      = music.gameObject;
        currentSelectedLevel = global.selectedTrack;
        nrOfLevels           = Application.levelCount - loadLevelNrOffset;
        Vector3 cameraAngles = cameraHolder.eulerAngles;
        // The yaw starts at 90 so that the idle branch of Update can ease it back toward 0.
        cameraAngles.y = 90;
        cameraHolder.eulerAngles = cameraAngles;
        levelTitleText.text = levelNames[(int)(currentSelectedLevel)];
        StartCoroutine_Auto(loadLevelPreview((int)(currentSelectedLevel)));
        // allowUpdate is raised only after one frame has passed.
        yield return null;
        allowUpdate = true;
    }
    public virtual void Update()
    {
        if (startGame)
        {
            if (musicGameObject != null)
            {
                // Volume drops 0.02 per frame, so from full volume the music object is destroyed
                // after about 50 frames.
                music.volume = music.volume - 0.02f;
                if (!(music.volume > 0))
                {
                    Object.Destroy(musicGameObject);
                }
            }
            if (!(startGameDoOnce))
            {
                global.selectedTrack = (int)(currentSelectedLevel);
                startGameDoOnce = true;
            }
            // The speed begins at -0.8 and grows 0.03 per frame, so rotation starts on the 27th
            // frame (-0.8 + 27 × 0.03 = 0.01) and then keeps accelerating.
            gameStartRotSpeed += 0.03f;
            if (!(gameStartRotSpeed <= 0))
            {
                Vector3 cameraAngles = cameraHolder.eulerAngles;
                // Subtracting from a yaw near 0 wraps the angle to just under 360, so the checks
                // below see it counting down from 360.
                cameraAngles.y = cameraHolder.eulerAngles.y - gameStartRotSpeed;
                cameraHolder.eulerAngles = cameraAngles;
            }
            // The scene loads once the yaw falls into the open range between 200 and 260.
            if (!(cameraHolder.eulerAngles.y >= 260))
            {
                if (!(cameraHolder.eulerAngles.y <= 200))
                {
                    Application.LoadLevel((int)(currentSelectedLevel + loadLevelNrOffset));
                }
            }
            if (!(cameraHolder.eulerAngles.y <= 200))
            {
                if (!(cameraHolder.eulerAngles.y >= 355))
                {
                    // While the yaw is between 200 and 355, each channel closes 5% of its
                    // remaining gap to fadeToColour per frame; for example, red going from 0
                    // toward 1 reads 0.05, then 0.0975.
                    Color backgroundColour = mainCamera.backgroundColor;
                    backgroundColour.r = mainCamera.backgroundColor.r + (fadeToColour.r - mainCamera.backgroundColor.r) * 0.05f;
                    mainCamera.backgroundColor = backgroundColour;
                    backgroundColour = mainCamera.backgroundColor;
                    backgroundColour.g = mainCamera.backgroundColor.g + (fadeToColour.g - mainCamera.backgroundColor.g) * 0.05f;
                    mainCamera.backgroundColor = backgroundColour;
                    backgroundColour = mainCamera.backgroundColor;
                    backgroundColour.b = mainCamera.backgroundColor.b + (fadeToColour.b - mainCamera.backgroundColor.b) * 0.05f;
                    mainCamera.backgroundColor = backgroundColour;
                }
            }
        }
        else
        {
            Vector3 cameraAngles = cameraHolder.eulerAngles;
            // The idle yaw shrinks by 10% per frame: 90, 81, 72.9 and on toward 0.
            cameraAngles.y = cameraHolder.eulerAngles.y * 0.9f;
            cameraHolder.eulerAngles = cameraAngles;
        }
    }
    public virtual IEnumerator loadLevelPreview(int levelNr)
    {
        // For example, levelNr 3 loads "Prefabs/track3". The instance starts at zero scale under
        // allLevels and has LevelSelectLevelAppear added.
        GameObject track             = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/track" + levelNr)));
        track.name                   = "Track";
        track.transform.parent       = allLevels;
        track.transform.localScale   = Vector3.zero;
        track.AddComponent("LevelSelectLevelAppear");
        yield break;
    }
}
