/*
 * Fires a projectile forward with an impulse every time it is enabled, and retires it by
 * deactivating it instead of destroying it, so re-enabling it fires it again. Player bullets take
 * their speed from the object tagged RealWPN and vanish once they get farther than distance from
 * it. Enemy bullets vanish after two seconds. On collision, rockets explode, Nyan bullets fade
 * out, and all other bullets disappear at once.
 */
using UnityEngine;

public class Bull : MonoBehaviour {
	public int bullDamage;	
	private Transform weapon;
    public float weaponSpeed;
	private Rigidbody rig;
	public bool IsEnemyBullet;
	public bool IsRocket;
	public bool IsPixel;
    public bool IsNyan;
	private SpriteRenderer box;

	public float hitForce = 50f;
	public float jumper = 1f;
	public float distance = 5f;

	void Awake () {
		if (IsEnemyBullet) {
			// Enemy bullet speed depends only on the loaded scene index: 4.5 in scene 6 and 6 in
			// every other scene.
			if (Application.loadedLevel == 6) {
				weaponSpeed = 4.5f;
			} else {
				weaponSpeed = 6f;
			}
		} else {
			// The weapon transform is kept because Update measures the range from it on every
			// frame.
			weapon = GameObject.FindGameObjectWithTag("RealWPN").transform;
			weaponSpeed = weapon.GetComponent<WeaponControl>().speed;
		}
		
		if (IsPixel) {
			box = GetComponentInChildren<SpriteRenderer>();
		}

        rig = GetComponent<Rigidbody>();
	}

	
	void OnEnable () {
		Shoot();
		if (IsEnemyBullet) {
			Invoke("Destruct", 2);
		}

        if (IsNyan)
        {
            GetComponent<BoxCollider>().enabled = true;
        }
	}

	void Shine () {
		// Random.Range with ints excludes the upper bound, so roll runs from 1 to 100. Rolls 1–24
		// give red, 25–49 blue, 50–74 green and 75–100 yellow.
		int roll = Random.Range(1,101); Color newCol;

		if (roll < 25)
			newCol = Color.red;
		else if (roll < 50)
			newCol = Color.blue;
		else if (roll < 75)
			newCol = Color.green;
		else
			newCol = Color.yellow;

		box.color = newCol;
	}

	void Shoot () {
		// Velocity is cleared before the impulse, so a bullet that is enabled again does not carry
		// over motion from its last flight.
		rig.velocity = Vector3.zero;
		rig.angularVelocity = Vector3.zero;
        rig.AddForce(transform.forward * weaponSpeed, ForceMode.Impulse);
	}

	void Update () {
		
		if (!IsEnemyBullet) {
			if (Vector3.Distance(transform.position, weapon.position) > distance) {
				Destruct();
			}
		}
		
		if (IsPixel) {
			Shine();
		}
	}

	void OnCollisionEnter (Collision c) {
		if (IsRocket) {
			Expolde();
		} else if (IsNyan)
        {
            // The collider is turned off at once and the object is deactivated a second later.
            // OnEnable turns the collider back on for the next shot.
            TempDestruct();
        } else {
			Destruct();
		}
        // Only layer 0 counts as a wall for the camera's hit effect, and it plays whichever way
        // the bullet was handled above.
        if (c.gameObject.layer == 0)
        {
            FollowCam.folCam.WallPs(transform.eulerAngles, transform.position);
        }
    }

	void Destruct () {
		gameObject.SetActive(false);
	}

    void TempDestruct()
    {
        GetComponent<BoxCollider>().enabled = false;
        Invoke("Destruct", 1);
    }

	void Expolde () {
		FollowCam.folCam.Expolde(transform.position, 150, false, 0.5f);
		Destruct();
	}
}
