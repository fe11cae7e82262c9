using UnityEngine;

public class HeroShopId : MonoBehaviour {

	public string name;
	public bool bought;
	public bool selected;
	public int price;
	Animator anim;
	public GameObject Bag;

	// Use this for initialization
	void Start () {

		anim = GetComponent<Animator> ();

		// bought heroes have their back pack removed
		if (bought)
			Bag.SetActive (false);

	}


	public void VictoryAnim(){
		
		// Integer Random.Range excludes the upper bound, so num is 1, 2 or 3.
		int num = Random.Range(1,4);

		anim.SetInteger("VictoryNum",num);

		Invoke("Test",0.1f);
	}

	public void DizzyAnim(){
		
		anim.SetTrigger("Dizzy");

	}

	/// <summary>
	/// Called 0.1 seconds after VictoryAnim.
	/// </summary>
	void Test(){
		// resetting the victoryNum after transition

		anim.SetInteger("VictoryNum",100);
	} 

	public void RemoveBag(){
		
		Bag.SetActive (false);

	}
}
