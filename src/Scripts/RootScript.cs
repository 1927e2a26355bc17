/*
 * Runs the race scene: Start finds the players, HUD texts, buttons and checkpoints and decides how
 * many racers take part, then Update drives a timed countdown that pans the camera, shows and
 * voices each step and sets gameStarted at "Go!". Update also opens the finish menu once every
 * racing player has finished, and each frame it ranks all four players by playerPosValue and
 * writes each one's 1-based racePos. The racer count comes from the Global object's playerStates
 * when that object exists, otherwise it is the fixed four.
 */
using System;

using UnityEngine;

[Serializable()]
public class RootScript : MonoBehaviour
{
    /// <summary>
    /// Per-player progress score, indexed by player number; Update ranks players by it, with higher
    /// meaning further ahead, and this class only zeroes it in Start.
    /// </summary>
    public float[] playerPosValue;
    /// <summary>
    /// Inverse of playerPosition: the index is the 0-based rank and the value is the player number
    /// at that rank.
    /// </summary>
    public float[] playerPositions;
    /// <summary>
    /// The index is the player number and the value is that player's 0-based rank, so 0 is the
    /// leader.
    /// </summary>
    public float[] playerPosition;

    public GUIText leaderBoardText;
    public GUIText countDownText;
    public PlayerScript[] player;
    public int actualNrOfPlayers;
    /// <summary>
    /// Fixed count of player objects, Player0 to Player3; every array and ranking loop uses it even
    /// when fewer racers take part.
    /// </summary>
    int nrOfPlayers = 4;
    public float nrOfCheckpoints;
    public int nrOfLaps = 3;
    public bool gameStarted;
    public bool gamePaused;
    Transform mainCamera;
    float cameraPanAmount;
    GlobalScript Global;
    public int nrOfPlayersFinishedRace;
    /// <summary>
    /// Countdown clock that advances 80 units per unpaused second, so starting at -120 gives 1.5 s
    /// before GET READY; each of the steps 3, 2 and 1 spans 90 units, about 1.125 s.
    /// </summary>
    public float countDownTimer = -120;
    bool raceOverDoOnce;

    GameObject playButton;
    GameObject pauseButton;
    GameObject optionsBackground;
    GUITexture countDownTextBackground;

    AudioSource music;
    public GameObject sounds;
    int countDownState;               //0 = none, 1 = get ready, 2 = counting, 3 = go

    public void Start()
    {
        sounds = new GameObject();
        sounds.name = "sounds";
        sounds.AddComponent("AudioSource");

        pauseButton = GameObject.Find("pauseButton");
        playButton = GameObject.Find("playButton");
        optionsBackground = GameObject.Find("optionsBackground");
        countDownTextBackground = (GUITexture)GameObject.Find("countDownTextBackground").GetComponent(typeof(GUITexture));
        countDownTextBackground.enabled = false;
        music = (AudioSource)this.gameObject.AddComponent("AudioSource");
        music.loop = true;
        music.playOnAwake = false;
        music.clip = (AudioClip)Resources.Load("Sounds/game_music");

        if (GameObject.Find("/Global") != null) //Gets Global-values if the script isn't running the tutorial
        {
            Global = (GlobalScript)GameObject.Find("/Global").GetComponent(typeof(GlobalScript));
            // Only non-zero states count, e.g. states {1,0,2,0} give two racers; the race-over
            // check in Update compares against this total.
            actualNrOfPlayers = 0;
            for (int i = 0; i < Global.playerStates.Length; i++) //Checks how many players are going to race
            {
                if (Global.playerStates[i] != 0)
                    actualNrOfPlayers++;
            }
            nrOfLaps = Global.nrOfLaps; //Gets how many laps this circuit has
        }
        else
            actualNrOfPlayers = nrOfPlayers;


        mainCamera = transform.Find("Main Camera"); //Get the camera object        

        //Changes the view slightly for a better look
        Vector3 cameraAngles = mainCamera.localEulerAngles;
        cameraAngles.x = 5;
        mainCamera.localEulerAngles = cameraAngles;


        // Player objects are looked up by name for all four slots, so Player0 to Player3 must
        // exist in the scene or the GetComponent call on a null result throws.
        player = new PlayerScript[nrOfPlayers]; //player-objects

        playerPosValue = new float[nrOfPlayers];
        for (int i = 0; i < nrOfPlayers; i++) //Gets all player-scripts
        {
            player[i] = (PlayerScript)GameObject.Find("Player" + i).GetComponent(typeof(PlayerScript));
            playerPosValue[i] = 0;
        }
        playerPositions = new float[nrOfPlayers];
        playerPosition = new float[nrOfPlayers];


        leaderBoardText = (GUIText)GameObject.Find("leaderBoard").GetComponent(typeof(GUIText));
        countDownText = (GUIText)GameObject.Find("countDownText").GetComponent(typeof(GUIText));

        GameObject[] checkpoints = GameObject.FindGameObjectsWithTag("checkpoint"); //Gets how many checkpoints there are in the scene
        nrOfCheckpoints = checkpoints.Length;

        countDownText.text = string.Empty;
        leaderBoardText.text = string.Empty;
    }

    public void Update()
    {
        // The whole countdown block, camera pan included, runs only while the timer is below 410
        // at the start of the frame.
        if (countDownTimer < 410)
        {
            // Pans the camera pitch toward 45 degrees: the step is 4% of the remaining angle,
            // capped at 0.3 degrees per frame at 60 fps and scaled by deltaTime; from the starting
            // 5 degrees, (45-5)*0.04 = 1.6 is capped to 0.3, and the pan only slows within 7.5
            // degrees of 45.
            cameraPanAmount = ((45 - mainCamera.localEulerAngles.x) * 0.04f);
            if (cameraPanAmount > 0.3f) { cameraPanAmount = 0.3f; }
            Vector3 cameraAngles = mainCamera.localEulerAngles;
            cameraAngles.x = mainCamera.localEulerAngles.x + cameraPanAmount * (60 * Time.deltaTime);
            mainCamera.localEulerAngles = cameraAngles;

            // Pausing freezes the countdown but not the camera pan above.
            if (!gamePaused)
                countDownTimer = countDownTimer + 80 * Time.deltaTime;
            if (countDownTimer >= 0 && countDownTimer < 90)
            {
                // Each step's sound plays once: countDownState must equal the step's index and is
                // then advanced, so later frames in the same range skip the sound.
                if (countDownState == 0)
                {
                    sounds.audio.PlayOneShot((AudioClip)Resources.Load("Sounds/countdown_get_ready"));
                    countDownState++;
                }
                countDownTextBackground.enabled = true;
                countDownText.text = "GET READY!";
            }
            else if (countDownTimer >= 90 && countDownTimer < 180)
            {
                if (countDownState == 1)
                {
                    sounds.audio.PlayOneShot((AudioClip)Resources.Load("Sounds/countdown_counting"));
                    countDownState++;
                }
                Rect newSize = countDownTextBackground.pixelInset;
                newSize.width = 150;
                countDownTextBackground.pixelInset = newSize;
                // Recentres the background after resizing: x becomes minus half the width, -75 for
                // 150 px here and -85 for the wider Go box.
                Rect newPos = countDownTextBackground.pixelInset;
                newPos.x = -countDownTextBackground.pixelInset.width / 2;
                countDownTextBackground.pixelInset = newPos;
                countDownText.text = "3";
            }
            else if (countDownTimer >= 180 && countDownTimer < 270)
            {
                if (countDownState == 2)
                {
                    sounds.audio.PlayOneShot((AudioClip)Resources.Load("Sounds/countdown_counting"));
                    countDownState++;
                }
                countDownText.text = "2";
            }
            else if (countDownTimer >= 270 && countDownTimer < 360)
            {
                if (countDownState == 3)
                {
                    sounds.audio.PlayOneShot((AudioClip)Resources.Load("Sounds/countdown_counting"));
                    countDownState++;
                }
                countDownText.text = "1";
            }
            else if (countDownTimer >= 360 && countDownTimer < 410)
            {
                if (countDownState == 4)
                {
                    sounds.audio.PlayOneShot((AudioClip)Resources.Load("Sounds/countdown_go"));
                    countDownState++;
                }
                if (!music.isPlaying)
                    music.Play();
                // This class never clears gameStarted, so it stays true once Go is reached.
                gameStarted = true;
                countDownText.text = "Go!";
                Rect newSize = countDownTextBackground.pixelInset;
                newSize.width = 170;
                countDownTextBackground.pixelInset = newSize;

                Rect newPos = countDownTextBackground.pixelInset;
                newPos.x = -countDownTextBackground.pixelInset.width / 2;
                countDownTextBackground.pixelInset = newPos;
            }
            else if (countDownTimer >= 410)
            {
                Destroy(countDownTextBackground.transform.gameObject);
                countDownText.text = string.Empty;
            }
        }
        // raceOverDoOnce keeps the finish menu from being set up again on later frames.
        if (nrOfPlayersFinishedRace == actualNrOfPlayers && !raceOverDoOnce)
        {
            pauseButton.SetActive(false);
            playButton.SetActive(false);
            optionsBackground.SetActive(true);
            ((TextMesh)GameObject.Find("TopText").GetComponent(typeof(TextMesh))).text = "Race finished!";
            ((AudioSource)GameObject.Find("root").GetComponent(typeof(AudioSource))).audio.volume = 0.6f;

            // AdHandler is moved to x = -10 here; the level-select button moves it to x = 10.
            Vector3 adHandlerPosition = GameObject.Find("AdHandler").transform.position;
            adHandlerPosition.x = -10f;
            GameObject.Find("AdHandler").transform.position = adHandlerPosition;

            raceOverDoOnce = true;
        }

        // Each player's rank starts at 3 and drops by one for every other player with a strictly
        // lower score; e.g. scores {5,2,7,3} give ranks 1, 3, 0 and 2, so playerPositions becomes
        // {2,0,3,1}.
        for (int i = 0; i < nrOfPlayers; i++) //Orders the players through their checkpoint count
        {
            int position = nrOfPlayers - 1;
            for (int j = 0; j < nrOfPlayers; j++)
            {
                if (playerPosValue[i] > playerPosValue[j] && i != j)
                    position -= 1;
            }
            playerPositions[position] = i;
            playerPosition[i] = position;
        }
        for (int i = 0; i < nrOfPlayers; i++) //Gives each player a position for performance-saving
        {
            // racePos is 1-based, so in the example above player 2 gets racePos 1 and player 1
            // gets racePos 4.
            player[i].racePos = playerPosition[i] + 1;
        }
    }
}
