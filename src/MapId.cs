/*
 * Hides tala once this map counts as bought, and counts map id 2 as bought when the saved
 * "maxTime" is above zero.
 */
using UnityEngine;


public class MapId : MonoBehaviour {
    public int id;
	public int price;
	public int sceneToLoad;
	public bool bought;
	public GameObject tala;

	void Start() {
		if(bought) {
			RemoveLock();
		}
		else{
			if(id==2 && PlayerPrefs.GetInt("maxTime")>0)
			{
				bought=true;
				RemoveLock();
			}

		}
	}

	public void RemoveLock() {
		tala.SetActive(false);
	}
}
