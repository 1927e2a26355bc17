/*
 * Drives one racer, human or bot, on a track where each press turns the car a quarter turn to the
 * side given by the last track piece it entered. Start reads this player's slot state from the
 * Global object and caches child transforms, sounds and labels. Update runs only while the shared
 * root reports a started, unpaused game: it reads input or the bot countdown, sets speed, eases
 * the rotation, plays the crash and respawn sequence, and writes a progress score into the root.
 * Trigger callbacks feed that loop: track pieces set the turn side and bot timing, checkpoints set
 * respawn data, boosters add speed and the finish line counts laps.
 */
using UnityEngine;

[System.Serializable]
public class PlayerScript : MonoBehaviour {
	
	/// <summary>
	/// Indexes Global.playerStates and root.playerPosValue, and picks this player's touch quadrant
	/// or key.
	/// </summary>
	public int playerNr;
	public bool bot;
	/// <summary>
	/// Distance budget that shrinks with speed; a bot turns when it rounds below zero.
	/// botJustTurned allows one turn per countdown until the next corner trigger rearms it.
	/// </summary>
	float botTurnTimer;
	bool botJustTurned = true;
	bool botTurnInNextSplit;
	
	public float targetSpeed = 8f;
	float speed;
	/// <summary>
	/// Speed applied to the rigidbody: speed plus boost, or half of speed while a turn animation
	/// runs.
	/// </summary>
	float actualSpeed = 8f;
	float boostSpeed;
	
	/// <summary>
	/// Heading in quarter turns, where 1 means 90°. fakeAngle is the eased heading in degrees that
	/// chases angle * 90.
	/// </summary>
	public float angle;
	float fakeAngle;
	float angleDiff;
	
	/// <summary>
	/// False while the turn animation runs, so presses in that window are dropped.
	/// </summary>
	bool allowTurn = true;
	bool turn;
	public bool tempTurn;
	bool turnKeyDown;
	float turnAnimTimer;
	public bool turnRight;
	
	Transform carTop;
	float carTopYSpeed;
	
	Transform driver;
	float driverStartZ;
	
	bool crashed;
	float crashTimer;
	Vector3 respawnPos;
	float respawnAngle;
	bool respawnTurnRight;
	float checkpointsPassed;
	public float racePositionValue;
	public float racePos;
	
	/// <summary>
	/// False after the crash shrink; Update regrows the car while it is false and not crashed.
	/// </summary>
	bool fullSize = true;
	
	RootScript root;
	
	Transform frontRotatePoint;
	float crashRotSpeed;
	
	TextMesh positionText;
	Transform positionTextTransform;
	
	int laps;
	TextMesh lapText;
	Transform lapTextTransform;
	int lapTextTimer;
	public bool allLapsCompleted;
	
	ParticleSystem exhaustParticles;
	
	int speedBoostDecelerationPos;
	
	GlobalScript Global;
	
	AudioSource sounds;
	
	GameObject engineSoundsGameObject;
	AudioSource engineSounds;
	float hornTimer;
	
	public virtual void Start () {
		if (GameObject.Find("Global") != null) {
			// Slot state 0 removes this car, 1 makes it a bot and 2 a human; with no Global object
			// the inspector's bot value stays.
			Global = (GlobalScript)GameObject.Find("Global").GetComponent(typeof(GlobalScript));
			
			if (Global.playerStates[playerNr] == 0)
				Destroy(this.gameObject);
			else if(Global.playerStates[playerNr] == 1)
				bot = true;
			else if(Global.playerStates[playerNr] == 2)
				bot = false;
		}
		
		transform.name = "Player" + playerNr;
		
		//ENGINE SOUNDS:
		engineSoundsGameObject = new GameObject("engineSounds");					engineSoundsGameObject.transform.parent = this.transform;
		// The engine loop starts at zero volume and pitch; Update sets both from speed every
		// frame.
		engineSounds = (AudioSource)engineSoundsGameObject.AddComponent("AudioSource");
		engineSounds.clip = (AudioClip)Resources.Load("Sounds/game_driving");
		engineSounds.loop = true;		engineSounds.playOnAwake = false;		engineSounds.volume = 0f;		engineSounds.pitch = 0f;
		engineSounds.Play();
		//NORMAL SOUNDS:
		sounds = (AudioSource)this.gameObject.AddComponent("AudioSource");
		
		positionText = (TextMesh)transform.Find("positionText").gameObject.GetComponent(typeof(TextMesh));
		positionTextTransform = transform.Find("positionText");
		
		lapText = (TextMesh)transform.Find("lapText").gameObject.GetComponent(typeof(TextMesh));
		lapTextTransform = transform.Find("lapText");
		
		exhaustParticles = (ParticleSystem)transform.Find("exhaustParticles").GetComponent(typeof(ParticleSystem));
		
		fakeAngle = transform.eulerAngles.y;
		// Heading converted to quarter turns, e.g. yaw 180 gives angle 2.
		angle = fakeAngle / 90f;
		
		carTop = transform.Find("Car");
		
		driver = transform.Find("Car/Character");
		driverStartZ = driver.localPosition.z;
		
		frontRotatePoint = transform.Find("frontRotatePoint");
		
		root = (RootScript)GameObject.Find("root").GetComponent(typeof(RootScript));
		
		// The start position is the first respawn point and the origin for the distance part of
		// the progress score.
		respawnPos = transform.position;
	}
	
	public virtual void Update () {
		if (root.gameStarted && !root.gamePaused) {
			if (!crashed) {
				hornTimer -= 1;
				
				// After a respawn the car regrows 0.1 per 60fps frame, from zero to full size in
				// about ten frames.
				if (!fullSize) {
					transform.localScale = transform.localScale + Vector3.one * 0.1f * (60 * Time.deltaTime);
					if (transform.localScale.y > 1f) {
						transform.localScale = Vector3.one;
						fullSize = true;
					}
				}
				
				// Accelerates 0.1 per 60fps frame up to targetSpeed; from 0 to 8 takes 80 frames.
				speed += 0.1f * (60 *Time.deltaTime);
				if (speed > targetSpeed) speed = targetSpeed;
				
				if (!bot) {
					if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
						int touchNr = 0;
						tempTurn = false;
						
						
						// Each human owns one screen quadrant, with touch origin bottom-left:
						// player 0 bottom-right, 1 bottom-left, 2 top-left, 3 top-right. tempTurn
						// is true while any touch lies in it.
						if (playerNr == 0) {
							touchNr = 0;
							while (touchNr < Input.touchCount) {
								if (Input.GetTouch(touchNr).position.x > Screen.width / 2 && Input.GetTouch(touchNr).position.y < Screen.height / 2)
									tempTurn = true;
								touchNr++;
							}
						}
						else if (playerNr == 1) {
							touchNr = 0;
							while (touchNr < Input.touchCount) {
								if (Input.GetTouch(touchNr).position.x < Screen.width / 2 && Input.GetTouch(touchNr).position.y < Screen.height / 2)
									tempTurn = true;
								touchNr++;
							}
						}
						else if (playerNr == 2) {
							touchNr = 0;
							while (touchNr < Input.touchCount) {
								if (Input.GetTouch(touchNr).position.x < Screen.width / 2 && Input.GetTouch(touchNr).position.y > Screen.height / 2)
									tempTurn = true;
								touchNr++;
							}
						}
						else if (playerNr == 3) {
							touchNr = 0;
							while (touchNr < Input.touchCount) {
								if (Input.GetTouch(touchNr).position.x > Screen.width / 2 && Input.GetTouch(touchNr).position.y > Screen.height / 2)
									tempTurn = true;
								touchNr++;
							}
						}
						
						// turn fires only on the first frame the quadrant is touched; turnKeyDown
						// holds it off until no touch is left there.
						turn = false;
						if (tempTurn) {
							if (turnKeyDown == false) {
								turn = true;
								turnKeyDown = true;
							}
						} else
							turnKeyDown = false;
					}
					else {
						tempTurn = false;
						
						// Off mobile, only player 0 (mouse button) and player 1 (space) read
						// input; both calls report just the frame of the press.
						if (playerNr == 0) {
							turn = Input.GetMouseButtonDown(0);
							if (turn) tempTurn = true;
						} else if (playerNr == 1) {
							turn = Input.GetKeyDown(KeyCode.Space);
							if (turn) tempTurn = true;
						}
					}
				} else {
					// Example: a timer of 20 at actualSpeed 8 drains 59.2 per second, so the bot
					// turns about 0.34 s after entering the piece.
					botTurnTimer -= actualSpeed * (7.4f * Time.deltaTime);
					if (Mathf.Round(botTurnTimer) < 0 && !botJustTurned) {
						turn = true;
						botJustTurned = true;
					}
				}
				
				// A turn steps angle one quarter toward turnRight, makes the body hop and halves
				// speed until the animation ends.
				if (turn) {
					if (allowTurn) {
						sounds.pitch = Random.Range(0.8f,1.1f);
						sounds.volume = Random.Range(0.4f,0.7f);
						sounds.audio.PlayOneShot((AudioClip)Resources.Load("Sounds/game_jump_" + Random.Range(1,4)));
						
						if (turnRight)
							angle += 1;
						else
							angle -= 1;
						
						allowTurn = false;
						
						carTopYSpeed += 0.2f;
						actualSpeed = speed/2;
					}
					
					// Cleared even when allowTurn blocked it, so a press during the animation is
					// not queued.
					turn = false;
				}
				
				
				if (!allowTurn) {
					// The animation is shorter at higher speed: at targetSpeed 8 with no boost the
					// timer gains 1 per 60fps frame and ends after 16 frames; with boost 8 it
					// gains 2.
					turnAnimTimer += (targetSpeed + boostSpeed) / 8f * (60 * Time.deltaTime);
					if (turnAnimTimer > 15) {
						actualSpeed = speed+boostSpeed;
						allowTurn = true;
						turnAnimTimer = 0;
					}
				} else {
					actualSpeed = speed+boostSpeed;
				}
				
				// Each 60fps frame covers 12% of the remaining gap, so turning from 0 toward 90
				// starts with 10.8°. The same delta is added to the transform, keeping both in
				// step.
				angleDiff = (angle * 90 - fakeAngle) * 0.12f * (60 * Time.deltaTime);
				
				fakeAngle += angleDiff;
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + angleDiff, transform.eulerAngles.z);
				
				// Boost decays 15.18 per second, so a fresh +15 lasts about one second; the
				// exhaust stops when it reaches zero.
				boostSpeed -= 15.18f * Time.deltaTime;
				if (boostSpeed < 0) {
					exhaustParticles.enableEmission = false;
					boostSpeed = 0;
				}
				
				// Only x and z are replaced, so the y velocity from gravity is kept.
				rigidbody.velocity = new Vector3(transform.forward.x * actualSpeed, rigidbody.velocity.y, rigidbody.velocity.z);
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, transform.forward.z * actualSpeed);
				
			} else {
				tempTurn = false;
				
				// The car pitches around frontRotatePoint at a speed that starts at 3 +
				// actualSpeed / 2 and falls 0.6 per 60fps frame, so it tips forward, then back;
				// once pitch leaves 0 to 180 it is set level on the ground.
				crashRotSpeed -= 0.6f * (60 *Time.deltaTime);
				
				transform.RotateAround(frontRotatePoint.position, transform.right, crashRotSpeed);
				
				if (transform.localEulerAngles.x < 0 || transform.localEulerAngles.x > 180) {
					crashRotSpeed = 0;
					transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, transform.localEulerAngles.z);
					transform.position = new Vector3(transform.position.x, 0, transform.position.z);
				}
				
				crashTimer += 1 * (60 *Time.deltaTime);
				
				// Zeroed on every crashed frame so the car stays put and restarts from zero speed
				// after respawn.
				actualSpeed = 0;
				speed = 0;
				boostSpeed = 0;
				rigidbody.velocity = Vector3.zero;
				
				// crashTimer counts 60fps frames; from 30 the car shrinks 0.1 per frame to zero,
				// hiding it before it moves to the respawn point.
				if (crashTimer >= 30) {
					if (fullSize) {
						transform.localScale = transform.localScale - Vector3.one * 0.1f * (60 * Time.deltaTime);
						if (transform.localScale.y < 0f) {
							transform.localScale = Vector3.zero;
							fullSize = false;
						}
					}
				}
				// The delay depends on race position: racePos 1 waits 100 ticks and racePos 4
				// waits 40, so cars further back return sooner.
				if (crashTimer >= (120 - (20f*racePos))) {
					transform.position = respawnPos;
					transform.eulerAngles = Vector3.zero;
					angle = respawnAngle;
					angleDiff = 0;
					// The heading is restored at once from the checkpoint's quarter-turn index,
					// and the bot countdown stays off until the next corner.
					fakeAngle = angle * 90;
					transform.eulerAngles = new Vector3(transform.eulerAngles.x, fakeAngle, transform.eulerAngles.z);
					turnRight = respawnTurnRight;
					botTurnTimer = 0;
					botJustTurned = true;
					
					crashTimer = 0;
					crashed = false;
				}
			}
			
			
			// actualSpeed includes boost, so volume keeps only 10% of the boost and pitch 30%; at
			// speed 8 with no boost, pitch is 1.1.
			engineSounds.volume = 0.4f +  (actualSpeed - boostSpeed*0.9f)/7;
			engineSounds.pitch	=  0.3f +	(actualSpeed - boostSpeed*0.7f)/10;
			
			// Body hop: 0.02 gravity per frame, bouncing off y 0 with 60% of its speed reversed.
			carTopYSpeed -= 0.02f * (60*Time.deltaTime);
			carTop.localPosition = new Vector3(carTop.localPosition.x, carTop.localPosition.y + carTopYSpeed * (60*Time.deltaTime), carTop.localPosition.z);
			if (carTop.localPosition.y < 0) {
				carTopYSpeed *= -0.6f;
				carTop.localPosition = new Vector3(carTop.localPosition.x, 0, carTop.localPosition.z);
			}
			
			
			driver.localPosition = new Vector3(driver.localPosition.x, driver.localPosition.y, driverStartZ + carTop.localPosition.y*0.8f);
			
			
			// Laps outweigh checkpoints, which outweigh distance from the last checkpoint: 2 laps,
			// 3 checkpoints and 12.5 units give 20312.5.
			racePositionValue = (laps*10000 + (checkpointsPassed * 100) + Vector3.Distance(transform.position, respawnPos));
			root.playerPosValue[playerNr] = racePositionValue;
			
			// The position label stops updating once all laps are done.
			if (laps < root.nrOfLaps) positionText.text = ("" + racePos);
			
			// The timer counts frames down to 1 and stays there, keeping the lap label empty.
			if (lapTextTimer == 1) lapText.text = string.Empty;
			else if (lapTextTimer > 0) lapTextTimer--;
			
			// Labels face 180° when yaw × 1.2 is at least 270 or under 90, i.e. yaw of at least
			// 225° or under 75°.
			if (transform.eulerAngles.y * 1.2f >= 270f || transform.eulerAngles.y * 1.2f < 90f) {
				lapTextTransform.localEulerAngles = new Vector3(lapTextTransform.localEulerAngles.x, 180f, lapTextTransform.localEulerAngles.z);
				positionTextTransform.localEulerAngles = new Vector3(positionTextTransform.localEulerAngles.x, 180f, positionTextTransform.localEulerAngles.z);
			} else {
				lapTextTransform.localEulerAngles = new Vector3(lapTextTransform.localEulerAngles.x, 0f, lapTextTransform.localEulerAngles.z);
				positionTextTransform.localEulerAngles = new Vector3(positionTextTransform.localEulerAngles.x, 0f, positionTextTransform.localEulerAngles.z);
			}	
		} else {
			// Before the start or while paused: sound muted and horizontal velocity zeroed, with
			// vertical velocity left to gravity.
			sounds.volume = 0f;
			engineSounds.volume = 0f;
			rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, rigidbody.velocity.z);
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0);
		}
	}
	
	public virtual void OnTriggerEnter (Collider trig) {
		if (trig.tag == "track") {
			if (bot) {
				// A piece flagged this way stores the request until the bot reaches a corner or
				// split.
				TurnScript ts = (TurnScript)trig.gameObject.GetComponent(typeof(TurnScript));
				if (ts.botTurnInNextSplit == true)
					botTurnInNextSplit = true;
				
				// A bot arms its countdown unless the piece says to ignore it; randomBotIgnore
				// ignores half the time, and a stored request overrides both.
				if (!ts.botIgnore && !ts.randomBotIgnore || ((ts.randomBotIgnore && Random.value > 0.5f) || botTurnInNextSplit)) {
					if (trig.name.Contains("corner") || trig.name.Contains("split")) {
						botTurnInNextSplit = false;
						
						botJustTurned = false;
						// The delay scales with the piece's smaller horizontal size: at width 4
						// the timer starts between 15.2 and 23.2.
						botTurnTimer = Random.Range(3.8f * Mathf.Min(trig.bounds.size.x, trig.bounds.size.z), 5.8f * Mathf.Min(trig.bounds.size.x, trig.bounds.size.z));
					}
				}
			}
			
			// Every track piece, for humans too, sets the side of the next turn.
			turnRight = ((TurnScript)trig.gameObject.GetComponent(typeof(TurnScript))).turnRight;
		} else if (trig.tag == "checkpoint") {
			// A checkpoint counts only if it differs from the current respawn point, so entering
			// the same one again adds nothing.
			if (respawnPos != trig.transform.position) checkpointsPassed += 1;
			
			respawnPos = trig.transform.position;
			// Yaw is stored as a quarter-turn index, e.g. 270° gives 3, together with the current
			// turn side.
			respawnAngle = Mathf.Round(trig.transform.eulerAngles.y / 90);
			respawnTurnRight = turnRight;
		} else if (trig.tag == "speedBooster") {
			sounds.pitch =	Random.Range(0.9f,1.1f);
			sounds.volume =	Random.Range(0.7f,1f);
			sounds.PlayOneShot((AudioClip)Resources.Load("Sounds/game_boost"));
			
			exhaustParticles.playbackSpeed = 1f;
			exhaustParticles.enableEmission = true;
			speedBoostDecelerationPos = (int)racePos;
			
			// A booster hit from near zero boost adds 15, and a hit while still boosted adds 7.
			if (boostSpeed < 1)
				boostSpeed += 15;
			else
				boostSpeed += 7f;
		} else if (trig.tag == "finishLine") {
			// A lap counts only after half of root.nrOfCheckpoints were passed, e.g. 4 of 8; each
			// lap resets the count.
			if (checkpointsPassed >= (root.nrOfCheckpoints / 2)) {
				laps++;
				checkpointsPassed = 0;
				
				if (laps >= root.nrOfLaps) {
					// The flag stops later crossings from counting again; bot = true hands the car
					// to the bot logic.
					if (!allLapsCompleted) {
						bot = true;
						positionText.text = string.Empty;
						
						
						
						// The top three get a trophy that follows this player.
						if (racePos < 4) {
							GameObject trophy = (GameObject)Instantiate(Resources.Load("Prefabs/trophy"));
							TrophyScript ts = (TrophyScript)trophy.transform.Find("trophyIn").GetComponent(typeof(TrophyScript));
							ts.stickToPlayer = playerNr;
							ts.trophyPos = (int)racePos;
						}
						
						
						
						root.nrOfPlayersFinishedRace++;
						// Last place gets its own clip; others get a pitch from position, e.g.
						// racePos 2 gives 0.75.
						if (racePos != root.actualNrOfPlayers) {
							sounds.pitch =	1f - (racePos / 4) * 0.5f;
							sounds.volume = 1f;
							sounds.PlayOneShot((AudioClip)Resources.Load("Sounds/game_finish"));
						} else {
							sounds.pitch =	1f;
							sounds.volume = 1f;
							sounds.PlayOneShot((AudioClip)Resources.Load("Sounds/game_finished"));
						}
						
						allLapsCompleted = true;
					}
				} else {
					sounds.pitch =	1f - (racePos / 4) * 0.3f;
					sounds.volume = 1f;
					sounds.PlayOneShot((AudioClip)Resources.Load("Sounds/game_lap"));
					// Shows the number of the coming lap for 180 frames.
					lapText.text = "Lap: " + (laps+1) + "/" + root.nrOfLaps;
					lapTextTimer = 180;
				}
			}
		}
	}
	
	public virtual void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.tag == "track") {
			if (!crashed) {
				// A car still regrowing below half scale cannot crash; other colliders sound the
				// horn instead.
				if (transform.localScale.y > 0.5f) {
					sounds.pitch =	Random.Range(0.9f,1.1f);
					sounds.volume =	Random.Range(0.3f,0.7f);
					sounds.audio.PlayOneShot((AudioClip)Resources.Load("Sounds/game_crash_" + Random.Range(1,4)));
					carTopYSpeed += 0.1f;
					crashRotSpeed = 3 + actualSpeed / 2;
					
					exhaustParticles.playbackSpeed = 2f;
					exhaustParticles.enableEmission = false;
					
					crashed = true;
				}
			}
		} else {
			if (hornTimer <= 0) {
				sounds.pitch =	Random.Range(0.95f,1.05f);
				sounds.volume =	Random.Range(0.1f,0.2f);
				sounds.audio.PlayOneShot((AudioClip)Resources.Load("Sounds/game_horn_" + Random.Range(1,4)));
				// hornTimer drops one per Update frame, so the next horn can play after 40 to 69
				// frames.
				hornTimer = 40 + Random.Range(0,30);
			}
		}
	}
}
