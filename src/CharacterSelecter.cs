/*
 * Runs the hero and map shop menu and its saved ownership data. Awake restores the saved state
 * through a chain: LoadHeroes, then LoadCurWPN, then LoadMaps. This sets currentId,
 * selectedWeaponId and the bought flags before Start shows that hero and weapon and reports them
 * to PlayerMaker. ChangeHero browses heroes, ActionButton buys or selects the browsed hero, and
 * MapActionButton buys or starts a map. Each purchase spends PlayerMaker coins and rewrites the
 * matching file in persistentDataPath with BinaryFormatter. Reads go through ShopDataBinder.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class CharacterSelecter : MonoBehaviour {
	/// <summary>
	/// The index in this array is the hero id, and it lines up with the heroBuy and heroSelected
	/// slots in the save file.
	/// </summary>
	public GameObject[] herores;
	public GameObject[] Weapons;
    public MapId[] maps;
	/// <summary>
	/// currentId is the hero on display and selectedHeroId is the one chosen for play. They differ
	/// only while the player is browsing.
	/// </summary>
	public int currentId, selectedHeroId, selectedWeaponId;
	private HeroShopId heroId;
	public UnityEngine.UI.Text actionText, moneyText, nameText;
	public GameObject buyCanvas;
	[SerializeField] private AudioClip cheer, selectSound;
	private AudioSource aud;
	public ParticleSystem bagPs;
	public UIControl uiMan;
	public MenuManager menuMan;

	void Awake () {
		// Loading happens in Awake so that the restored currentId and selectedWeaponId are ready
		// before Start reads them.
		LoadHeroes();
	}

	void Start () {
		aud = GetComponent<AudioSource>();
		// heroId caches the HeroShopId of the browsed hero, and all button and text logic reads
		// from it. It must be refreshed whenever currentId changes.
		heroId = herores[currentId].GetComponent<HeroShopId>();
		SetWeaponAndPlayer();
		UpdateActionText(heroId.bought, heroId.selected, heroId.price, heroId.name);
		moneyText.text = PlayerMaker.maker.MyMoney.ToString();
	}

	void SetWeaponAndPlayer () {
		PlayerMaker.maker.currentPlayer = currentId;
		PlayerMaker.maker.currentWeapon = selectedWeaponId;
		
		selectedHeroId = currentId;
		Weapons[selectedWeaponId].SetActive(true);
		herores[currentId].SetActive(true);
	}

	void Update () {
		Rotate();
	}

	/// <summary>
	/// At either end of the list the index stays put, and only the text is refreshed.
	/// </summary>
	public void ChangeHero (bool next_) {
		if (next_) {
			if (currentId < herores.Length - 1) {
				herores[currentId].SetActive(false);
				currentId += 1;
				herores[currentId].SetActive(true);
			}
		} else {
			if (currentId > 0) {
				herores[currentId].SetActive(false);
				currentId -= 1;
				herores[currentId].SetActive(true);
			}
		}

		heroId = herores[currentId].GetComponent<HeroShopId>();
		UpdateActionText(heroId.bought, heroId.selected, heroId.price, heroId.name);
	}

	void UpdateActionText (bool bought_, bool selected_, int price_, string name_) {
		if (!bought_) {
			actionText.text = "Buy " + price_ + " Coins";
		} else {
			if (!selected_) {
				actionText.text = "Select";
			} else {
				actionText.text = "Selected";
			}
		}
		nameText.text = name_;
	}

    void BagFx(Vector3 t)
    {
        bagPs.transform.position = t;
        bagPs.Play();
    }

	public void ActionButton () {
		// One press does one of three things: buy when coins are enough, open buyCanvas when they
		// are not, or select an owned hero. For example, a price of 100 with 250 coins leaves 150.
		if (!heroId.bought) {
			if (PlayerMaker.maker.MyMoney >= heroId.price) {
				PlayerMaker.maker.MyMoney -= heroId.price;
				PlayerMaker.maker.SaveCoins();
				moneyText.text = PlayerMaker.maker.MyMoney.ToString();
				heroId.bought = true;

				heroId.VictoryAnim();
                heroId.RemoveBag();
                BagFx(heroId.Bag.transform.position);
                aud.PlayOneShot(cheer);
			} else {
				buyCanvas.SetActive(true);
			}
		} else {
			if (!heroId.selected) {
				heroId.selected = true;
				// Clearing the other flags keeps exactly one hero selected, both in memory and in
				// the saved file.
				for (int i = 0; i < herores.Length; i++) {
					if (i != currentId) {
						herores[i].GetComponent<HeroShopId>().selected = false;
					}
				}
				selectedHeroId = currentId;
				PlayerMaker.maker.currentPlayer = selectedHeroId;
				aud.PlayOneShot(selectSound);
			}
		}

		UpdateActionText(heroId.bought, heroId.selected, heroId.price, heroId.name);
		// Heroes are saved after every press, even when nothing changed.
		SaveHeroes();
	}

	public void MapActionButton (int id_) {
        if (!maps[id_].bought)
        {
            if (PlayerMaker.maker.MyMoney >= maps[id_].price)
            {
                PlayerMaker.maker.MyMoney -= maps[id_].price;
                PlayerMaker.maker.SaveCoins();
                moneyText.text = PlayerMaker.maker.MyMoney.ToString();
                maps[id_].bought = true;
                maps[id_].RemoveLock();
                SaveMaps();
                aud.PlayOneShot(cheer);
            }
            else
            {
                buyCanvas.SetActive(true);
            }
        } else
        {
            // An owned map's button starts play instead of buying: it switches to the map's scene
            // through uiMan.
            uiMan.SwitchScene(maps[id_].sceneToLoad);
            uiMan.SetDelay(1);
            menuMan.LetsPlay();
        }
	}
		
	public void BackButton () {
		// Leaving the shop while browsing puts the selected hero back on display.
		if (currentId != selectedHeroId) {
			herores[currentId].SetActive(false);
			herores[selectedHeroId].SetActive(true);
			currentId = selectedHeroId;
			heroId = herores[currentId].GetComponent<HeroShopId>();
			UpdateActionText(heroId.bought, heroId.selected, heroId.price, heroId.name);
		}
	}

	float h;

	void Rotate () {
		if (Input.touchCount == 1) {
			Touch temp = Input.GetTouch(0);

			if (temp.phase == TouchPhase.Moved) {
				// Only a single-finger drag rotates the view. The angle for each frame is the
				// horizontal finger movement times deltaTime times 50.
				h = Time.deltaTime * 50 * temp.deltaPosition.x;
				transform.Rotate(0, -h, 0);
			}
		}
	}
    
    public void SaveMaps()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = null;
        //If there is a file open it else create new File
        if (File.Exists(Application.persistentDataPath + "/MapData.sam"))
        {
            file = File.Open(Application.persistentDataPath + "/MapData.sam", FileMode.Open);
        }
        else
        {
            file = File.Create(Application.persistentDataPath + "/MapData.sam");
        }
        MapData data = new MapData();

        // A fresh MapData has 3 slots. The array is widened to maps.Length when there are more
        // maps, and it stays at 3 when there are fewer.
        if (data.mapBuy.Length < maps.Length)
        {
            data.mapBuy = new bool[maps.Length];
        }

        for (int i = 0; i < maps.Length; i++)
        {
            data.mapBuy[i] = maps[i].bought;
        }

        bf.Serialize(file, data);
        file.Close();
    }

    public void LoadMaps()
    {
        if (File.Exists(Application.persistentDataPath + "/MapData.sam"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new ShopDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/MapData.sam", FileMode.Open);
            MapData data = (MapData)bf.Deserialize(file);
            int stop = 0;

            // Only the first min(saved length, maps.Length) entries are copied. For example, a
            // file with 3 entries and 5 maps restores maps 0–2, and maps 3–4 keep their current
            // flags.
            if (data.mapBuy.Length < maps.Length)
            {
                stop = data.mapBuy.Length;
            } else
            {
                stop = maps.Length;
            }

            for (int i = 0; i < stop; i++)
            {
                maps[i].bought = data.mapBuy[i];
            }

            file.Close();
        }
    }

    public void SaveHeroes()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = null;
        //If there is a file open it else create new File
        if (File.Exists(Application.persistentDataPath + "/HeroData.sam"))
        {
            file = File.Open(Application.persistentDataPath + "/HeroData.sam", FileMode.Open);
        }
        else
        {
            file = File.Create(Application.persistentDataPath + "/HeroData.sam");
        }
        HeroData data = new HeroData();
        // Both arrays are resized together because the loop below writes the same index into each.
        // The default size is 30.
        if (data.heroBuy.Length < herores.Length)
        {
            data.heroBuy = new bool[herores.Length];
            data.heroSelected = new bool[herores.Length];
        }
        for (int i = 0; i < herores.Length; i++)
        {
            data.heroBuy[i] = herores[i].GetComponent<HeroShopId>().bought;
            data.heroSelected[i] = herores[i].GetComponent<HeroShopId>().selected;
        }
        bf.Serialize(file, data);
        file.Close();
    }

    public void LoadHeroes()
    {
        if (File.Exists(Application.persistentDataPath + "/HeroData.sam"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new ShopDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/HeroData.sam", FileMode.Open);
            HeroData data = (HeroData)bf.Deserialize(file);
            int stop = 0;
            if (data.heroBuy.Length < herores.Length)
            {
                stop = data.heroBuy.Length;
            }
            else
            {
                stop = herores.Length;
            }
            for (int i = 0; i < stop; i++)
            {
                herores[i].GetComponent<HeroShopId>().bought = data.heroBuy[i];
                herores[i].GetComponent<HeroShopId>().selected = data.heroSelected[i];
                // If more than one saved flag is true, the last one wins as currentId.
                if (data.heroSelected[i])
                {
                    currentId = i;
                }
            }
            file.Close();
        }
        // The load chain goes on even when no hero file exists, so the weapon and maps still load.
        LoadCurWPN();
    }

    void LoadCurWPN()
    {
        if (File.Exists(Application.persistentDataPath + "/CurWPNData.sam"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new ShopDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/CurWPNData.sam", FileMode.Open);
            CurWeapon data = (CurWeapon)bf.Deserialize(file);
            // This class only reads the weapon choice from CurWPNData.sam and never writes it.
            selectedWeaponId = data.selectedWeapon;
            file.Close();
        }

        LoadMaps();
    }
}

/// <summary>
/// Lets deserialization create only HeroData, MapData or CurWeapon. Any other type name in a save
/// file throws SerializationException, which none of the Load methods catch.
/// </summary>
sealed class ShopDataBinder : SerializationBinder
{
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(HeroData).FullName) return typeof(HeroData);
        if (typeName == typeof(MapData).FullName) return typeof(MapData);
        if (typeName == typeof(CurWeapon).FullName) return typeof(CurWeapon);
        throw new SerializationException("Unexpected type in save data: " + typeName);
    }
}

[System.Serializable]
public class HeroData
{
    /// <summary>
    /// 30 slots by default. Heroes beyond the array length are handled by the resize in SaveHeroes
    /// and the min bound in LoadHeroes.
    /// </summary>
    public bool[] heroBuy = new bool[30];
    public bool[] heroSelected = new bool[30];
}

[System.Serializable]
public class MapData
{
    public bool[] mapBuy = new bool[3];
}
