using UnityEngine;

/// <summary>
/// Sits on the main camera. For the given seconds of game time the camera's local position jitters
/// around its rest position within amount; then it is back at rest.
/// </summary>
public class CamShake : MonoBehaviour {

	Vector3 restPos;
	float shakeAmount;
	float shakeTimer;

	void Awake () {
		restPos = transform.localPosition;
	}

	public void ShakeCamera (float amount, float duration) {
		shakeAmount = amount;
		shakeTimer = duration;
	}

	void Update () {
		// Game time only: while paused the camera holds still.
		if (shakeTimer > 0 && Time.deltaTime > 0) {
			shakeTimer -= Time.deltaTime;
			if (shakeTimer > 0)
				transform.localPosition = restPos + Random.insideUnitSphere * shakeAmount;
			else
				transform.localPosition = restPos;
		}
	}
}
