/*
 * Fires the equipped weapon while the fire button is touched or Space is held, and turns it toward
 * the aim target. A warm-up of initialTime seconds comes first. After that a shot fires each time
 * more than rateOfFire seconds have built up, until maxCount shots have gone. The next interval
 * then calls Reload, which blocks firing for two seconds. Flags choose the spread pattern and the
 * extra effects. Bullets come from a pool of pooledAmount inactive objects made in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WeaponControl : MonoBehaviour {

	//weapon ids
	public int weaponType;

	public float initialTime;
	
	public float speed = 10f;
	public int maxCount = 5;
	public float rateOfFire = 0.1f;

	public float shakeAmount = 0.1f;
	public float shakeDuration = 0.2f;
	

	public bool Rapid;
	public bool IsNyan;
	public bool IsMultiBullet;
	public bool IsTwoBullet;
	public bool IsRainBow;
	public bool IsSniper;
	public bool hasPS;
	public bool hasEmPs;
	public bool hasRotater;

	public bool noAnim;
	public bool rLauncher;
	public bool IsGrenadeL;
	public bool ContSound;
	public bool hasMuzzle = true;
	public bool CanShake = true;
	
	public Vector3 defPos;
	public Vector3 defRot;
	
	public float rotationSpeed;
	
	public CapsuleCollider sniper;
	SpriteRenderer sniperRay;

	public Animator rocketAnim;
	
	public GameObject bullet;
	public Transform spawnLoc, spawnLoc2;
	public Transform rotater;
	
	/// <summary>
	/// Shots fired since the last reload. Grenade and rainbow shots are not counted, so those
	/// weapons never empty.
	/// </summary>
	int bullCount = 0;

	bool canShoot = true;
	
	List<GameObject> pooledBullets;
	public int pooledAmount = 8;
	
	public Transform flashMuzzle;
	public Light flashLight;
	public Vector3 muzzleSize;
	
	CamShake cam;

	public ParticleSystem shootPS, rotaterPs;

	Animator anim;
	AudioSource aud;
	public AudioSource nyanAud;

	public AudioClip shotSound, reload, startSound, endSound;

	FireTouch fireButton;

	public Text bulletCounterText;
	Slider bulletLoader;

	float iniTimer = 0f, timer = 0f;

	IKHandler handIK;

	/// <summary>
	/// The start sound plays once per burst; xtraSoundE then allows one end sound, on release or
	/// when the magazine empties.
	/// </summary>
	bool xtraSoundS = true,
		 xtraSoundE = false;

	Transform aimDir;

	[SerializeField]
	private Vector3 offset;

	public bool isHurt;
	public bool playerIsDead;

	public int BulletsFired;
	
	// Use this for initialization
	void Start ()
	{
		// Sniper and rainbow weapons never call GetBullet, so no pool is built for them.
		if(!IsSniper && !IsRainBow)
		{	
			pooledBullets = new List<GameObject>();
			for(int i = 0; i < pooledAmount; i++)
			{
				GameObject obj = (GameObject)Instantiate(bullet);
				obj.SetActive(false);
				pooledBullets.Add(obj);
			}
		}

		bulletCounterText = GameObject.FindGameObjectWithTag("BulletCountText").GetComponent<Text>();
		// Grenade, rainbow and rocket weapons show the counter's first child instead of a number,
		// and the Reload object is switched off.
		if(IsGrenadeL || IsRainBow || rLauncher)
		{
			bulletCounterText.transform.GetChild(0).gameObject.SetActive(true);
			GameObject.FindGameObjectWithTag("Reload").SetActive(false);
		}
		else
			bulletCounterText.text = maxCount.ToString();
	
		cam = Camera.main.GetComponent<CamShake>();
		anim = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>(); 
		aud = GetComponent<AudioSource>();

		
		fireButton = GameObject.FindGameObjectWithTag("FireJ").GetComponent<FireTouch>();
		bulletLoader = fireButton.GetComponentInChildren<Slider>();

		handIK = anim.GetComponent<IKHandler>();
		aimDir = GameObject.FindGameObjectWithTag("Aimer").transform;
		
		if(IsSniper)
		{
			sniperRay = sniper.GetComponent<SpriteRenderer>();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		Shoot();
		// Aiming is frozen during reload, hurt and death, so animations can move the weapon.
		if(canShoot && !isHurt && !playerIsDead)
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(aimDir.eulerAngles + offset), Time.deltaTime * 10f);

	}

	public void Hurting()
	{
		isHurt = true;
		// Hurt lasts one second.
		Invoke("ResetHurt", 1f);
	}

	void ResetHurt()
	{
		isHurt = false;
	}

	void Shoot()
	{	
		if(canShoot)
		{
			if(fireButton.touched || Input.GetKey(KeyCode.Space))
			{
				// Fills the slider with the fraction of the fire interval built up. With
				// rateOfFire 0.1 and timer 0.05, it shows 50.
				bulletLoader.value = (timer / rateOfFire) * 100;

				// For nyan weapons, ContSound swaps between the looping shot audio while held and
				// nyanAud while released. While it is false, no per-shot sound plays.
				if(ContSound && IsNyan)
				{
						aud.Play();
						ContSound = false;
						nyanAud.Stop();
				}

				//if its sniper get true else get false
				if(IsSniper)
				{
					sniperRay.enabled = true;
				}
				else if(IsRainBow)
				{
					// Rainbow only turns on emission and its collider while held; it skips the
					// timed firing below.
					shootPS.enableEmission = true;
					sniper.enabled = true;
				}

				iniTimer+= Time.deltaTime;
				if(xtraSoundS == true && iniTimer != 0f)
				{
					aud.PlayOneShot(startSound);
					xtraSoundS = false;
					xtraSoundE = true;
				}

				if(hasEmPs)
				{
					shootPS.enableEmission = true;
				}
				else if(hasRotater)
				{
					// The rotater eases up toward 60 degrees per frame and eases back down on
					// release.
					rotationSpeed = Mathf.Lerp(rotationSpeed, 60f, Time.deltaTime);
					rotater.Rotate(Vector3.right * rotationSpeed);
					rotaterPs.enableEmission = true;
				}

				if(iniTimer > initialTime && !IsRainBow)
				{
					timer+= Time.deltaTime;

					// With rateOfFire 0.1 and maxCount 5, five shots fire about 0.1 seconds apart.
					// The sixth interval reloads instead.
					if(timer > rateOfFire)
					{
						if(bullCount < maxCount)
						{
							//Main fire function
							ShootBullet();
							if(rLauncher) rocketAnim.SetTrigger("Shot");
							if(hasPS) PlayPS();

							timer = 0f;

							//Muzzle flash
							if(hasMuzzle == true)
							{
								flashLight.enabled = true;
								flashMuzzle.localScale = muzzleSize;

								Invoke("LightOff", 0.1f);
							}

							if(ContSound == false)
								aud.PlayOneShot(shotSound);
						}
						else
						{
							// Resetting both timers makes the next burst warm up again after
							// reload.
							iniTimer = 0f;
							timer = 0f;

							Reload();
							if(xtraSoundE == true)
							{
								aud.PlayOneShot(endSound);
								rotationSpeed = Mathf.Lerp(rotationSpeed, 0f, Time.deltaTime);
								xtraSoundE = false;
								xtraSoundS = true;
							}
							if(IsSniper) 
								sniperRay.enabled = false;

							if(hasMuzzle == true)
								flashMuzzle.localScale = Vector3.zero;
						}
					}
					else
					{
						// Between shots, the muzzle flash shrinks back toward zero.
						if(hasMuzzle == true)
							flashMuzzle.localScale = Vector3.Lerp(flashMuzzle.localScale, Vector3.zero, Time.deltaTime * 10f);
					}
				}
			}
			else
			{
				if(ContSound == false && IsNyan == true)
				{	
						aud.Stop();
						ContSound = true;
						nyanAud.Play();
				}

				bulletLoader.value = 0f;
				// Releasing resets the warm-up, so every press waits initialTime again.
				iniTimer = 0f;
				timer = 0f;

				if(xtraSoundE == true)
				{
					aud.PlayOneShot(endSound);
					xtraSoundE = false;
					xtraSoundS = true;
				}
				if(IsSniper) 
					sniperRay.enabled = false;
				else if(IsRainBow)
				{
					shootPS.enableEmission = false;
					sniper.enabled = false;
				}

				if(Rapid)
					anim.SetBool("RapidFire", false);
				else
					anim.ResetTrigger("Boom");
					
				if(hasMuzzle == true)
					flashMuzzle.localScale = Vector3.Lerp(flashMuzzle.localScale, Vector3.zero, Time.deltaTime * 20f);

				if(hasEmPs)
				{
					shootPS.enableEmission = false;
				}
				else if(hasRotater)
				{	
					rotationSpeed = Mathf.Lerp(rotationSpeed, 0f, Time.deltaTime);
					rotater.Rotate(Vector3.right * rotationSpeed);
					rotaterPs.enableEmission = false;
				}

			}	
		}

	}
	
	/// <summary>
	/// Does nothing if no shots were fired. Otherwise it frees the hand IK and blocks firing for
	/// the same two seconds.
	/// </summary>
	public void Reload()
	{
		if(bullCount != 0)
		{
			anim.SetTrigger("Reload");
			
			handIK.FreeIK(2f);
			
			canShoot = false;
			bullCount = 0;
			
			Invoke("ResetCanShoot", 2f);
			aud.PlayOneShot(reload);
		}
	}
	
	void ResetCanShoot()
	{
		
		canShoot = true;
		// The counter shows a full magazine only once firing is allowed again.
		bulletCounterText.text = maxCount.ToString();
	}
	

	void ResetSniper()
	{
		sniper.enabled = false;
	}
	
	void ShootBullet()
	{
		if(!IsGrenadeL && !IsRainBow)
		{
			bullCount++;
			bulletCounterText.text = (maxCount - bullCount).ToString();
		}
		
		// Checked in order, so IsMultiBullet wins over the sniper, rotater and two-bullet
		// patterns.
		if(IsMultiBullet)
		{
			MultiBull();
		}
		else if(IsSniper)
		{
			sniper.enabled = true;
			// The sniper collider stays on for only 0.03 seconds per shot.
			Invoke("ResetSniper", 0.03f);
		}
		else if(hasRotater)
		{
			DoubleBullet();
		}
		else if(IsTwoBullet)
		{
			TwoBull();
		}		
		else
		{
			SingleBull();
		}

		//Set animations
		if(Rapid)
			anim.SetBool("RapidFire", true);
		else if(noAnim ==false)
		{
			anim.SetTrigger("Boom");
			// Clears the Boom trigger half an interval later, so a trigger left unused cannot fire
			// an extra animation.
			Invoke("ResetShoot", rateOfFire/2f);
		}
		
		//Shake Camera on shoot
		if(CanShake == true)
			cam.ShakeCamera(shakeAmount, shakeDuration);
	}

	void DoubleBullet()
	{
		// Only the yaw of each spawn point is kept, so both bullets travel level.
		Vector3 angle = spawnLoc.eulerAngles;
		Vector3 angle2 = spawnLoc2.eulerAngles;
		angle.x = 0;
		angle.z = 0;
		angle2.x = 0;
		angle2.z = 0;
		GetBullet(spawnLoc.position, angle);
		GetBullet(spawnLoc2.position, angle2);
	}
	
	void SingleBull()
	{
		Vector3 angle = spawnLoc.eulerAngles;
		angle.x = 0;
		angle.z = 0;
		GetBullet(spawnLoc.position, angle);
	}
	
	void TwoBull()
	{
		Vector3 angle = spawnLoc.rotation.eulerAngles;
		// Two bullets, at yaw minus 10 and plus 10.
		angle.y-=10;
		GetBullet(spawnLoc.position, angle);
		angle.y+=20;
		GetBullet(spawnLoc.position, angle);
	}	
	
	void MultiBull()
	{
		Vector3 angle = spawnLoc.rotation.eulerAngles;
		// Four bullets, at yaw minus 30, minus 10, plus 10 and plus 30.
		angle.y-=30;
		GetBullet(spawnLoc.position, angle);
		angle.y+=20;
		GetBullet(spawnLoc.position, angle);
		angle.y+=20;
		GetBullet(spawnLoc.position, angle);
		angle.y+=20;
		GetBullet(spawnLoc.position, angle);
	}
	
	GameObject GetBullet(Vector3 pos, Vector3 angle_)
	{
		// Hands out the first inactive pooled bullet. If all are active it returns null, and no
		// bullet spawns for that call.
		for(int i = 0; i < pooledBullets.Count; i++)
		{
			if(!pooledBullets[i].activeInHierarchy)
			{
				pooledBullets[i].transform.position = pos;

					pooledBullets[i].transform.rotation = Quaternion.Euler(angle_);

				pooledBullets[i].SetActive(true);
				return pooledBullets[i];
			}
		}
		return null;
	}

	void PlayPS()
	{
		shootPS.Play();
	}
	
	void ResetShoot()
	{
		anim.ResetTrigger("Boom");
	}
	
	void LightOff()
	{
		flashLight.enabled = false;
	}
}
