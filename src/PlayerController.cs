/*
 * Drives one networked cube character in a Photon room. For the local owner it reads two on-screen
 * joysticks (or the A, Q and D keys), moves the character with a CharacterController, charges and
 * fires projectiles, and broadcasts animation, particle and buff changes by RPC so every client
 * shows the same state. Awake caches child objects, components and equipment-derived stats, and
 * Start wires joystick listeners only for a local human. Update simulates only where isMine is
 * set, choosing grounded Movement or free Fly while wings are on. Death runs GoDie, then resetPos
 * three seconds later, which grants a short buffered invulnerability window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerController : Photon.MonoBehaviour {

	/// <summary>
	/// Base horizontal speed in units per second; speedJoystick is derived from it and mobility.
	/// </summary>
	public float speed = 8f;
	public float jumpSpeed = 8f;
	public float gravity = 20f;
	/// <summary>
	/// Widens the joystick angle bands for walking: with 20, angles above 70 degrees count as right
	/// and below -70 as left.
	/// </summary>
	public float moveOffset = 20f;
	public float speedRotation = 9f;
	/// <summary>
	/// Cooldown in seconds, passed to Invoke("AllowFire") after each shot before canFire is
	/// restored.
	/// </summary>
	public float fireRate = 0.2f;
	public bodyAnimation curr_bodyAnimation;
	public ParticleSystem particlesShoot;
	public loadingBarScript loadingBar;
	public ParticleSystem invunerableParticles;
	public ParticleSystem deadParticles;
	public ParticleSystem shieldParticles;
	public ParticleSystem shieldExplodeParticles;
	public GameObject wingsGo;
	public AudioClip[] jumpSounds;
	public AudioClip[] groundSounds;
	public AudioClip[] deadSounds;
	public AudioClip respawnSound;
	public bool bot;
	/// <summary>
	/// Goes up when ArrowScore receives an ID other than myId and down when it matches.
	/// </summary>
	public int countArrowBot;
	public GameObject focusCamera;
	/// <summary>
	/// Starts as the Photon owner ID in Awake; Start overrides it with 9 for a bot and 1 for the
	/// human in a bot match, and ArrowScore compares against it.
	/// </summary>
	public int myId;

	/// <summary>
	/// Joystick angle in degrees from straight up; -1000 is set on release and tells Fly to stop
	/// moving.
	/// </summary>
	private float angleFly = 0f;
	private float magnitudeFly = 0f;
	private Animator wingsAnim;
	private Animator animator;
	private double m_lastNetworkDataReceivedTime;
	private Vector3 m_NetworkPosition;
	private Quaternion m_NetworkRotation;
	private CharacterController controller;
	/// <summary>
	/// Vertical velocity carried between frames, because Movement rebuilds moveDirection from zero
	/// every frame.
	/// </summary>
	private float save_y;
	private RaycastHit hit;
	private Ray ray;
	private Transform body;
	private Transform bow;
	private Transform childBow;
	private Transform childAmmo;
	private direction currDirection;
	private ParticleSystem move_particles;
	private ParticleSystem jump_particles;
	private GameObject arrowAvailable;
	private ETCJoystick joystickMove;
	private ETCJoystick joystickFire;
	private Vector3 moveDirection = Vector3.zero;
	private bool canFire = true;
	/// <summary>
	/// Realtime when aiming began; 100000 is a far-future placeholder restored after each shot.
	/// </summary>
	private float startTime = 100000f;
	/// <summary>
	/// jump is true from takeoff until the next grounded frame. askJump is a request from the move
	/// joystick that Movement consumes on the ground.
	/// </summary>
	private bool jump = false;
	private bool die = false;
	private bool askJump =false;
	public ScoreScript scoreScript;
	private Animator plusUnAnimation;
	private Animator lessUnAnimation;
	private float speedJoystick;
	private bool isMine;
	private WeaponManagerScript weaponManager;
	private bool invulnerable;
	private bool aimArrow;
	private bool wings;
	private bool shieldOn;
	private ParticleSystem smashCubeParticles;
	private bool onFire;
	private GameObject playerSelectedTriangle;
	private int equiped_torse;
	private int equiped_weapon;
	private int equiped_helmet;
	private int accuracy;
	private int fire_rate;
	private int mobility;
	private int damage;
	private SmoothCameraScript smoothCamera;
	private BotScript botScript;
	private CameraFollowScript cameraFollow;
	private GameSettingsScript settings;
	private PhotonView PhotonHealthBar;

	public enum bodyAnimation {     //	cube
		idle,					    //	default
		left,				        //	left
		right,				        //	right
		die                         //  die
	};

	private enum direction {
		left,
		right,
		stand
	};

	/// <summary>
	/// The child lookups by name depend on the prefab hierarchy; a missing child makes the
	/// following GetComponent call throw a NullReferenceException.
	/// </summary>
	void Awake(){
		weaponManager = GetComponentInChildren<WeaponManagerScript> ();
		controller = this.GetComponent<CharacterController>();
		scoreScript=GameObject.Find("score").GetComponent<ScoreScript>();
		animator = GetComponentInChildren<Animator> ();
		plusUnAnimation = transform.Find ("score").GetComponent<Animator> ();
		lessUnAnimation = transform.Find ("unscore").GetComponent<Animator> ();
		wingsAnim = wingsGo.GetComponent<Animator> ();
		move_particles = transform.Find ("particles_move").GetComponent<ParticleSystem> ();
		jump_particles =transform.Find ("particles_ground").GetComponent<ParticleSystem> ();
		smashCubeParticles = transform.Find ("fire_weapon").GetComponent<ParticleSystem> ();
		playerSelectedTriangle = transform.Find ("player_selected_triangle").gameObject;
		botScript = GetComponent<BotScript> ();
		body = transform.Find ("body");
		bow = transform.Find ("weapon");
		childBow = transform.Find ("weapon/child");
		childAmmo = transform.Find ("weapon/child_ammo");
		if (GameObject.Find ("Camera") && GameObject.Find ("Camera").GetComponent<SmoothCameraScript> ()) {
			smoothCamera = GameObject.Find ("Camera").GetComponent<SmoothCameraScript> ();
			smoothCamera.addPlayer (transform);
		}

		arrowAvailable = transform.Find ("weapon/child/Arrow").gameObject;
		currDirection = direction.stand;
		curr_bodyAnimation = bodyAnimation.idle;
		myId = photonView.ownerId;
		if (photonView.isMine) {
			isMine = true;
		}

		equiped_weapon = ObscuredPrefs.GetInt ("weapon_pos", -1);
		equiped_helmet = ObscuredPrefs.GetInt ("helmet_pos", -1);
		equiped_torse = ObscuredPrefs.GetInt ("torse_pos", -1);
		accuracy = 5;
		fire_rate = 5;
		mobility = 5;
		// With speed 8 and mobility 5: 8 + 40 / 100 = 8.4 units per second.
		speedJoystick = speed + ((speed * mobility) / 100f);
		// Base 25 plus a stored strength for each equipped slot index, each defaulting to 0; a
		// slot still at -1 reads the key "str_-1".
		damage = 25 + ObscuredPrefs.GetInt ("str_" + equiped_weapon, 0) + ObscuredPrefs.GetInt ("str_" + equiped_helmet, 0) + ObscuredPrefs.GetInt ("str_" + equiped_torse, 0);
		// The health bar has its own PhotonView, so RespawnLife is sent on that view.
		PhotonHealthBar = transform.Find ("Canvas_healthbar").GetComponent<PhotonView> ();
	}

	void Start () {
		// Only a local human with both joysticks present gets listeners and a settings reference;
		// elsewhere settings stays unset, which is why later uses of settings are guarded by !bot.
		if (!bot && isMine && GameObject.Find ("joystick_move") && GameObject.Find ("joystick_fire")) {
			if(photonView.isMine)
			arrowAvailable.SetActive (true);
			settings = GameObject.Find("GameSettings").GetComponent<GameSettingsScript>();
			settings.countProjectiles = 0;
			settings.countJump = 0;
			settings.countDead = 0;
			joystickMove = GameObject.Find ("joystick_move").GetComponent<ETCJoystick>();
			joystickFire = GameObject.Find ("joystick_fire").GetComponent<ETCJoystick>();
			joystickMove.onMove.AddListener(this.On_JoystickMove);
			joystickMove.onMoveEnd.AddListener (this.On_JoystickMoveEnd);
			joystickFire.onMove.AddListener(this.On_JoystickFire);
			joystickFire.onMoveEnd.AddListener (this.On_JoystickFireEnd);

			// The marker over the player is hidden after 6 seconds.
			Invoke ("HideTriangle", 6);

		} else if(!isMine) {
			playerSelectedTriangle.SetActive (false);
		}

		if (bot) {
			myId = 9;
			playerSelectedTriangle.SetActive (false);
			botScript.enabled = true;
		}


		if (photonView.isMine && GameObject.Find ("Camera") && GameObject.Find ("Camera").GetComponent<CameraFollowScript> () && !bot) {
			cameraFollow = GameObject.Find ("Camera").GetComponent<CameraFollowScript> ();
			cameraFollow.player = focusCamera.transform;
		}

		// In a bot match the human is fixed at ID 1 and the bot at 9, so ArrowScore can tell the
		// two sides apart.
		if (WaitingRoomScript.againstBot && !bot) {
			myId = 1;
		}
	}

	private void HideTriangle() {
		playerSelectedTriangle.SetActive (false);
	}

	/// <summary>
	/// Sets the Fly sentinel. Direction is left unchanged while dead.
	/// </summary>
	public void On_JoystickMoveEnd () {
		angleFly = -1000f;
		if (!die) {
			currDirection = direction.stand;
		}
	}

	/// <summary>
	/// Atan2(x, y) measures the angle clockwise from up: right is 90, left -90, up 0. Any stick
	/// position outside the two side bands means stand.
	/// </summary>
	public void On_JoystickMove(Vector2 move) {

		if (!die) {
			float magnitude = move.magnitude * 100f;
			float angle = Mathf.Atan2 (move.x, move.y) * Mathf.Rad2Deg;
			angleFly = angle;
			magnitudeFly = magnitude;

			if (angle > 90 - moveOffset && angle < 180) {
				currDirection = direction.right;
				if (!aimArrow) {
				}
			} else if (angle < -90 + moveOffset && angle > -180) {
				currDirection = direction.left;
				if (!aimArrow) {
				}
			} else {
				currDirection = direction.stand;
			}
			
			if (currDirection != direction.stand) {

				// Above 70% tilt gives full speed; lower tilt scales down, so magnitude 50 gives 5
				// units per second.
				if (magnitude > 70f)
					speedJoystick = speed + ((speed * mobility) / 100f);
				else
					speedJoystick = magnitude / 10f;
			}
			
			// A jump is requested by pushing more than 60% within 35 degrees of straight up, but
			// only when no jump is pending or in progress.
			if (magnitude > 60f && angle > -35f && angle < 35f && !askJump && !jump) {
				if (!bot)
					settings.countJump++;
				askJump = true;
			}
		}
	}

	/// <summary>
	/// The first call starts aiming and records the time. Later calls compute the charge, aim the
	/// bow and turn the body.
	/// </summary>
	public void On_JoystickFire(Vector2 move) {
		float angle;
		float magnitude;
		float timeLoad = 0;

		if (!die) {

			if (!aimArrow) {
				if (!bot)
					loadingBar.Show ();
				aimArrow = true;
				startTime = Time.realtimeSinceStartup;
			} else {
				timeLoad = Time.realtimeSinceStartup - startTime;
				// With fire_rate 5, full charge takes 0.6 - 0.03 = 0.57 seconds, and the bar fills
				// from 0 to 1; holding for 0.285 s shows 0.5.
				float time_to_fire = 0.6f - ((0.6f * fire_rate) / 100f);
				if (timeLoad > time_to_fire)
					timeLoad = time_to_fire;
				loadingBar.value = timeLoad / time_to_fire;
				if (canFire)
					loadingBar.EnableFire();
			}

			angle = Mathf.Atan2 (move.x, move.y) * Mathf.Rad2Deg;
			magnitude = move.magnitude * 100f;

			// Below 20% deflection the bow keeps its last aim.
			if (magnitude > 20f) {
				bow.localRotation = Quaternion.Euler (new Vector3 (angle - 90, 0, 0));
			}

			// Positive angles face right. RotateBody is sent only when the facing changes, so it
			// does not restart the crossfade every frame.
			if (magnitude > 20f && angle > 0 && angle < 180) {
				if (curr_bodyAnimation != bodyAnimation.right) {	
					curr_bodyAnimation = bodyAnimation.right;
					photonView.RPC ("RotateBody", PhotonTargets.All, "right");
				}
				// After 0.1 s of charge, the camera focus shifts 10 units toward the aiming side
				// along local z.
				if (timeLoad > .1f)
					focusCamera.transform.localPosition = new Vector3 (0, 0, 10);
			} else if (magnitude > 20f) {
				if (curr_bodyAnimation != bodyAnimation.left) {	
					curr_bodyAnimation = bodyAnimation.left;
					photonView.RPC ("RotateBody", PhotonTargets.All, "left");
				}
				if (timeLoad > .1f)
					focusCamera.transform.localPosition = new Vector3 (0, 0, -10);
			}

			if (magnitude > 20f) {
				// Aiming within 35 degrees of straight down while the wings are visible pulls the
				// camera focus downward.
				if ((angle < -145 && angle >= -180) || (angle > 145 && angle <= 180)) {
					if (wingsGo.activeInHierarchy && timeLoad > .1f) {
						focusCamera.transform.localPosition = new Vector3 (0f, -7, 0);
					}
				}
			}
		}


	}


	/// <summary>
	/// aimArrow is always cleared, so walking returns to full speed. A shot happens only if alive
	/// and the cooldown has expired, and the loading bar hides in every case.
	/// </summary>
	public void On_JoystickFireEnd () {
		aimArrow = false;
		if (!die && canFire) {

			Vector3 dir = Vector3.zero;
			canFire = false;
			startTime = 100000f;
			Invoke ("AllowFire", fireRate);

			arrowAvailable.SetActive (false);
			dir = transform.position - bow.position;
			dir = dir.normalized;

			photonView.RPC ("Particles_shoot", PhotonTargets.All);
			Vector3 shootPos;

			// The slingshot projectile spawns from the ammo child; all other projectiles spawn
			// from the bow child.
			if (weaponManager.projectilesName == "ammo_slingshot") {
				shootPos = childAmmo.position;
			} else {
				shootPos = childBow.position;
			}

			if (!bot) {
				settings.CountArrow ++;
				settings.countProjectiles += 1;
			}

			GameObject instance;
			// PhotonNetwork.Instantiate spawns the prefab named after the current projectile for
			// every client in group 0.
			instance = PhotonNetwork.Instantiate ("" + weaponManager.projectilesName, shootPos, bow.rotation, 0);

			instance.GetComponent <Rigidbody>().isKinematic = false;
			Arrow arrow = instance.GetComponent <Arrow> ();
			arrow.myPlayer = this;
			// The charge fraction (0 to 1) read from the loading bar is passed to the projectile.
			arrow.timeLoad = loadingBar.value;
			arrow.doubleSize = weaponManager.HugeSize;
			instance.GetComponent<Arrow> ().Launch (childBow.forward, onFire, accuracy, damage);
		}
		loadingBar.Hide ();
	}

	/// <summary>
	/// Turns on the fire effect on every client. Only the owner schedules the 7-second stop and
	/// broadcasts it, so all clients end it together.
	/// </summary>
	[PunRPC]
	public void ReceiveSmashCube(){
		onFire = true;
		smashCubeParticles.Play ();
		if (photonView.isMine)
			StartCoroutine (RemoveSmashCube());
	}

	IEnumerator RemoveSmashCube(){
		yield return new WaitForSeconds (7);
		photonView.RPC ("StopSmashCube", PhotonTargets.All);
	}

	[PunRPC]
	public void StopSmashCube(){
		onFire = false;
		smashCubeParticles.Stop ();
	}

	/// <summary>
	/// Broadcasts the buff ID, but only the owner's copy acts on it: 0 gives wings, 1 a big weapon,
	/// 2 a shield, and any other value does nothing.
	/// </summary>
	public void ReceiveBuff(int buff){
		Debug.Log ("BUFF - " + buff);
		photonView.RPC ("CheckMasterForBuff", PhotonTargets.All, buff);
	}

	[PunRPC]
	public void CheckMasterForBuff(int buff){
		if (photonView.isMine) {
			if (buff == 0) {
				StartCoroutine ("Wings_manager");
			} else if (buff == 1) {
				StartCoroutine ("Big_weapon");
			} else if (buff == 2) {
				photonView.RPC("Set_shield", PhotonTargets.All, true);
			}
		}
	}

	/// <summary>
	/// true starts the shield aura; false plays the burst effect and stops the aura. GoDie uses the
	/// false path when a shield absorbs a death.
	/// </summary>
	[PunRPC]
	void Set_shield(bool value) {
		shieldOn = value;
		if (shieldOn) {
			shieldParticles.Play ();
		} else {
			shieldExplodeParticles.Play ();
			shieldParticles.Stop ();
		}
			
	}

	public bool getShield() {
		return shieldOn;
	}

	/// <summary>
	/// Flight lasts 8.5 s, then a 1.5 s pulse warning, 10 s in all. askJump is cleared so a jump
	/// requested in flight does not fire on landing.
	/// </summary>
	IEnumerator Wings_manager() {
		photonView.RPC("activeWings", PhotonTargets.All);
		yield return new WaitForSeconds (8.5f);
		photonView.RPC("pulseWings", PhotonTargets.All);
		yield return new WaitForSeconds (1.5f);
		askJump = false;
		photonView.RPC("eraseWings", PhotonTargets.All);
	}

	/// <summary>
	/// The weapon is doubled in size for 8.5 s, through RPCs on the same view.
	/// </summary>
	IEnumerator Big_weapon() {
		photonView.RPC("Double_size", PhotonTargets.All);
		yield return new WaitForSeconds (8.5f);
		photonView.RPC("Normal_size", PhotonTargets.All);
	}

	[PunRPC]
	void activeWings() {
		wings = true; 
		wingsGo.SetActive (true);
		animator.SetBool ("fly", true);
	}

	[PunRPC]
	void pulseWings() {
		wingsAnim.SetBool ("fly_pulse", true);
	}

	[PunRPC]
	void eraseWings() {
		animator.SetBool ("fly", false);
		wingsAnim.SetBool ("fly_pulse", false);
		wings = false; 
		wingsGo.SetActive(false);
	}

	[PunRPC]
	public void Particles_shoot() {
		particlesShoot.Play();
	}

	/// <summary>
	/// Only the owner simulates movement; other copies change only through RPCs.
	/// </summary>
	void Update () {

		if (isMine) {
			if (!wings)
				Movement ();
			else
				Fly ();
		}
	}

	/// <summary>
	/// Keeps the character on the z = 0 plane after CharacterController pushes.
	/// </summary>
	void LateUpdate() {
		if (this.transform.position.z != 0f) {
			this.transform.position = new Vector3 (transform.position.x, transform.position.y, 0);
		}
	}

	void AllowFire () {
		canFire = true;
		if(!bot)
			arrowAvailable.SetActive (true);
	}

	/// <summary>
	/// Runs 3 s after GoDie on each client that ran it. The Invulnerable tag is set at once, and
	/// SetInvulnerable(false) later restores the Player tag.
	/// </summary>
	public void resetPos() {

		photonView.RPC ("RotateBody", PhotonTargets.All, "right");
		this.tag = "Invulnerable";
		AudioSource.PlayClipAtPoint (respawnSound, Vector3.zero, 0.5f);
		body.localRotation = Quaternion.identity;
		transform.position = new Vector3 (0f, 4f, 0f);

		if (photonView.isMine) {
			
			if (!bot) {
				settings.countDead += 1;
				playerSelectedTriangle.SetActive (true);
				Invoke ("HideTriangle", 3);
			}

			// Buffered via the server so players who join late also receive the state. False is
			// sent at 1.5 s and again at 3 s.
			photonView.RPC ("SetInvulnerable", PhotonTargets.AllBufferedViaServer, true);
			Invoke ("StopInvu", 1.5f);
			Invoke ("SecurInvu", 3f);

			PhotonHealthBar.RPC ("RespawnLife", PhotonTargets.All);

		}

		die = false;

	}

	[PunRPC]
	public void SetInvulnerable(bool invu) {
		invulnerable = invu;
		if (invulnerable)
			invunerableParticles.Play ();
		else
			invunerableParticles.Stop ();
		if (!invulnerable)
			this.tag = "Player";
	}

	public void StopInvu() {
		photonView.RPC ("SetInvulnerable", PhotonTargets.AllBufferedViaServer, false);
	}

	void SecurInvu() {
		photonView.RPC ("SetInvulnerable", PhotonTargets.AllBufferedViaServer, false);
	}

	public int GetID() {
		return myId;
	}

	/// <summary>
	/// A hit on an ID other than myId scores for targetID; a matching ID decreases that score.
	/// </summary>
	[PunRPC]
	public void ArrowScore(int targetID) {

		print (targetID + "//" + myId);

		if (targetID != myId) {
			countArrowBot++;
			scoreScript.Player_score (targetID + "");
		} else {
			countArrowBot--;
			if (scoreScript) {
				scoreScript.Player_decrease (targetID + "");
			}
		}

	}

	[PunRPC]
	public void RotateBody(string direction) {
		animator.CrossFade (direction, 0.3f);
	}

	/// <summary>
	/// Ignored while already dead. An active shield prevents the death, and the owner broadcasts
	/// its removal.
	/// </summary>
	[PunRPC]
	public void GoDie() {
		if (!die && !shieldOn) {
			moveDirection = Vector3.zero;
			currDirection = direction.stand;
			// Random.Range with ints excludes the upper bound, giving 0 to 2, so deadSounds needs
			// at least three clips.
			AudioSource.PlayClipAtPoint (deadSounds [Random.Range (0, 3)], Vector3.zero, 0.4f);
			photonView.RPC ("Run_sync", PhotonTargets.All, false);
			photonView.RPC ("DeadParticles", PhotonTargets.All);
			this.tag = "Dead";
			animator.CrossFade ("cube_die", 0.24f);
			curr_bodyAnimation = bodyAnimation.die;
			die = true;
			Invoke ("resetPos", 3);
		}

		if (shieldOn && photonView.isMine) {
			photonView.RPC ("Set_shield", PhotonTargets.All, false);
		}
	}

	/// <summary>
	/// Clears every buff visual on death: fire, wings and weapon size.
	/// </summary>
	[PunRPC]
	void DeadParticles () {
		print ("$");
		deadParticles.Play ();

		onFire = false;
		smashCubeParticles.Stop ();

		animator.SetBool ("fly", false);
		if (wingsAnim.isActiveAndEnabled) {
			wingsAnim.SetBool ("fly_pulse", false);
		}
		wings = false; 
		wingsGo.SetActive(false);
		photonView.RPC ("Normal_size", PhotonTargets.All);
	}

	/// <summary>
	/// Order matters. x is rebuilt from input, y is restored while airborne, hitting a ceiling
	/// forces y downward, then gravity is applied and the result is saved before Move. At 60 fps,
	/// gravity 20 removes about 0.33 units per second per frame.
	/// </summary>
	void Movement() {
		moveDirection = Vector3.zero;
		if (!die) {

			if (controller.isGrounded) {
				// jump still set on a grounded frame means the character has just landed, so
				// landing effects play.
				if (jump) {
					jump = false;
					photonView.RPC ("Particle_jump", PhotonTargets.All);
				}
				if (askJump) {
					askJump = false;
					jump = true;
					moveDirection.y = jumpSpeed;
					photonView.RPC ("Jump_sync", PhotonTargets.All, Random.Range(0, 101));
				}
					if (!jump && PhotonNetwork.player.ID == 1) {
					}
				
				// The run flag is sent only when it differs from the animator's current value.
				if (animator.GetBool ("run") && currDirection == direction.stand) {
					photonView.RPC ("Run_sync", PhotonTargets.All, false);
				} else if (!animator.GetBool ("run") && currDirection != direction.stand) {
					photonView.RPC ("Run_sync", PhotonTargets.All, true);
				}
			
			} else if (animator.GetBool ("run")){
				photonView.RPC ("Run_sync", PhotonTargets.All, false);
			}
			
			// Aiming halves the walking speed.
			if (Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.Q) || currDirection == direction.left) {
				if (aimArrow) {
					moveDirection.x = -speedJoystick / 2;
				} else {
					moveDirection.x = -speedJoystick;
				}
			}

			// Checked after left, so if both are pressed, right wins.
			if (Input.GetKey (KeyCode.D) || currDirection == direction.right) {
				if (aimArrow) {
					moveDirection.x = speedJoystick / 2;
				} else {
					moveDirection.x = speedJoystick;
				}
			}
		}

		if (!controller.isGrounded) {
			moveDirection.y = save_y;
		}

		// Hitting a ceiling replaces the rise with a fall: with jumpSpeed 8, y becomes -4.
		if ((controller.collisionFlags & CollisionFlags.Above) != 0)
		{
			moveDirection.y = -jumpSpeed/2;
		}

		moveDirection.y -= gravity * Time.deltaTime;
		save_y = moveDirection.y;

		controller.Move (moveDirection * Time.deltaTime);
		// Emission is toggled by RPC only on a change; it stops while jumping even if moving.
		if (!move_particles.enableEmission && moveDirection.x != 0 && !jump) {
			photonView.RPC ("Active_move", PhotonTargets.All);
		}
		if ((move_particles.enableEmission && moveDirection.x == 0) || (jump && move_particles.enableEmission)) {
			photonView.RPC ("Desactive_move", PhotonTargets.All);
		}

	}

	/// <summary>
	/// Gravity is not applied. Angle 90 with magnitude 100 gives (1, 0) × 10, so 10 units per
	/// second to the right.
	/// </summary>
	void Fly() {
		if (angleFly != -1000f) {
			float angle = angleFly * Mathf.Deg2Rad;
			moveDirection = Vector3.zero;
			moveDirection = new Vector2 (Mathf.Sin (angle), Mathf.Cos (angle)) * (magnitudeFly / 10);
			controller.Move (moveDirection * Time.deltaTime);
		}
	}



	/// <summary>
	/// The owner picks random so every client plays the same clip. If layer 2 is already in a jump
	/// clip, it cycles jump, jump_2, jump_3; otherwise 0-39 plays jump, 40-69 jump_2, 70-100
	/// jump_3.
	/// </summary>
	[PunRPC]
	public void Jump_sync(int random) {
		AudioSource.PlayClipAtPoint (jumpSounds [Random.Range (0, 3)], Vector3.zero, 0.5f);
		if (animator.GetCurrentAnimatorStateInfo(2).IsName("jump"))
			animator.Play("jump_2");
		else if (animator.GetCurrentAnimatorStateInfo(2).IsName("jump_2"))
			animator.Play("jump_3");
		else if (animator.GetCurrentAnimatorStateInfo(2).IsName("jump_3"))
			animator.Play("jump");
		else if (random < 40)
			animator.Play("jump");
		else if (random < 70)
			animator.Play("jump_2");
		else
			animator.Play("jump_3");
	}
		

	[PunRPC]
	public void Run_sync(bool run) {
		animator.SetBool ("run", run);
	}

	[PunRPC]
	public void Particle_jump () {
		// Needs at least three ground sounds, since the index runs 0 to 2.
		AudioSource.PlayClipAtPoint (groundSounds [Random.Range (0, 3)], Vector3.zero, 0.5f);
		jump_particles.Play ();
	}

	[PunRPC]
	public void Active_move() {
		move_particles.enableEmission = true;
	}

	[PunRPC]
	public void Desactive_move() {
		move_particles.enableEmission = false;
	}

	/// <summary>
	/// Reads appearance from local prefs. The owner's human copy sends skin, weapon and gear
	/// buffered to all clients, while a bot sends only its weapon.
	/// </summary>
	[PunRPC]
	public void changeColor() {
		int pos_face = PlayerPrefs.GetInt ("pos_faces", 0);
		int pos_hair = PlayerPrefs.GetInt ("pos_hair_n", 0);
		int pos_hc = PlayerPrefs.GetInt ("pos_hair_color", 0);
		int pos_cc = PlayerPrefs.GetInt ("pos_cube_color", 0);
		int id_helmet = ObscuredPrefs.GetInt ("id_helmet", -1);
		int id_faceStuff = ObscuredPrefs.GetInt ("id_faceStuff", -1);
		
		if (isMine && !bot) {
			photonView.RPC ("SkinPlayer", PhotonTargets.AllBuffered, pos_face, pos_hair, pos_hc, pos_cc);
			photonView.RPC ("ShowWeapon", PhotonTargets.AllBuffered, weaponManager.weaponName);
			photonView.RPC ("Send_stuff_info", PhotonTargets.AllBuffered, id_helmet, id_faceStuff);
		}

		if (bot) {
			photonView.RPC ("ShowWeapon", PhotonTargets.AllBuffered, BotGeneratorScript.weapon);
		}
	}

	/// <summary>
	/// Clears the previous look before applying, so repeated buffered calls do not stack.
	/// </summary>
	[PunRPC]
	public void SkinPlayer(int f, int h, int hc, int cc) {
		CharacterCustomizeScript char_customize = GetComponentInChildren<CharacterCustomizeScript>();
		char_customize.Clear();
		char_customize.SkinPlayer(f, h, hc, cc);
	}

	[PunRPC]
	public void ShowWeapon(string name) {
		weaponManager.ShowWeapon (name);
	}

	/// <summary>
	/// Gear is cleared first, then the helmet and face item are shown.
	/// </summary>
	[PunRPC]
	public void Send_stuff_info(int pos_h, int pos_f) {
		StuffManagerScript stuff = GetComponentInChildren<StuffManagerScript> ();
		stuff.Clear ();
		stuff.Show_stuff (pos_h, pos_f);
	}


	/// <summary>
	/// Stops movement until the joystick or keys give a new direction; Movement rebuilds x each
	/// frame.
	/// </summary>
	public void Stop_player_move() {
		moveDirection = Vector3.zero;
		currDirection = direction.stand;
	}

}
