/*
 * Drives a locally controlled player character with no network sync. Two on-screen joysticks, plus
 * the A/Q, D and Space keys, set a walking direction, a jump request and an aiming state. Movement
 * turns these into CharacterController motion with hand-made gravity every frame. Holding the fire
 * joystick charges a shot, and releasing it spawns a projectile prefab from Resources with its
 * PhotonView disabled, then blocks firing for fireRate seconds. GoDie freezes input and tips the
 * body over, and resetPos brings the player back three seconds later. LateUpdate pins z to zero so
 * all motion stays on one plane.
 */
using UnityEngine;

public class PlayerControllerOFFLINEScript : Photon.MonoBehaviour {

    private Animator animator;

    private double m_lastNetworkDataReceivedTime;
    private Vector3 m_NetworkPosition;
    private Quaternion m_NetworkRotation;

    /// <summary>
    /// Which side the fire joystick last turned the body to. It is compared before RotateBody so
    /// the crossfade only starts on a change, and GoDie sets it to die.
    /// </summary>
    public bodyAnimation curr_bodyAnimation;
    /// <summary>
    /// Walking direction chosen from the move joystick's angle; stand means the joystick adds no
    /// horizontal motion.
    /// </summary>
    private enum direction:int
    { left, right, stand}
    public enum bodyAnimation:int
    { idle, left, right,die}

    private CharacterController controller;
    /// <summary>
    /// Vertical speed left over from the previous frame. Movement restarts from it while airborne
    /// so gravity keeps building up across frames.
    /// </summary>
    private float save_y;
    private RaycastHit hit;
    private Ray ray;

    private Transform body;
    private Transform bow;
    public ParticleSystem particlesShoot;
    public loadingBarScript loadingBar;
    private Transform childBow;
    private Transform childAmmo;
    private direction currDirection;
    private ParticleSystem move_particles;
    private ParticleSystem jump_particles;
    private GameObject arrowAvailable;
    public AudioClip[] jumpClip;
    public AudioClip[] groundClip;

    private ETCJoystick joystickMove;
    private ETCJoystick joystickFire;

    /// <summary>
    /// True from takeoff until the first grounded frame afterwards, when the landing particles
    /// play.
    /// </summary>
    private bool jump;
    /// <summary>
    /// Blocks every input handler and all player-driven movement; GoDie sets it and resetPos clears
    /// it.
    /// </summary>
    private bool die;

    public float speed = 8.0F;
    public float jumpSpeed = 8.0F;
    public float gravity = 20.0F;
    /// <summary>
    /// Degrees by which the left and right sectors reach up past horizontal; with 20, stick angles
    /// between 70 and 180 count as right.
    /// </summary>
    public float moveOffset = 20.0f;
    public float speedRotation = 9.0f;
    /// <summary>
    /// Cooldown in seconds between shots, passed to Invoke for AllowFire.
    /// </summary>
    public float fireRate = 0.2f;

    private Vector3 moveDirection = Vector3.zero;

    private bool canFire=true;
    /// <summary>
    /// Jump requested by the joystick; the next grounded frame in Movement consumes it.
    /// </summary>
    private bool askJump;

    private float startTime = 100000.0f;


    private ScoreScript scoreScript;
    private Animator plusUnAnimation;

    /// <summary>
    /// Current horizontal speed, scaled by how far the move joystick is pushed.
    /// </summary>
    private float speedJoystick;

    private WeaponManagerScript weaponManager;
    /// <summary>
    /// Caches components and child transforms by fixed path names. A missing child makes Find
    /// return null, and the GetComponent or gameObject call after it then throws. The visible arrow
    /// on the weapon marks a shot as ready.
    /// </summary>
    void Awake()
    {
        weaponManager = GetComponentInChildren<WeaponManagerScript>();
        controller = GetComponent<CharacterController>();
        scoreScript = GameObject.Find("score").GetComponent<ScoreScript>();
        animator = this.GetComponentInChildren<Animator>();
        plusUnAnimation = transform.Find("score").GetComponent<Animator>();

        move_particles = transform.Find("particles_move").GetComponent<ParticleSystem>();
        jump_particles = transform.Find("particles_ground").GetComponent<ParticleSystem>();

        body = transform.Find("body");
        bow = transform.Find("weapon");

        childBow = transform.Find("weapon/child");
        childAmmo = transform.Find("weapon/child_ammo");

        arrowAvailable = transform.Find("weapon/child/Arrow").gameObject;
        arrowAvailable.SetActive(true);

        currDirection = direction.stand;
    }

    // Use this for initialization
    void Start () {

         // Starts at full speed so keyboard movement works before the move joystick is touched.
         speedJoystick = speed;
         ShowWeapon(weaponManager.weaponName);
    }

    /// <summary>
    /// Joysticks are looked up by scene object name, and their events are routed to the handlers
    /// below.
    /// </summary>
    void OnEnable()
    {
        joystickMove = GameObject.Find("joystick_move").GetComponent<ETCJoystick>();
        joystickFire = GameObject.Find("joystick_fire").GetComponent<ETCJoystick>();

        joystickMove.onMove.AddListener(On_JoystickMove);
        joystickMove.onMoveEnd.AddListener(On_JoystickMoveEnd);
        joystickFire.onMove.AddListener(On_JoystickFire);
        joystickFire.onMoveEnd.AddListener(On_JoystickFireEnd);
    }

    /// <summary>
    /// quand la souris ou le doigt est reliver du joystick
    /// </summary>
    void On_JoystickMoveEnd()
    {
        // Letting go of the move stick stops joystick walking; this is skipped while dead because
        // GoDie already set stand.
        if (!die)
        {
            currDirection = direction.stand;
        }
    }

    void On_JoystickArrowEnd()
    {
       
    }

    /// <summary>
    /// True while the fire joystick is held. It halves walking speed and suppresses the move
    /// particles.
    /// </summary>
    private bool aimArrow;
    /// <summary>
    /// Quand l'utilisateur bouge le joystick
    /// </summary>
    void On_JoystickMove(Vector2 move)
    {
        if (!die)
        {
            // Atan2(x, y) measures the angle from straight up, clockwise positive: up is 0, right
            // 90, left -90 and down ±180.
            float distance = move.magnitude * 100;
            float angle = Mathf.Atan2(move.x, move.y) * Mathf.Rad2Deg;

            // With moveOffset 20, right covers (70,180) and left covers (-180,-70); anything
            // nearer the top, including straight up, counts as stand.
            if (angle > 90 - moveOffset && angle < 180)
            {
                currDirection = direction.right;
            }
            else if (angle < -90 + moveOffset && angle > -180)
            {
                currDirection = direction.left;
            }
            else
            {
                currDirection = direction.stand;
            }

            if (currDirection != direction.stand)
            {
                // Distance is the stick magnitude times 100. Past 70 the speed is full; below that
                // it is distance/10, so magnitude 0.5 gives 50 and a speed of 5. While standing,
                // speedJoystick keeps its last value.
                if (distance > 70)
                {
                    speedJoystick = speed;

                }
                else
                {
                    speedJoystick = distance / 10;
                }
            }
            

            // A push past 60 within 35 degrees of straight up requests one jump; no new request is
            // taken until that jump has landed.
            if (distance > 60 && angle > -35 && angle < 35 && !askJump && !jump)
            {
                askJump = true;
            }
        }
    }

    /// <summary>
    /// The first call of a hold shows the loading bar and records the start time. Later calls fill
    /// the bar over 0.6 s: 0.3 s gives value 0.5, and anything from 0.6 s on gives 1. The bar is
    /// marked ready to fire only once the cooldown has ended.
    /// </summary>
    void On_JoystickFire(Vector2 move)
    {
        if (!die)
        {


            if (!aimArrow)
            {
                loadingBar.Show();
                aimArrow = true;
                startTime = Time.realtimeSinceStartup;
            }
            else
            {
                float dif = Time.realtimeSinceStartup - startTime;
                if(dif>0.6f)
                {
                    dif= 0.6f;
                }

                loadingBar.value = dif * 1 / 0.6f;

                if (canFire)
                {
                    loadingBar.EnableFire();
                }
             
            }

            float angle = Mathf.Atan2(move.x, move.y) * Mathf.Rad2Deg;
            float distance = move.magnitude * 100;
            if (distance > 20)
            {
                // Pitch is angle minus 90, so pushing the stick straight right gives 0 and
                // straight up gives -90. Pushes under 20 keep the last aim.
                bow.localRotation = Quaternion.Euler(new Vector3(angle-90f, 0, 0));
            }
            // A push in the right half turns the body right, and any other push past 20 turns it
            // left.
            if ( distance > 20 && angle > 0 && angle < 180)
            {
                
                if (curr_bodyAnimation!= bodyAnimation.right)
                {
                    curr_bodyAnimation = bodyAnimation.right;
                    RotateBody("right");
                }
            }
            else
            {
                if (distance > 20 &&  curr_bodyAnimation != bodyAnimation.left)
                {
                    curr_bodyAnimation = bodyAnimation.left;
                    RotateBody("left");
                }
            }
          
        }
    }

    /// <summary>
    /// The bar is hidden and aiming ends even when dead or on cooldown. The charge time is the real
    /// time since aiming started and goes to the projectile's timeLoad.
    /// </summary>
    void On_JoystickFireEnd()
    {
        loadingBar.Hide();
        aimArrow = false;

        if (!die && canFire)
        {
            Vector3 ForwardArrow = Vector3.zero;

            /**
             * Temps de charge de la fleche
             */
            float time = Time.realtimeSinceStartup - startTime;
            startTime = 100000.0f;
            canFire = false;
            Invoke("AllowFire", fireRate);
            arrowAvailable.SetActive(false);

            ForwardArrow = transform.position - bow.position;
            ForwardArrow = ForwardArrow.normalized;
            particlesShoot.Play();
          
            Debug.Log("asdasd " + weaponManager.projectilesName);
            Vector3 parentPos;
            // Slingshot ammo spawns at weapon/child_ammo; every other projectile spawns at
            // weapon/child.
            if (weaponManager.projectilesName == "ammo_slingshot")
            {
                parentPos = childAmmo.position;
            }else
            {
                parentPos = childBow.position;
            }
            // The prefab is loaded by the name weaponManager reports, with the bow's rotation. Its
            // PhotonView is disabled before Launch, which uses childBow's forward direction.
            GameObject newBullet = Instantiate(Resources.Load("" + weaponManager.projectilesName), parentPos, bow.rotation) as GameObject;
            newBullet.GetComponent<Rigidbody>().isKinematic = false;
            newBullet.GetComponent<Arrow>().timeLoad = time;
            newBullet.GetComponent<PhotonView>().enabled=false;
            newBullet.GetComponent<Arrow>().Launch(childBow.forward, false, 0, 0);

        }
    }

    void On_ButtonDown(string buttonName)
    {
        if (buttonName == "button_jump" && !askJump)
        {
        }
        if (buttonName == "button_arrow")
        {
          
        }
    }

    // Update is called once per frame
	void Update () {

        // Movement runs every frame, even when dead, so gravity still acts on a dead body.
        Movement();

        if (die)
        {
            // While dead, the body eases toward lying flat (-90 on x) at the speedRotation rate.
            body.localRotation = Quaternion.Lerp(body.localRotation, Quaternion.Euler(-90, 0, 0), Time.deltaTime * speedRotation);

        }

	}

    /// <summary>
    /// Runs after the frame's movement and clamps any z drift back to 0.
    /// </summary>
    void  LateUpdate (){
        if (transform.position.z != 0.0f)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
           
        }
    }

    /// <summary>
    /// End of the fire cooldown; the arrow is shown again as the ready sign.
    /// </summary>
    void AllowFire()
    {
        canFire = true;
        arrowAvailable.SetActive(true);
    }

    /// <summary>
    /// Invoked three seconds after GoDie. It restores the Player tag, the facing and the body
    /// rotation, respawns at (0,4,0), then clears die. curr_bodyAnimation stays die until the fire
    /// joystick sets a side again.
    /// </summary>
    public void resetPos()
    {
        RotateBody("right");
        transform.tag = "Player";
        body.localRotation = Quaternion.identity;
        transform.position = new Vector3(0, 4.0f, 0);
        die = false;
    }

    /// <summary>
    /// Plays the +1 animation and credits the score under this PhotonView's owner id as a string.
    /// </summary>
    public void ArrowScore()
    {
            plusUnAnimation.Play("plus_un");
            scoreScript.Player_score(photonView.ownerId + "");
    }



    /// <summary>
    /// Crossfades over 0.3 s to the animator state named by the string; the parameter name hides
    /// the direction enum inside this method.
    /// </summary>
    public void RotateBody(string direction)
    {
        animator.CrossFade(direction, 0.3f);
    }

    /// <summary>
    /// The guard stops repeated hits while dead from scheduling resetPos again.
    /// </summary>
    public void GoDie()
    {
        if (!die)
        {
            aimArrow = false;
            moveDirection = Vector3.zero;
            currDirection = direction.stand;
            transform.tag = "Dead";
            animator.CrossFade("cube_die", 0.24f);
            curr_bodyAnimation = bodyAnimation.die;
            die = true;
            Invoke("resetPos", 3.0f);
        }
    }
    
    /// <summary>
    /// Horizontal speed is rebuilt from zero every frame, while vertical speed carries over through
    /// save_y. Grounded frames handle landing, takeoff and the run animation.
    /// </summary>
    private void Movement()
    {
        /**
       * Mouvement du joueur
       * */
        moveDirection = Vector3.zero;
        if (!die)
        {


            if (controller.isGrounded)
            {
                if (jump)
                {
                    jump = false;
                    //le perso à toucher le sol
                    Particle_jump();
                }
                if (Input.GetKeyDown(KeyCode.Space) || askJump)
                {

                    askJump = false;
                    jump = true;
                    moveDirection.y = jumpSpeed;




                    // Random.Range with int bounds leaves out the upper one, so rand is 0 to 100.
                    // If animator layer 2 is already in a jump state, the next one in the cycle
                    // jump, jump_2, jump_3 plays. Otherwise 0–39 gives jump, 40–69 jump_2 and
                    // 70–100 jump_3.
                    int rand = Random.Range(0, 101);

                    if (animator.GetCurrentAnimatorStateInfo(2).IsName("jump"))
                    {
                        animator.Play("jump_2");
                    }
                    else if (animator.GetCurrentAnimatorStateInfo(2).IsName("jump_2"))
                    {
                        animator.Play("jump_3");
                    }
                    else if (animator.GetCurrentAnimatorStateInfo(2).IsName("jump_3"))
                    {
                        animator.Play("jump");
                    }
                    else if(rand < 40)
                    {
                        animator.Play("jump");
                    }else if(rand<70)
                    {
                        animator.Play("jump_2");
                    }
                    else
                    {
                        animator.Play("jump_3");
                    }
                }

                if (currDirection == direction.stand)
                {
                    animator.SetBool("run", false);
                }
                else
                {
                    DefineSpeedRun();
                    animator.SetBool("run", true);
                }

                if (!jump&& PhotonNetwork.player.ID ==1)
                {
                }

            }
            else
            {
                animator.SetBool("run", false);
            }



            // Left is checked first, so right wins when both are held. Aiming halves the speed in
            // either direction.
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.Q) || currDirection == direction.left)
            {
                if (aimArrow)
                {
                    moveDirection.x = -speedJoystick / 2;
                }
                else
                {
                    moveDirection.x = -speedJoystick;
                }
            }
            if (Input.GetKey(KeyCode.D) || currDirection == direction.right)
            {
                if (aimArrow)
                {
                    moveDirection.x = speedJoystick / 2;
                }
                else
                {
                    moveDirection.x = speedJoystick;
                }
            }
        }
        // While airborne, vertical speed picks up where the last frame left off. On the ground it
        // starts from 0, or from jumpSpeed on a takeoff frame.
        if (!controller.isGrounded)
        {
            moveDirection.y = save_y;
        }
        

        // Hitting a ceiling replaces the upward speed with -jumpSpeed/2, which is -4 with the
        // defaults, so the character falls at once.
        if (((controller.collisionFlags & CollisionFlags.Above) != 0))
        {
            moveDirection.y = -jumpSpeed / 2;
        }

        // Even on the ground this leaves a small downward speed (-20·dt), so Move keeps touching
        // the floor.
        moveDirection.y -= gravity * Time.deltaTime;
        
        save_y = moveDirection.y;
        // Move the controller
        controller.Move(moveDirection * Time.deltaTime);
        // Walking emits move particles unless aiming. The next check runs after this one and wins,
        // so emission stops whenever there is no horizontal speed or a jump is under way.
        if (moveDirection.x != 0 && !aimArrow)
        {
            Active_move();
        }
        if (moveDirection.x == 0 || jump)
        {
            Desactive_move();
        }



    }

    /// <summary>
    /// Blend is speedJoystick/8, which is 1 at the default full speed of 8. Aiming halves it and
    /// also stops the move particles.
    /// </summary>
    void DefineSpeedRun()
    {
        float animationSpeed = speedJoystick / 8;
        if (aimArrow)
        {
            Desactive_move();
            animationSpeed = animationSpeed / 2;
        }
        animator.SetFloat("blend", animationSpeed);
    }

    public void Particle_jump()
    {
        jump_particles.Play();
    }
    public void Active_move()
    {
        move_particles.enableEmission = true;
    }

    public void Desactive_move()
    {
        move_particles.enableEmission = false;
    }

    /// <summary>
    /// The color argument is not read; this only shows the current weapon again.
    /// </summary>
    public void changeColor(int color)
    {
        ShowWeapon(weaponManager.weaponName);
    }

    /// <summary>
    /// Clears the current customization, then passes the four indices on in the same order.
    /// </summary>
    public void SkinPlayer(int f, int h,int hc, int cc)
    {
        CharacterCustomizeScript player_skin = GetComponentInChildren<CharacterCustomizeScript>();
        player_skin.Clear();
        player_skin.SkinPlayer(f, h,hc,cc);
    }


    public void ShowWeapon(string name)
    {
        weaponManager.ShowWeapon(name);
    }

   
    
}
