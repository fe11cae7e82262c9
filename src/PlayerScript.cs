/*
 * Drives the player character: Start looks up every scene object it needs by tag or name, then
 * each frame Update turns joystick input into animator blend values and facing, while FixedUpdate
 * moves the rigidbody and plays footsteps. Collisions and triggers feed everything else. Cars and
 * meteors kill at once, and bullets, dogs and zombies go through TakeDamage. Coins apply pickups
 * such as money, speed, shield, health or a timed special gun. Death switches the body to a
 * ragdoll, drops the weapon as a physics object, saves run stats to the progress object and
 * schedules a scene load. The speed and shield pickups cancel and reschedule their pending Invoke,
 * so a repeat pickup restarts the full duration.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CnControls;

public class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Hit points, where 100 is the maximum shown in the health text; once health is zero or below,
    /// Update and FixedUpdate stop moving and animating the player.
    /// </summary>
    public float health = 100f;

    /// <summary>
    /// True from a shield pickup until DeactivateShield; while set, TakeDamage ignores hits and the
    /// zombie contact timer neither advances nor resets.
    /// </summary>
    private bool shieldActive;
    private Transform shield;

    private Animator anim;
    private Rigidbody rig;
    private AudioSource aud;
    /// <summary>
    /// Every rigidbody in the hierarchy, as returned by GetComponentsInChildren; PlayerDie makes
    /// all of them non-kinematic, and Start hands the second entry to GameLogic as the player root.
    /// </summary>
    private Rigidbody[] rigids;

    /// <summary>
    /// Extra speed added to moveSpeed in Run; UpdateAnimator sets it to 0.8 while only the move
    /// stick is held and to 0 while firing, and leaves it unchanged when neither is touched.
    /// </summary>
    private float runSpeed;
    public float turnSpeed = 4f;
    public float moveSpeed = 2f;

    public Transform hand;

    [SerializeField]
    private ParticleSystem bloodHit, bloodFlow;

    /// <summary>
    /// Movement multiplier, 2 during a speed pickup and 1 otherwise; Speed2x and Speed1x keep it in
    /// step with anim.speed.
    /// </summary>
    private float xSpeed = 1f;

    private Transform cam;                  
    private FollowCam fcam;
    private Vector3 camForward;             
    private Vector3 move;
    private Vector3 input;
    private Vector3 moveInput;
    private float forwardAmount;
    private float turnAmount;
    private Vector3 movement;

    private Slider healthBar;
    private Text healthtext;
    private Text coinCount;

    private PowUI powUIManager;

    private FireTouch fireButton;
    private FireTouch moveButton;

    private Animator uiAnim;
    private GameLogic logic;
    private InGameProgress progress;

    public AudioClip coinSound;
    public AudioClip hit1;
    public AudioClip[] footStep;

    private WeaponControl wpn;

    private CapsuleCollider capsule;
    private SphereCollider sphere;

    private float footTimer;
    public float footDelay = 0.2f;
    private int footId;
    /// <summary>
    /// triggerTime is the time accumulated inside zombie triggers, and hitTime is the delay before
    /// the next zombie hit: 0.6 before the first contact, 1.25 between repeated hits and 0.45 after
    /// leaving a zombie.
    /// </summary>
    private float triggerTime, hitTime = 0.6f;
    /// <summary>
    /// The special weapon currently swapped in by GetSpecialGun; GetNormalGun hides it again.
    /// </summary>
    private GameObject gun;

    /// <summary>
    /// Order matters here: wpn and progress must be found before the shake setting is copied, and
    /// logic before it receives the weapon and the ragdoll root. If a tagged object is absent, Find
    /// returns null and the chained GetComponent throws.
    /// </summary>
    void Start()
    {
        wpn = GameObject.FindGameObjectWithTag("RealWPN").GetComponent<WeaponControl>();

        progress = GameObject.FindGameObjectWithTag("Progress").GetComponent<InGameProgress>();
        wpn.CanShake = progress.IsShakeOn;

        logic = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameLogic>();

        logic.weaponCont = wpn;
        progress.wasEndless = logic.IsEndless;
        progress.gameScene = Application.loadedLevel;
        Time.timeScale = 1;
        rig = GetComponent<Rigidbody>();
        rigids = GetComponentsInChildren<Rigidbody>();
        capsule = GetComponent<CapsuleCollider>();
        sphere = GetComponent<SphereCollider>();
        logic.playerRoot = rigids[1].transform;
        aud = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        cam = Camera.main.transform;
        fcam = GameObject.Find("CamBox").GetComponent<FollowCam>();
        shield = transform.FindChild("Shield");
        fireButton = GameObject.FindGameObjectWithTag("FireJ").GetComponent<FireTouch>();
        moveButton = GameObject.FindGameObjectWithTag("MoveJ").GetComponent<FireTouch>();
        healthBar = GameObject.FindGameObjectWithTag("HealthSlider").GetComponent<Slider>();
        healthtext = GameObject.FindGameObjectWithTag("HealthText").GetComponent<Text>();
        uiAnim = GameObject.FindGameObjectWithTag("UI").GetComponent<Animator>();
        powUIManager = uiAnim.GetComponent<PowUI>();
        coinCount = GameObject.FindGameObjectWithTag("CoinCounter").GetComponent<Text>();
    }

    /// <summary>
    /// Facing and animator input run every frame, but only while the player is alive; FixedUpdate
    /// applies the same gate to physics movement and footsteps.
    /// </summary>
    void Update()
    {
        if (health > 0)
        {
            Animate();
            Rotate();
        }
    }

    void FixedUpdate()
    {
        if (health > 0)
        {
            Run();
            FootSteps();
        }
    }

    void SetCamTarget()
    {
        fcam.target = wpn.transform;
    }

    /// <summary>
    /// Movement uses the raw stick axes on world X and Z, not camera-relative directions.
    /// Normalizing gives any nonzero tilt full speed. With moveSpeed 2, runSpeed 0.8 and xSpeed 2,
    /// for example, the player covers (2 + 0.8) × 2 = 5.6 units per second.
    /// </summary>
    void Run()
    {
        float h = CnInputManager.GetAxis("Horizontal");
        float v = CnInputManager.GetAxis("Vertical");
        movement.Set(h, 0, v);
        movement = movement.normalized * (moveSpeed + runSpeed) * xSpeed * Time.deltaTime;
        rig.MovePosition(transform.position + movement);
    }

    void Speed2x(float dur)
    {
        anim.speed = 2;
        xSpeed = 2;
        // A pickup while already fast restarts the timer and keeps the halved delay.
        if (IsInvoking("Speed1x"))
            CancelInvoke("Speed1x");
        else
            footDelay = footDelay / 2;
        // Speed1x later undoes both changes; because footDelay is halved only once per active
        // boost, it returns to its starting value, for example 0.2 to 0.1 and back to 0.2.
        Invoke("Speed1x", dur);
        FollowCam.folCam.FastMO(1.1f);
    }

    void Speed1x()
    {
        anim.speed = 1;
        xSpeed = 1;
        footDelay = footDelay * 2;
        FollowCam.folCam.FastMO(1);
    }

    /// <summary>
    /// While the move button is held, footStep[0] and footStep[1] play alternately, one every
    /// footDelay seconds. Releasing the button resets the next clip to index 0 but keeps the timer,
    /// and footStep needs at least two clips.
    /// </summary>
    void FootSteps()
    {
        if (moveButton.touched)
        {
            footTimer += Time.deltaTime;
            if (footTimer > footDelay)
            {
                aud.PlayOneShot(footStep[footId]);
                footTimer = 0;
                if (footId == 0)
                    footId = 1;
                else
                    footId = 0;
            }
        }
        else
        {
            footId = 0;
        }
    }

    void Animate()
    {
        float h = CnInputManager.GetAxis("Horizontal");
        float v = CnInputManager.GetAxis("Vertical");

        if (cam != null)
        {
            // The camera's up vector with its Y removed is used as forward, so pushing the stick
            // up moves along the camera's screen-up direction on the ground plane.
            camForward = Vector3.Scale(cam.up, new Vector3(1, 0, 1)).normalized;
            move = v * camForward + h * cam.right;
        }
        else
        {
            move = v * Vector3.forward + h * Vector3.right;
        }

        if (move.magnitude > 1f)
        {
            move.Normalize();
        }

        // The combined vector is capped at length 1, so a full diagonal tilt gives the same
        // magnitude as a straight one.
        Move(move);
    }

    void Move(Vector3 move_)
    {
        if (move_.magnitude > 1f)
        {
            move_.Normalize();
        }

        moveInput = move;

        // ConvertMoveInput must run before UpdateAnimator, which reads the turnAmount and
        // forwardAmount it sets.
        ConvertMoveInput();
        UpdateAnimator();
    }

    void ConvertMoveInput()
    {
        // Expresses the move direction in the player's local space, so x becomes turn and z
        // becomes forward; input pointing straight to the player's right gives turn 1 and forward
        // 0.
        Vector3 localMove = transform.InverseTransformDirection(moveInput);
        turnAmount = localMove.x;
        forwardAmount = localMove.z;
    }

    /// <summary>
    /// While firing, the animator receives the direction relative to the player's facing, and
    /// runSpeed drops to 0. While only moving, the player turns toward the stick in Rotate, so
    /// Forward is a constant 1 and Turn is 0. The 0.1 damping smooths each blend value over time.
    /// </summary>
    void UpdateAnimator()
    {

        if (fireButton.touched)
        {

            anim.SetFloat("Forward", forwardAmount, 0.1f, Time.deltaTime);
            anim.SetFloat("Turn", turnAmount, 0.1f, Time.deltaTime);
            runSpeed = 0;
        }
        else if (moveButton.touched)
        {
            anim.SetFloat("Forward", 1.0f, 0.1f, Time.deltaTime);
            anim.SetFloat("Turn", 0, 0.1f, Time.deltaTime);

            runSpeed = 0.8f;
        }
        else
        {
            anim.SetFloat("Forward", 0, 0.1f, Time.deltaTime);
            anim.SetFloat("Turn", 0, 0.1f, Time.deltaTime);
        }
    }

    /// <summary>
    /// While firing, the player faces the right stick and the camera zooms out; otherwise it faces
    /// the left stick and zooms in. Atan2(h, v) gives the yaw from world +Z, so h 1 and v 0 gives
    /// 90 degrees. An angle of exactly 0, from no input or input straight along +Z, leaves the
    /// rotation as it is. Slerp by deltaTime × turnSpeed moves a fixed fraction of the remaining
    /// angle each frame.
    /// </summary>
    void Rotate()
    {
        float h, v;

        if (fireButton.touched)
        {
            h = CnInputManager.GetAxis("HorizontalR");
            v = CnInputManager.GetAxis("VerticalR");
            fcam.FovZoomOut();
        }
        else
        {
            h = CnInputManager.GetAxis("Horizontal");
            v = CnInputManager.GetAxis("Vertical");
            fcam.FovZoomIn();
        }

        float angle = Mathf.Atan2(h, v) * Mathf.Rad2Deg;

        if (angle != 0)
        {
            Vector3 euler = new Vector3(transform.eulerAngles.x, angle, transform.eulerAngles.z);
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(euler), Time.deltaTime * turnSpeed);
        }
    }

    /// <summary>
    /// Turns the animated body into a ragdoll by disabling both colliders and the animator and
    /// releasing every rigidbody. Setting health to 0 stops Update and FixedUpdate. The weapon is
    /// unparented, given an enabled collider and a non-kinematic body, and pushed by an impulse
    /// opposite to its world position.
    /// </summary>
    public void PlayerDie()
    {
        capsule.enabled = false;
        sphere.enabled = false;
        anim.enabled = false;
        uiAnim.SetBool("Died", true);
        foreach (Rigidbody rigid in rigids)
        {
            rigid.isKinematic = false;
        }
        health = 0;
        UpdateHealthBar();
        aud.Play();
        bloodFlow.Play();
        fcam.isDead = true;
        fcam.SlowMO(2f);
        fcam.target = bloodFlow.transform;
        // Stats are saved now, not when the delayed scene load runs five seconds later.
        SaveProgress();
        Invoke("SceneChange", 5);
        wpn.playerIsDead = true;
        wpn.transform.parent = null;
        wpn.gameObject.GetComponent<BoxCollider>().enabled = true;
        Rigidbody rg = wpn.gameObject.GetComponent<Rigidbody>();
        rg.isKinematic = false;
        rg.AddForce(wpn.transform.position * -0.05f, ForceMode.Impulse);
        if (wpn.flashMuzzle != null)
            wpn.flashMuzzle.localScale = Vector3.zero;
        wpn.enabled = false;
    }

    void SceneChange()
    {
        Time.timeScale = 1;
        Application.LoadLevel(5);
    }

    /// <summary>
    /// A hit is ignored entirely while the shield is up. Random.Range with int bounds excludes the
    /// upper bound, so dId is 1, 2 or 3. Death uses health &lt; 1, so 0.5 remaining counts as dead,
    /// and the hit effects still play after PlayerDie.
    /// </summary>
    public void TakeDamage(float damage_, bool punch)
    {
        if (!shieldActive)
        {
            health -= damage_;
            int dId = Random.Range(1, 4);
            anim.SetTrigger("Hurt" + dId);
            UpdateHealthBar();
            wpn.Hurting();
            if (health < 1)
            {
                PlayerDie();
            }
            fcam.Blood();
            bloodHit.Play();
            aud.PlayOneShot(hit1, 1);
            if (punch)
                FollowCam.folCam.PunchSound();
        }
    }

    void UpdateHealthBar()
    {
        // The slider value and the text both use the raw health number.
        healthBar.value = health;
        healthtext.text = health + "/100";
    }

    void DeactivateShield()
    {
        shieldActive = false;
        shield.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles the contact by the other object's tag. A car kills even through the shield; the
    /// shield object is hidden first.
    /// </summary>
    void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.tag == "Car")
        {
            if (shieldActive)
            {
                shield.gameObject.SetActive(false);
            }
            PlayerDie();
            fcam.CarHitPS(transform.position);
        }
        else if (c.gameObject.tag == "Coin")
        {
            CoinScript coin = c.gameObject.GetComponent<CoinScript>();
            // Pickup effects apply only once per coin, guarded by picked, but the coin sound below
            // plays on every contact.
            if (!coin.picked)
            {
                if (coin.slowPow)
                {
                    coin.SlowPow(fcam, powUIManager.slowTime);
                    powUIManager.ActivateSlowPow();
                }
                else if (coin.coinPow)
                {
                    // The doubler affects only coins worth under 5: a coin worth 3 adds 6, while a
                    // coin worth 5 or more adds its value once.
                    if (progress.CoinDoubler)
                    {
                        if (coin.MoneyValue < 5)
                        {
                            PlayerMaker.maker.MyMoney += coin.MoneyValue * 2;
                            logic.collectedCoins += coin.MoneyValue * 2;
                        }
                        else
                        {
                            PlayerMaker.maker.MyMoney += coin.MoneyValue;
                            logic.collectedCoins += coin.MoneyValue;
                        }
                    }
                    else
                    {
                        PlayerMaker.maker.MyMoney += coin.MoneyValue;
                        logic.collectedCoins += coin.MoneyValue;
                    }
                    coinCount.text = logic.collectedCoins.ToString();
                    // After crediting, a coin worth more than 5 plays the coin effect and raises
                    // its own value by increseValue and its chest scale by 0.1.
                    if (coin.MoneyValue > 5)
                    {
                        FollowCam.folCam.PlayCoinPS();
                        coin.MoneyValue += coin.increseValue;
                        coin.chest.localScale += new Vector3(0.1F, 0.1F, 0.1f);
                    }
                }
                else if (coin.fastPow)
                {
                    Speed2x(powUIManager.fastTime);
                    powUIManager.ActivateFastPow();
                }
                else if (coin.healthPow)
                {
                    // Heals 10 capped at 100: 85 becomes 95 and 93 becomes 100; at exactly 100
                    // nothing changes.
                    if (health != 100)
                    {
                        if (health >= 90)
                        {
                            health = 100;
                        }
                        else health += 10;
                        UpdateHealthBar();
                    }
                    coin.Fade();
                }
                else if (coin.shieldPow)
                {
                    shieldActive = true;
                    shield.gameObject.SetActive(true);
                    // Cancelling first means a repeat pickup restarts the full shieldTime instead
                    // of ending at the earlier deadline.
                    CancelInvoke("DeactivateShield");
                    Invoke("DeactivateShield", powUIManager.shieldTime);
                    powUIManager.ActivateShieldPow();
                }
                else if (coin.blastPow)
                {
                    coin.Blast();
                    logic.BlastSound();
                }
                else if (coin.specialGun)
                {
                    // The swap happens only while the normal weapon is active, so a pickup during
                    // an existing swap does nothing; the normal gun returns after 10 seconds.
                    if (wpn.gameObject.activeInHierarchy)
                    {
                        GetSpecialGun(coin.spGunID);
                        Invoke("GetNormalGun", 10);
                    }
                }
                coin.picked = true;
                coin.Fade();
            }

            aud.PlayOneShot(coinSound);
        }
        else if (c.gameObject.tag == "Meteor")
        {
            PlayerDie();
        }
    }
    /// <summary>
    /// Bullets deal their damage without the punch sound, and dogs deal theirs with it.
    /// </summary>
    void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Bullet")
        {
            TakeDamage(c.GetComponent<Bull>().bullDamage, false);
        }
        else if (c.tag == "Dog")
        {
            TakeDamage(c.GetComponent<Dog>().damage, true);
        }
    }

    /// <summary>
    /// triggerTime is shared by every zombie in contact, so two zombies touching make it grow twice
    /// as fast. After each hit the interval becomes 1.25 seconds.
    /// </summary>
    void OnTriggerStay(Collider c)
    {
        if (!shieldActive && c.tag == "Zombie")
        {
            triggerTime += Time.deltaTime;
            if (triggerTime > hitTime)
            {
                RagZomControl zombie = c.GetComponent<RagZomControl>();
                TakeDamage(zombie.damage, true);
                triggerTime = 0;
                hitTime = 1.25f;
            }
        }
    }

    /// <summary>
    /// Leaving any zombie trigger resets the timer, and the next first hit then comes after 0.45
    /// seconds.
    /// </summary>
    void OnTriggerExit(Collider c)
    {
        if (!shieldActive && c.tag == "Zombie")
        {
            triggerTime = 0;
            hitTime = 0.45f;
        }
    }

    /// <summary>
    /// Parents the weapon supplied by GameLogic to the hand at that weapon's own default position
    /// and rotation, then hides the normal weapon.
    /// </summary>
    void GetSpecialGun(int id)
    {
        gun = logic.GetSpecialWPN(id);
        gun.transform.parent = hand;
        WeaponControl wpc = gun.GetComponent<WeaponControl>();
        gun.transform.localPosition = wpc.defPos;
        gun.transform.localRotation = Quaternion.Euler(wpc.defRot);
        wpn.gameObject.SetActive(false);
        gun.SetActive(true);
    }

    /// <summary>
    /// Reverses GetSpecialGun and relies on gun having been set by it.
    /// </summary>
    void GetNormalGun()
    {
        wpn.gameObject.SetActive(true);
        gun.SetActive(false);
    }

    /// <summary>
    /// Copies run stats from GameLogic into the progress object, then has GameLogic and PlayerMaker
    /// save theirs; endlessTime is whole seconds since the scene loaded.
    /// </summary>
    void SaveProgress()
    {
        progress.coinsCollected = logic.collectedCoins;
        progress.zomsKilled = logic.killCount;
        progress.wavesSurvived = logic.waveNum;
        progress.survTime = logic.niceTime;
        logic.SaveStats();
        progress.endlessTime = (int)Time.timeSinceLevelLoad;
        PlayerMaker.maker.SaveCoins();
    }

    public void Restart()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void back()
    {
        Application.LoadLevel(2);
    }
}
