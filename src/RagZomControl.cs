/*
 * Runs one reusable enemy. On enable it restores its animated pose, health and timers, then chases
 * the player through the navigation agent. On death it turns into a ragdoll that is knocked back,
 * pushed upward and hidden. Awake caches the rigidbodies, their starting local positions, the
 * colliders and a world-space health bar once. OnEnable resets all of these so the same object can
 * come back after DeactivateZombie switches it off. Most timing runs through Invoke and
 * InvokeRepeating, which OnDisable cancels. The shooter, bomber and giant flags choose the attack,
 * and the game logic object receives kill counts and loot spawns.
 */
using UnityEngine;
using UnityEngine.UI;

public class RagZomControl : MonoBehaviour {

	Rigidbody[] rb;
	/// <summary>
	/// Starting local position of each rigidbody, indexed like rb. Slot 0 is never filled or read.
	/// </summary>
	public Vector3[] ps;
	public Rigidbody spine1;
	CapsuleCollider[] cp;
	CapsuleCollider[] capsules;
	BoxCollider[] bx;
	Transform player;
	NavMeshAgent agent;
	Animator anim;
	public ParticleSystem[] blood;
	public float startHealth;
	float health;
	public bool isDead;
	public bool handy;
	int flySpeed;
	GameLogic logic;
	public bool IsShooter;
	public bool IsBomber;
	public bool IsGiant;
	bool startShoot;
	public Transform shootLoc;
	public Transform ragdollRoot, mesh, spine;
	public Transform Tnt;
	public float damage =20;
	float iniSpeed;
	public Renderer rend;
	public Texture myTexture;
	Transform healthBar;
	Image healthFill;
	bool ShowHealth;
	public float radius;
	bool flyNow;

	void SetMeshPos()
	{
		// Starts at 1, matching GetMeshPos, so the first body in rb keeps wherever it currently
		// is.
		for (int a = 1; a < rb.Length; a ++) 
		{
			rb[a].transform.localPosition = ps[a];
			

		}
	}

	void GetMeshPos()
	{
		ps  = new Vector3[rb.Length];
		for (int a = 1; a < rb.Length; a ++) 
		{
			ps[a] = rb[a].transform.localPosition;

		}
	}

	void OnEnable()
	{
		healthBar.gameObject.SetActive (true);
		if (!handy) {
			ragdollRoot.gameObject.SetActive (false);
		}


		ragdollRoot.localPosition = Vector3.zero;
		mesh.gameObject.SetActive (true);

		if (logic.IsEndless) {
			// Endless mode starts at half health, for example a startHealth of 100 gives 50.
			health = startHealth - startHealth /2;
		} else {
			health = startHealth;
		}
	
		// All bodies are made kinematic and SetMeshPos snaps the limbs back. After 0.5 s
		// UnKinametic frees only the body on this object, and the limbs stay kinematic until Die.
		Invoke ("UnKinametic", 0.5f);
		foreach (Rigidbody r in rb)
			r.isKinematic = true;
		SetMeshPos ();
		agent.enabled = true;
		anim.enabled = true;
		// The animator runs for only 0.2 s here. OnBecameVisible turns it on again while the mesh
		// is on screen.
		Invoke ("DisableAnim", 0.2f);
		capsules[0].enabled = true;
		capsules[1].enabled = true;
		isDead = false;
		flyNow = false;
		// Puts the last blood effect back under the spine, which UnChildPs moved away during the
		// previous death.
		ResetPs ();
	// The path to the player is refreshed every 0.2 s rather than every frame.
	InvokeRepeating ("UpdateAgent",0,0.2f);
		if (IsShooter) {

			InvokeRepeating ("Shoot",Random.Range(1,4),Random.Range(1,2));
		} else if (IsBomber) {
		
			InvokeRepeating ("Bomb", 0 ,1);
			Tnt.gameObject.SetActive (true);
		}

		// Near the end of a wave the enemy runs at triple speed, for example with waveLength 20
		// and diedZoms 17 only 3 remain. OnBecameVisible restores the base speed.
		if (!logic.IsEndless && logic.waveLength - logic.diedZoms < 4 ) {
		
			agent.speed = iniSpeed * 3;
			Debug.Log ("Fix");
		}
	}

	void OnDisable()
	{
		// With no arguments this stops every pending Invoke on this component, so a reused enemy
		// starts with no leftover timers such as DeactivateZombie.
		CancelInvoke ();
	}

	void OnBecameVisible()
	{
		if (!isDead) 
		{
			anim.enabled = true;

			if (IsShooter || handy ) {
			
				ragdollRoot.gameObject.SetActive (true);
			}


			if (!logic.IsEndless && agent.speed != iniSpeed) {
			
				agent.speed = iniSpeed;
			
			}
		}
	}

	void OnBecameInvisible()
	{
		if (!isDead) 
		{
			anim.enabled = false;

				if (IsShooter || !handy ) {

				ragdollRoot.gameObject.SetActive (false);
			}

			if (!logic.IsEndless && logic.waveLength - logic.diedZoms < 4) {
			
				agent.speed = iniSpeed * 3;

			}


		}

	}

	void DisableAnim()
	{
		anim.enabled = false;
	}

	// Use this for initialization
	void Awake () {

		// logic has to be found before MakeHealthBar, which takes its prefab and canvas from it.
		logic = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameLogic> ();
	
		MakeHealthBar ();
		rend = mesh.GetComponent<Renderer> ();
		// Saved so ResetTexture can undo the white hit flash.
		myTexture = rend.material.mainTexture;


		blood = GetComponentsInChildren<ParticleSystem> ();
		// Only the capsules on this object itself. OnEnable and Die toggle the first two, so at
		// least two must exist.
		capsules = GetComponents<CapsuleCollider> ();
	
		
		anim = GetComponent<Animator> ();

		agent = GetComponent<NavMeshAgent> ();
		// Base speed that the triple-speed and restore steps use.
		iniSpeed = agent.speed;
		rb = GetComponentsInChildren<Rigidbody> ();
		// Has to follow the rb lookup because ps is sized from it.
		GetMeshPos ();
		cp = GetComponentsInChildren<CapsuleCollider> ();
		bx = GetComponentsInChildren<BoxCollider> ();

		// get player ref
		player = GameObject.FindGameObjectWithTag ("Player").transform;

		// Each enemy gets its own upward force for the float after death.
		flySpeed = Random.Range (10000, 15000);
	}

	void MakeHealthBar()
	{
	    healthBar = (Instantiate (logic.enemyHealthBar) as GameObject).transform;
		healthBar.parent = logic.EnemyWorldCanvas.transform;
		// Same scale that HealthFader grows the bar back to while it is shown.
		healthBar.localScale = new Vector3 (0.12f,0.06f,1);
		healthBar.localRotation = Quaternion.Euler (Vector3.zero);
		healthFill = healthBar.FindChild ("HealthFill").GetComponent<Image> ();

	}

	void UnKinametic()
	{
		GetComponent<Rigidbody> ().isKinematic = false;
	}

	// Update is called once per frame
	void Update () {

		if (health == 0) {
		
			health = -10;
		}

		Jump ();

		HealthFader ();
		if (IsGiant) {
			healthBar.transform.position = transform.position + new Vector3 (0, 1, 0);

		} else {
			healthBar.transform.position = transform.position + new Vector3 (0, 0.8f, 0);
		}





	}


	void UpdateAgent()
	{
		if (agent.enabled) 
		{
			agent.SetDestination (player.position);
		}
	}

	void FixedUpdate()
	{
		if (flyNow) 
		{
			Fly ();
		}
	
	}

	void Shoot()
	{
		// Only fires within 3 units, and the bullet appears 0.3 s after the animation trigger,
		// through ShootNow.
		if (!isDead && Vector3.Distance (transform.position , player.position) < 3) {
		
			anim.SetTrigger ("Shoot");
			Invoke ("ShootNow", 0.3f);
		}
	}

	void Bomb()
	{
		// Within 1 unit the bomber marks itself dead at once, which stops damage and further
		// checks. BombNow explodes it 0.8 s later.
		if (!isDead && Vector3.Distance (transform.position, player.position) < 1) {
		
			Invoke("BombNow", 0.8f);
			anim.SetBool ("Attack", true);
			isDead = true;
		}

	
		

	}

	void BombNow()
	{
		// The kill flag is false, so the explosion goes to the remaining count rather than the
		// kill count.
		Die (transform.position, 50, 2, false);
		Tnt.gameObject.SetActive (false);
		CancelInvoke ("Bomb");

		
	}

	void ShootNow()
	{
		GameObject zomBullet = MyObjectPool.myPool.GetEnemyBullet ();

		// An empty pool gives null, and then no shot is fired.
		if (zomBullet == null){
			
			return;
		}

		zomBullet.transform.position = shootLoc.position;
		zomBullet.transform.rotation = shootLoc.rotation;
		zomBullet.SetActive (true);
	
	}

	void Jump()
	{
		if (!isDead && IsGiant && Vector3.Distance (transform.position, player.position) < 1) {
		
			anim.SetBool ("Attack", true);
			Invoke ("ResetJump", 1);
		}
	}
	void ResetJump()
	{
		anim.SetBool ("Attack", false);
	}

	void Explosion(Vector3 point_, float force_, float up_)
	{  
		// Applies an impulse of 75 from point_ within radius, using up_ as the upward modifier.
		spine1.AddExplosionForce (75, point_, radius, up_, ForceMode.Impulse);
		
	}

	public void Die(Vector3 p, float force_ , float jump_, bool countKill_)
	{
		// Agent, animator and root capsules are switched off and every body is freed before the
		// impulse, so the force acts on the ragdoll bodies.
		agent.enabled = false;
		anim.enabled = false;
		capsules [0].enabled = false;
		capsules [1].enabled = false;

		foreach(Rigidbody r in rb)
			r.isKinematic = false;

		ragdollRoot.gameObject.SetActive (true);


		Explosion (p, force_, jump_);
		isDead = true;

		blood [blood.Length - 1].Play ();
		// After 3 s StartFly lifts the ragdoll and hides it 1.5 s later. At 25 s the whole object
		// is switched off for reuse.
		Invoke ("DeactivateZombie", 25f);
		Invoke ("StartFly", 3f);


		if (countKill_) {
		
		logic.KillCounter ();
		} else {
			logic.RemainCounter ();
		}
		logic.SpawnChest (transform.position);
		// roll runs from 1 to 100. In Endless, 1–79 spawns a coin, 80–94 a power-up and 95–100
		// nothing. Otherwise 1–54 spawns a coin, 55–74 a power-up and 75–100 nothing.
		int roll = Random.Range (1, 101);


		if (logic.IsEndless) {
		
			if (roll < 80) {

				logic.SpawnCoin (transform.position);

			} else if (roll < 95) {
			
				logic.SpawnPowerUp (transform.position);
			}

		} else {

			if (roll < 55) {
				logic.SpawnCoin (transform.position);

			} else if (roll < 75) {

				logic.SpawnPowerUp (transform.position);
			}
			
		}

		// True for every roll except 100.
		if (roll < 100) {
		FollowCam.folCam.PlayerSpeak ();
		
		}


		if (IsBomber) {
		
			FollowCam.folCam.Expolde(transform.position, 20, true, 0.75f);
		}
	}

	void StartFly()
	{
		flyNow = true;
		UnChildPs ();
		Invoke ("DeactivateRag", 1.5f);
	}

	public void Fly()
	{
		// Called from FixedUpdate, where Time.deltaTime gives the fixed step, so the push per
		// physics step stays the same.
		spine1.AddForce (Vector3.up *  Time.deltaTime * flySpeed);
	}

	void Sink()
	{
		foreach (CapsuleCollider c in cp)
			c.enabled = false;
		foreach (BoxCollider c in bx)
			c.enabled = false;
		
		GetComponentInChildren<SphereCollider> ().enabled = false;

		UnChildPs ();
		Invoke ("Destroy", 2f);
	}


	void UnChildPs()
	{
		// Moves the last blood effect off the spine onto this object, and ResetPs moves it back.
		blood [blood.Length - 1].transform.parent = transform;
	}
	void ResetPs()
	{
		blood [blood.Length - 1].transform.parent = spine;
		blood [blood.Length - 1].transform.localPosition = Vector3.zero;
	}

	void DeactivateRag()
	{
		ragdollRoot.gameObject.SetActive (false);
		mesh.gameObject.SetActive (false);
		
	}

	void DeactivateZombie()
	{
		gameObject.SetActive (false);
	}

	public	void TakeDamage(int damage_,Vector3 point , float force_, float up_, bool countKill)
	{
		// Damage to a dead enemy is ignored, but the camera squish below still runs.
		if (!isDead) {
		

			health -= damage_;
			// The fill is health divided by startHealth. For example 60/100 gives 0.6, which is
			// above 0.35 but not above 0.66, so the bar turns orange.
			healthFill.fillAmount = health/startHealth;



			if (healthFill.fillAmount > 0.66f) {
			
				healthFill.color = Color.green;
			} else if (healthFill.fillAmount > 0.35f) {

				healthFill.color = new Color(1,0.725f, 0);
			} else {
			
				healthFill.color = Color.red;
			}

			

			// Any health below 1 counts as dead, so a fractional remainder also dies.
			if (health < 1) {

				
				healthBar.gameObject.SetActive (false);
				Die (point,force_,up_, countKill);
			
				if (IsInvoking ("EnableAgent")) {
					CancelInvoke ("EnableAgent");
				}


			} else {
				blood [0].Play ();
				rend.material.SetTexture ("_MainTex", logic.whiteTexture);
				// The material flashes white for 0.05 s.
				Invoke ("ResetTexture", 0.05f);
				ShowHealth = true;

				// Restarts the 2 s timer, so the bar stays visible for 2 s after the latest hit.
				if (IsInvoking ("SwitchFader")) {
					
					 CancelInvoke ("SwitchFader");
				}

				Invoke ("SwitchFader", 2f);
			}
		}


		FollowCam.folCam.Squish ();
	}

	void SwitchFader()
	{
		ShowHealth = false;
	}

	void HealthFader()
	{
		if (ShowHealth) {
			
			// Moves part of the way toward the target scale each frame, by a factor of deltaTime ×
			// 20, for a quick ease in or out.
			healthBar.localScale = Vector3.Lerp (healthBar.localScale, new Vector3(0.12f,0.06f,1), Time.deltaTime * 20);
		
		} else {

			healthBar.localScale = Vector3.Lerp(healthBar.localScale, Vector3.zero, Time.deltaTime * 20);

		}

	}

	void ResetTexture()
	{
	rend.material.SetTexture ("_MainTex", myTexture);
	}


    void EnableAgent()
	{
		if (!isDead) {
			agent.enabled = true;

		}
	}

	void OnCollisionEnter(Collision c)
	{
		if (c.gameObject.tag == "Bullet") {
		
			// A bullet-tagged object needs a Bull component for its damage, force and upward
			// values.
			Bull bull = c.gameObject.GetComponent<Bull> ();


			TakeDamage(bull.bullDamage, c.contacts[0].point, bull.hitForce, bull.jumper, true);
		} else if(c.gameObject.tag == "Player"){

			if (!IsShooter && !IsGiant) {
			
				anim.SetBool ("Attack", true);
			}
		
		}else if(c.gameObject.tag == "Car")
		{
			if (!isDead) {
			// A car kills outright and counts as remaining rather than as a player kill.
			Die (c.contacts [0].point, 50, 2, false);
		}
		} else if(c.gameObject.tag == "Sniper")
		{

			// A sniper hit does a fixed 120 damage, centred on the enemy itself.
			TakeDamage (120, transform.position, Random.Range (30, 60), 2, true);
		}


	}
	void OnCollisionExit(Collision c)
	{
		if (c.gameObject.tag == "Player" && !IsShooter) {
		
			anim.SetBool ("Attack", false);
		}
	}
}
