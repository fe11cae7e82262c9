/*
 * Holds one shop weapon's price, texts and zoom. Its Start hides the lock sprite when bought, and
 * when selected it asks the main camera's WPNCamControl to place the selection marker.
 */
using UnityEngine;

public class WeaponShopId : MonoBehaviour {
	public float camZoom;
	public Vector3 selcetedPos;
	public int id;
	public int price;
	public string name;
	public string description;

	public bool bought;
	public bool selected;

	public SpriteRenderer locker;

	// Use this for initialization
	void Start () {
		locker = GetComponentInChildren<SpriteRenderer>();
		if(bought)
			DisableLock();
		
		if(selected)
		{
			Camera.main.GetComponent<WPNCamControl>().SetSelected(transform.position, selcetedPos);
		}
	}

	public void DisableLock()
	{
		locker.enabled = false;
	}

	public void SetSelected()
	{
		locker.enabled = false;
	}
}
