/*
 * Drives a pickup that bobs and spins, then grows and shrinks to nothing before deactivating. It
 * fades after 15 seconds, or 25 with coinPow.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour {
	public int MoneyValue = 1;
	public bool picked, rotate;
	public bool startFading;
	public bool slowPow, coinPow, fastPow, healthPow, shieldPow, blastPow, specialGun;
	public int spGunID, increseValue;
	[SerializeField] float rotSpeed = 10;
	public Vector3 iniPos, targetFadeSize = new Vector3(2,2,2);
    public Transform chest;
	public float value, scalar, inc;

	/// <summary>
	/// State is reset on every enable. The collider only comes back after one second.
	/// </summary>
	void OnEnable() {
        transform.localScale = Vector3.one;
		picked = false;        
		startFading = false;
		Invoke("EnableCollider", 1);
		iniPos = transform.position;
		if (coinPow) {
			Invoke("Fade", 25);
		} else {
			Invoke("Fade", 15);
		}
	}

	void EnableCollider () {
		GetComponent<CapsuleCollider>().enabled = true;
	}

	void Update () {
		// Only pickups worth less than 5 bob. value advances by inc once per frame, so the bob
		// speed depends on frame rate.
		if (MoneyValue < 5) {
			transform.position = iniPos + new Vector3 (0, Mathf.Sin (value) * scalar, 0);
		}
		value += inc;
		
		if (rotate) {
			transform.Rotate(Vector3.up * rotSpeed * Time.deltaTime);
		}
		
		if (startFading) {
			transform.localScale = Vector3.MoveTowards(transform.localScale, targetFadeSize, Time.deltaTime * 18);
		}
	}

	public void SlowPow (FollowCam f, float dur) {
		f.SlowMO(dur);
	}

	public void Blast () {
		FollowCam.folCam.Expolde(transform.position, 200, false, 2f);
	}

	public void Fade () {
		startFading = true;
		// A picked pickup keeps growing toward 2,2,2 for 0.15 s before it shrinks toward zero.
		if (picked) {
			Invoke("TargetZero", 0.15f);
		} else {
			TargetZero();
		}
		GetComponent<CapsuleCollider>().enabled = false;
		Invoke("Destruct", 1.5f);
	}

	void TargetZero () {
		targetFadeSize = Vector3.zero;
	}
	void Destruct () {
		gameObject.SetActive(false);
		// The target size is restored so the next enable starts with the grow-then-shrink target.
		targetFadeSize = new Vector3(2,2,2);
	}

	void OnDisable () {
		// Clears pending EnableCollider, Fade, TargetZero and Destruct calls so they cannot fire
		// after a later enable.
		CancelInvoke();
	}
}
