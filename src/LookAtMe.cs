/*
 * Shows a speech bubble that turns toward the player and grows while the player is within 1.8
 * units, and hides and shows Me on timers. Start hides Me and calls TurnOn 10 to 19 seconds later;
 * each later enable picks a random sprite and sets another TurnOff 13 seconds ahead.
 */
using UnityEngine;

public class LookAtMe : MonoBehaviour {
private Transform target;
public Transform bubble;
public Transform Me;
private SpriteRenderer s;
public Sprite[] msgs;
	bool IsNear;
	/// <summary>
	/// On the first enable s is still null because Start has not run yet, so Start sets the first
	/// sprite instead.
	/// </summary>
	void OnEnable () {
		Invoke("TurnOff",13);
		if(s!=null) {
			s.sprite = msgs[Random.Range(0,msgs.Length)];
		}
	}
	
	void Start () {
		target = GameObject.FindGameObjectWithTag("Player").transform;
		s = bubble.GetComponent<SpriteRenderer>();
		s.sprite = msgs[Random.Range(0,msgs.Length)];
		// Drops the TurnOff that OnEnable scheduled, so one show and hide cycle runs.
		CancelInvoke("TurnOff");
		TurnOff();
	}

	void TurnOff() {
		Me.gameObject.SetActive(false);
		Invoke("TurnOn",Random.Range(10,20));
	}
	void TurnOn()
	{
		Me.gameObject.SetActive(true);
	}

	void Update () {

		if(IsNear) {

			// Aims 0.7 units above the player's position.
			Vector3 direction = (target.position - transform.position)+new Vector3(0,.7f,0);
			Quaternion rot = Quaternion.LookRotation(direction);
			transform.rotation = rot;
		}else{
			transform.localRotation = Quaternion.Lerp(transform.localRotation,Quaternion.Euler(Vector3.zero),Time.deltaTime*3);
		}
		// IsNear is updated after the rotation step, so the rotation uses the previous frame's
		// distance check.
		Speech();
		BubbleSize();
	}
	void Speech() {
		if(Vector3.Distance(transform.position,target.position)<1.8f) {
			IsNear=true;
		}else{
			IsNear=false;
		}
	}
	void BubbleSize(){
		if(IsNear)
			bubble.localScale = Vector3.Lerp(bubble.localScale,new Vector3(.6f,.6f,.6f),Time.deltaTime*8);
		else
			bubble.localScale = Vector3.Lerp(bubble.localScale,Vector3.zero,Time.deltaTime*8);
		bubble.rotation = Quaternion.Euler(67,0f,0f);

	}
}
