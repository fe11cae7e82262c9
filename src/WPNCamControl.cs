/*
 * Runs the weapon shop scene: the camera glides to a weapon and zooms in on it, the player buys or
 * selects it, and the result is saved to disk. Clicks, the Next and Prev buttons and BackButton
 * all move the shared target, currentId and focus state; Update then eases the camera position and
 * field of view toward them. Buying draws on PlayerMaker.maker's coins. Bought and selected flags
 * on each WeaponShopId are saved with BinaryFormatter and read back in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class WPNCamControl : MonoBehaviour {
	/// <summary>
	/// Position the camera eases toward each frame; far keeps the starting position that BackButton
	/// returns to.
	/// </summary>
	Vector3 target;
	Vector3 far;

	[SerializeField]
	float camSpeed = 4f;
	public Transform[] gun;

	/// <summary>
	/// Index into gun for the weapon in focus; it is -1 after BackButton, so NextGun moves to 0 and
	/// PrevGun wraps to the last weapon.
	/// </summary>
	int currentId;
	int selectedWeaponId;

	public Text ActionText;
	WeaponShopId weaponInFocus;

	bool focus;
	bool shopOpened = false;

	public Animator canvasAnim;

	public Text moneyText;
	public Text weaponName;
	public Text weaponDesc;

	public GameObject buyCanvas;

	public ParticleSystem LockPS;
	[SerializeField]
	private AudioClip selectSound, cheer;
	private AudioSource aud;

	public Canvas menuCanvas;
	public Canvas shopCanvas;

	public Light bulb;

	void Awake()
	{
		// Awake runs before any Start, so the loaded bought and selected flags are already set
		// when each WeaponShopId.Start reads them.
		LoadWeapons();
	}

	// Use this for initialization
	void Start () {
		aud = GetComponent<AudioSource>();
		target = transform.position;
		far = transform.position;
		moneyText.text = PlayerMaker.maker.MyMoney.ToString();
		if(!GameObject.FindGameObjectWithTag("Progress").GetComponent<InGameProgress>().IsShadowOn)
		{
			bulb.shadows = LightShadows.None;
		}
	}

	public void ShopToggle(bool On)
	{
		if(On)
		{
			shopCanvas.gameObject.SetActive(true);
			shopOpened = true;
		}
		else
		{
			shopCanvas.gameObject.SetActive(false);
			shopOpened = false;
		}
	}

	// Update is called once per frame
	void Update () {
		Zooming();

		// Clicks only pick a weapon while nothing is in focus and the shop panel is closed.
		if(!focus && !shopOpened)
			GetTouchedGun();

		transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * camSpeed);
	}

	public Transform selectedSprite;
	public void SetSelected(Vector3 pos, Vector3 diff)
	{
		pos+=diff;
		selectedSprite.position = pos;
	}

	void GetTouchedGun()
	{
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;

			if(Physics.Raycast(ray, out hit, 100.0f))
			{
				if(hit.collider.tag == "WPN")
				{
					target = hit.collider.transform.position;
					// direct is true so currentId follows the clicked weapon; NextGun and PrevGun
					// set currentId themselves and pass false.
					GetInfo(hit.collider.transform, true);
					aud.PlayOneShot(selectSound);
				}
			}
		}
	}

	void GetInfo(Transform t, bool direct)
	{
		weaponInFocus = t.GetComponent<WeaponShopId>();
		if(direct)
			currentId = weaponInFocus.id;
		// The weapon's camZoom replaces the target depth, so each weapon sets its own viewing
		// distance.
		target.z =  weaponInFocus.camZoom;
			
		UpdateText(weaponInFocus.bought, weaponInFocus.selected, weaponInFocus.price, weaponInFocus.name, weaponInFocus.description);
		focus = true;
		canvasAnim.SetBool("Zoom", true);
	}

	void Zooming()
	{
		if(focus)
			Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 50, Time.deltaTime * camSpeed);
		else
			Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 70, Time.deltaTime * camSpeed);
	}

	void UpdateText(bool bought_, bool selected_, int price_, string name_, string desc_)
	{
		// Unbought weapons show their price, bought ones show Select, and the selected one shows
		// Selected.
		if(!bought_)
			ActionText.text = "Buy " + price_.ToString() + " Coins";
		else if (!selected_)
			ActionText.text = "Select";
		else if(selected_)
			ActionText.text = "Selected";

		weaponName.text = name_;
		weaponDesc.text = desc_;
	}

	public void BuyItem()
	{	
		if(focus)
		{
			if(!weaponInFocus.bought)
			{
				// If coins fall short, buyCanvas opens and nothing changes, but the flags are
				// still saved below.
				if(PlayerMaker.maker.MyMoney >= weaponInFocus.price)
				{
					PlayerMaker.maker.MyMoney -= weaponInFocus.price;
					PlayerMaker.maker.SaveCoins();
					moneyText.text = PlayerMaker.maker.MyMoney.ToString();
					weaponInFocus.bought = true;
					weaponInFocus.DisableLock();
					// Moves the particle effect's parent to the lock sprite, one unit toward
					// negative z.
					LockPS.transform.parent.transform.position = weaponInFocus.locker.transform.position + new Vector3(0, 0, -1);
					LockPS.Play();
					aud.PlayOneShot(cheer);
				}
				else
					buyCanvas.SetActive(true);

				SaveWeapons(false);
			}
			else
			{
				weaponInFocus.selected = true;
				SetSelected(weaponInFocus.transform.position, weaponInFocus.selcetedPos);

				// Clears selected on every other weapon, so that only one stays selected. This
				// expects each weapon's id to match its index in gun.
				for(int i = 0; i < gun.Length; i++)
				{
					if(i != currentId)
						gun[i].GetComponent<WeaponShopId>().selected = false;
				}

				selectedWeaponId = currentId;
				aud.PlayOneShot(selectSound);
				SaveWeapons(true);
			}

			UpdateText(weaponInFocus.bought, weaponInFocus.selected, weaponInFocus.price, weaponInFocus.name, weaponInFocus.description);
		}
	}

	public void NextGun()
	{	
		currentId++;
		// Wraps past the end. With 5 guns, currentId 4 becomes 5, then 0.
		if(currentId == gun.Length)
			currentId = 0;

		target = gun[currentId].position;
		target.y+=0.5f;
		GetInfo(gun[currentId], false);
	}

	public void PrevGun()
	{
		currentId--;
		if(currentId < 0)
			currentId = gun.Length-1;
		
		target = gun[currentId].position;
		target.y+=0.5f;
		GetInfo(gun[currentId], false);
	}

	public UIControl sceneMan;
	public void BackButton()
	{
		if(focus)
		{
			focus = false;	
			canvasAnim.SetBool("Zoom", false);
			target = far;
			// The choice is handed to PlayerMaker only when the player leaves focus.
			PlayerMaker.maker.currentWeapon = selectedWeaponId;
			currentId = -1;
		}
		else
			sceneMan.SwitchScene(2);
	}


	/// <summary>
	/// Overwrites WeaponData.sam in persistentDataPath with each gun's bought and selected flags.
	/// When full is true, it also writes currentId to CurWPNData.sam.
	/// </summary>
	public void SaveWeapons(bool full)
	{
		BinaryFormatter bF = new BinaryFormatter();
		FileStream f = File.Create(Application.persistentDataPath + "/WeaponData.sam");

		WeaponData data = new WeaponData ();
		for(int i = 0; i < gun.Length; i++)
		{
			data.weaponBuy[i] = gun[i].GetComponent<WeaponShopId>().bought;
			data.weaponSelected[i] = gun[i].GetComponent<WeaponShopId>().selected;
		}

		bF.Serialize (f, data);
		f.Close ();

		if(full)
			SaveWeaponToCur();
	}

	void SaveWeaponToCur()
	{
		BinaryFormatter bF = new BinaryFormatter();
		FileStream f = File.Create(Application.persistentDataPath + "/CurWPNData.sam");

		CurWeapon data = new CurWeapon ();
		data.selectedWeapon = currentId;

		bF.Serialize (f, data);
		f.Close ();		
	}

	public void LoadWeapons()
	{
		if (File.Exists(Application.persistentDataPath + "/WeaponData.sam")) 
		{
			BinaryFormatter bf=new BinaryFormatter ();
			bf.Binder = new WeaponDataBinder();
			using FileStream fs=File.Open (Application.persistentDataPath + "/WeaponData.sam", FileMode.Open);
			WeaponData saveData = (WeaponData)bf.Deserialize (fs);

			// If more than one weapon is saved as selected, the highest index wins.
			for(int i = 0; i < gun.Length; i++)
			{
				gun[i].GetComponent<WeaponShopId>().bought = saveData.weaponBuy[i];
				gun[i].GetComponent<WeaponShopId>().selected = saveData.weaponSelected[i];
				if(saveData.weaponSelected[i])
				{
					PlayerMaker.maker.currentWeapon = i;
					selectedWeaponId = i;
				}
			}
			fs.Close ();
		}
	}
}

/// <summary>
/// Resolves only WeaponData's full type name; any other type name in the stream throws
/// SerializationException.
/// </summary>
class WeaponDataBinder : SerializationBinder
{
	public override System.Type BindToType(string assemblyName, string typeName)
	{
		if(typeName == typeof(WeaponData).FullName)
			return typeof(WeaponData);
		throw new SerializationException("Unexpected type in weapon data: " + typeName);
	}
}

[System.Serializable]
public class WeaponData
{
	/// <summary>
	/// Arrays hold 17 entries and are indexed up to gun.Length, so gun can have at most 17 weapons.
	/// </summary>
	public bool[] weaponBuy = new bool[17];
	public bool[] weaponSelected = new bool[17];
}
