using UnityEngine;

public class IKHandler : MonoBehaviour {

	Animator anim;
	Transform leftHand;

	bool setIk;

	public float ikWeight = 1;

	// Use this for initialization
	void Start () {

		anim = GetComponent<Animator> ();

		// referencing left hand
		Transform[] hands = GetComponentsInChildren<Transform> ();
		foreach(Transform h in hands){
			// Without a child named exactly WPNLHandIk, leftHand stays null and OnAnimatorIK
			// throws.
			if(h.gameObject.name == "WPNLHandIk"){
				leftHand = h;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		// raising IK weight back towards 1
		if(setIk){
			ikWeight = Mathf.Lerp (ikWeight, 1, Time.deltaTime*1f);
		}
	}

	void OnAnimatorIK(){
		// applying IK to hand
		anim.SetIKPositionWeight (AvatarIKGoal.LeftHand, ikWeight);
		anim.SetIKPosition (AvatarIKGoal.LeftHand, leftHand.position);

		anim.SetIKRotationWeight (AvatarIKGoal.LeftHand, ikWeight);
		anim.SetIKRotation (AvatarIKGoal.LeftHand, leftHand.rotation);
	}

	void OnTriggerEnter(Collider c){
		if(c.tag == "Zombie")
			FreeIK (0.7f);

	}

	public void FreeIK(float delay){

		ikWeight = 0;
		setIk = false;
		// The hand is released at once; recovery towards 1 starts only after delay seconds, e.g.
		// 0.7 on zombie contact.
		Invoke ("IKWeightSet", delay);
	}

	void IKWeightSet(){
		
		setIk = true;
	}
}
