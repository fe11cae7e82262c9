/*
 * Keeps the camera rig at a fixed offset from the object tagged "RealWPN" and acts as a shared hub
 * for slow motion, the blood overlay, the death animation, zoom, explosions, particle bursts and
 * one-shot sounds. Start stores the instance in the static folCam and caches the audio sources,
 * child cameras, GameLogic and CamShake, so the methods using them need Start to have run. Update
 * drives time scale and the blood fade each frame, and FixedUpdate moves the camera and starts the
 * death animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowCam : MonoBehaviour
{

	public static FollowCam folCam;

	public Transform target;            // The position that that camera will be following.
	public float smoothing = 5f;        // The speed with which the camera will be following.
	Vector3 offset;                     // The initial offset from the target.

	public bool isDead;
	Animator anim;
	AudioSource aud;
	bool isSlowMo, slowMoFx;
	public Image blood;
	Camera cam;
	CamShake shaker;
	public GameObject xpl;
	public AudioClip blast, punch, squish;
	public AudioClip zDie_1, zDie_2, zDie_3, zDie_4;
	public AudioSource punchAudS;
	public ParticleSystem wall, DogDiePs, DroneDiePs, coinPs, carHitPs;
	public AudioSource[] auds;
	GameLogic logic;
	Camera[] cams;
	bool isPlayDead;

	public void PauseSound (bool b)
	{
		foreach (AudioSource a in auds)
		{
			if (b)
				a.Pause ();
			else
				a.UnPause ();

		}
	}

	void Start ()
	{
		folCam = this;
		// The array is captured once, so sources created later are not paused or re-pitched here;
		// FastMO changes only its last element.
		auds = FindObjectsOfType<AudioSource> ();
		target = GameObject.FindGameObjectWithTag ("RealWPN").transform;
		anim = GetComponentInChildren<Animator> ();
		aud = GetComponent<AudioSource> ();
		// The offset comes from the scene placement, and TopDownCam keeps the camera at that same
		// offset.
		offset = transform.position - target.position;
		cam = Camera.main;
		cams = GetComponentsInChildren<Camera> ();
		logic = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameLogic> ();
		shaker = GetComponentInChildren<CamShake> ();
	}
	void Update ()
	{
		// Skipped while paused so these lines don't overwrite the time scale then.
		if (!logic.isPaused)
		{
			if (isSlowMo)
			{
				Time.timeScale = 0.4f;
				// 0.02 × 0.4 = 0.008, so physics steps keep the same real-time rate in slow
				// motion.
				Time.fixedDeltaTime = 0.008f;
			} else
			{
				// Climbs at 20 per scaled second, so from 0.4 it reaches 1 in about 0.03 scaled
				// seconds.
				Time.timeScale = Mathf.MoveTowards (Time.timeScale, 1, Time.deltaTime * 20);
				Time.fixedDeltaTime = 0.02f;
			}
		}
		Color c = blood.color;
		// At 0.25 per second, the 0.2 alpha set by Blood fades out in 0.8 seconds.
		c.a = Mathf.MoveTowards (c.a, 0, Time.deltaTime * 0.25f);
		blood.color = c;
	}

	public void Blood ()
	{
		Color c = blood.color;
		c.a = 0.2f;
		blood.color = c;
	}

	void FixedUpdate ()
	{
		// Move the camera towards a target position.
		TopDownCam ();
		DieAnim ();

	}
	void TopDownCam ()
	{
		Vector3 targetCamPos = target.position + offset;
		// Lerp the camera's position between it's current position and it's new position.
		transform.position = Vector3.Lerp (transform.position, targetCamPos, smoothing * Time.deltaTime);
	}
	void DieAnim ()
	{
		// isPlayDead latches, so the Died animation starts once; each enabled child camera must
		// carry an Animator.
		if (isDead && !isPlayDead)
		{
			foreach (Camera c in cams)
			{
				if (c.enabled)
				{
					Animator a = c.GetComponent<Animator> ();
					a.enabled = true;
					a.SetBool ("Died", true);
					isPlayDead = true;
				}
			}
		}
	}

	public void FastMO (float audSpeed)
	{
		auds[auds.Length - 1].pitch = audSpeed;
	}

	public void SlowMO (float dur)
	{
		isSlowMo = true;
		slowMoFx = true;
		// Invoke uses scaled time, so at 0.4 time scale a dur of 1 lasts 2.5 real seconds.
		Invoke ("EndSlowMo", dur);
		foreach (AudioSource a in auds)
		{
			if (a.tag != "Player" || a.gameObject == this)
			{
				a.pitch = 0.6f;
			}

		}
	}

	void EndSlowMo ()
	{
		isSlowMo = false;
		foreach (AudioSource a in auds)
		{
			// Resets every cached source to 1, not only those lowered by SlowMO.
			a.pitch = 1;
		}
	}

	void EndSMFX ()
	{
		slowMoFx = false;
	}



	public void FovZoomIn ()
	{
		// Only the first enabled camera zooms; the lerp moves a step per call, so this must be
		// called every frame to ease toward 54 or 1.5.
		if (cams[0].enabled)
			cams[0].fieldOfView = Mathf.Lerp (cams[0].fieldOfView, 54, Time.deltaTime * 6);
		else if (cams[1].enabled)
			cams[1].orthographicSize = Mathf.Lerp (cams[1].orthographicSize, 1.5f, Time.deltaTime * 6);
		else if (cams[2].enabled)
			cams[2].fieldOfView = Mathf.Lerp (cams[2].fieldOfView, 54, Time.deltaTime * 6);
	}

	public void FovZoomOut ()
	{
		if (cams[0].enabled)
			cams[0].fieldOfView = Mathf.Lerp (cams[0].fieldOfView, 69, Time.deltaTime * 6);
		else if (cams[1].enabled)
			cams[1].orthographicSize = Mathf.Lerp (cams[1].orthographicSize, 2.1f, Time.deltaTime * 6);
		else if (cams[2].enabled)
			cams[2].fieldOfView = Mathf.Lerp (cams[2].fieldOfView, 69, Time.deltaTime * 6);
	}

	public void Expolde (Vector3 pos, int damage, bool kill, float radius)
	{
		// visual and physical
		Instantiate (xpl, pos, Quaternion.Euler (90, 0, 0));
		Collider[] cols = Physics.OverlapSphere (pos, radius);
		// Counts zombies in the radius, dead ones included; more than 7 triggers a one-second slow
		// motion.
		int i = 0;
		foreach (Collider col in cols)
		{
			if (col.tag == "Zombie")
			{
				i++;
				RagZomControl rzom = col.GetComponent<RagZomControl> ();
				if (!rzom.isDead)
				{
					col.GetComponent<RagZomControl> ().TakeDamage (damage, pos, Random.Range (50, 100), 2f, true);
				}

			} else if (kill && col.tag == "Player")
			{
				col.GetComponent<PlayerScript> ().TakeDamage (18f, false);
				// Clearing kill limits the player to one hit per explosion.
				kill = false;
			} else if (col.tag == "Dog")
			{
				col.GetComponent<Dog> ().TakeDamage (damage);
				Debug.Log (1);
			} else if (col.tag == "Drone")
			{
				col.GetComponent<DroneControl> ().TakeDamage (damage);
			}
		}
		if (i > 7)
			SlowMO (1);

		aud.PlayOneShot (blast);
		shaker.ShakeCamera (0.5f, 0.3f);
	}

	public void WallPs (Vector3 ang, Vector3 pos_)
	{
		// Turns the effect 180 degrees about Y so it faces back from the wall.
		ang -= new Vector3 (0, 180, 0);
		wall.transform.eulerAngles = ang;
		wall.transform.position = pos_;
		wall.Play ();
	}

	public void DogPs (Vector3 pos)
	{
		// Pins the effect to a fixed height whatever the dog's position.
		pos.y = -8.993f;
		DogDiePs.transform.position = pos;
		DogDiePs.Play ();
		logic.KillCounter ();
	}

	public void DronePS (Vector3 pos)
	{
		DroneDiePs.transform.position = pos;
		DroneDiePs.Play ();
		aud.PlayOneShot (blast);
	}

	public void PlayCoinPS ()
	{
		coinPs.Play ();
	}

	public void CarHitPS (Vector3 pos)
	{
		pos.y += 0.35f;
		carHitPs.transform.position = pos;
		carHitPs.Play ();
	}
	public void PunchSound ()
	{
		punchAudS.pitch = Random.Range (0.8f, 1.4f);
		punchAudS.PlayOneShot (punch);
	}

	public void PlayerSpeak ()
	{
		// Values run 1 to 100, so the clips are picked 24, 25, 25 and 26 percent of the time.
		int i = Random.Range (1, 101);
		if (i < 25)
		{
			aud.PlayOneShot (zDie_1);
		} else if (i < 50)
		{
			aud.PlayOneShot (zDie_2);
		} else if (i < 75)
		{
			aud.PlayOneShot (zDie_3);
		} else
		{
			aud.PlayOneShot (zDie_4);
		}
	}

	public void Squish ()
	{
		aud.PlayOneShot (squish);
	}
}
