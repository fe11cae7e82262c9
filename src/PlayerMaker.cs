/*
 * Survives scene loads as the static maker, turns the chosen hero and weapon indices into a
 * spawned, armed character, and persists coins, the rating-prompt flag and the ad-free flag as
 * three binary files under persistentDataPath. SpawnHero picks prefabs with SelectPlayer and
 * SelectWeapon, parents the gun to the hero's hand, and chooses an animator from the gun's
 * weaponType. Each Save method overwrites its file, and each Load method restores its field only
 * when that file exists, reading it through SaveDataBinder.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

#region Coin Banker classes
[System.Serializable]
public class CoinBank
{
    public int totalCoins;
}

[System.Serializable]
public class ADFREECLASS
{
    public bool IsAdFreeSecure;
}

[System.Serializable]
public class SaveExtraClass
{
    public bool showReview = true;
} 

/// <summary>
/// Limits what BinaryFormatter may build while loading to the three save classes, matched by full
/// type name. Any other type named in a file raises SerializationException, so that load fails
/// instead of creating the object.
/// </summary>
sealed class SaveDataBinder : SerializationBinder
{
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(CoinBank).FullName) return typeof(CoinBank);
        if (typeName == typeof(ADFREECLASS).FullName) return typeof(ADFREECLASS);
        if (typeName == typeof(SaveExtraClass).FullName) return typeof(SaveExtraClass);
        throw new SerializationException("Unexpected type in save data: " + typeName);
    }
}
#endregion

public class PlayerMaker : MonoBehaviour {

	public static PlayerMaker maker;

	public int currentPlayer, currentWeapon;

	public GameObject emoBoy, PewMan, Terminator, Handsome, Gamer, Doctor, Slender, Soldier, SoldierWinter;
	public GameObject girl_1, girl_2, skully, basky, magic, Dude_pool, Woody, Ghost_Racer, jack, mark, pumpy, vampy, ppap;
	public GameObject santa, elf;

	public GameObject pixelGun, ak47, heavyPistol, ShotGun, MiniShotGun, BlackPistol, AssaultRifle, G3;
	public GameObject RifleMachine, UZI, MiniUZI, DoggyGun, GrenadeGun, LaserGun, Sniper, MachineGun, RocketLauncher;

	public RuntimeAnimatorController small, mid, big, heavy;

	private GameObject selectedPlayer;
	private GameObject selectedWeapon;

	public int MyMoney;
	public bool skipScene;
	public bool displayMenuAd;
    public bool IsAdFree;
    public bool showRateOption = true;

	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
		maker = this;
		if(skipScene)
		{
			Invoke("GoToMenu", 1);
		}
		// These loads run on every Awake, so MyMoney, showRateOption and IsAdFree already hold
		// their saved values before other scripts' Start runs.
		LoadCoins();
        LoadExtra();
        LoadAdFree();
	}

	/// <summary>
	/// Both prefabs are instantiated at pos. The gun is then reparented, so its spawn position is
	/// replaced by the weapon's defPos in the hero's hand.
	/// </summary>
	public void SpawnHero(Vector3 pos)
	{
		selectedPlayer = SelectPlayer();
		selectedWeapon = SelectWeapon();
		var hero = Instantiate(selectedPlayer, pos, Quaternion.identity) as GameObject;
		var gun = Instantiate(selectedWeapon, pos, Quaternion.identity) as GameObject;
		int type = SetGun(hero, gun);
		SetAnimator(hero, type);
	}

	int SetGun(GameObject player, GameObject gun)
	{
		// Requires a PlayerScript on the hero and a WeaponControl on the gun. After parenting,
		// defPos and defRot are applied relative to the hand.
		gun.transform.parent = player.GetComponent<PlayerScript>().hand;
		var wep = gun.GetComponent<WeaponControl>();
		gun.transform.localPosition = wep.defPos;
		gun.transform.localRotation = Quaternion.Euler(wep.defRot);
		return wep.weaponType;
	}

	/// <summary>
	/// weaponType values 0 to 3 map to the small, mid, big and heavy controllers; any other value
	/// leaves the prefab's own controller in place.
	/// </summary>
	void SetAnimator(GameObject player, int type)
	{
		if(type==0) player.GetComponent<Animator>().runtimeAnimatorController = small;
		else if(type==1) player.GetComponent<Animator>().runtimeAnimatorController = mid;
		else if(type==2) player.GetComponent<Animator>().runtimeAnimatorController = big;
		else if(type==3) player.GetComponent<Animator>().runtimeAnimatorController = heavy;
	}

	GameObject SelectPlayer()
	{
		switch(currentPlayer)
		{
		case 0 : return Handsome;
		case 1 : return Gamer;
		case 2 : return girl_1;
		case 3 : return girl_2;
		case 4 : return basky;
		case 5 : return magic;
		case 6 : return Doctor;
		case 7 : return Slender;
		case 8 : return Soldier;
		case 9 : return SoldierWinter;
		case 10 : return skully;
		case 11 : return PewMan;
		case 12 : return emoBoy;
		case 13 : return Terminator;
		case 14 : return Dude_pool;
		case 15 : return Woody;
		case 16 : return Ghost_Racer;
		case 17 : return vampy;
		case 18 : return pumpy;
		case 19 : return ppap;
		case 20 : return mark;
		case 21 : return jack;
		case 22 : return santa;
		case 23 : return elf;
		}
		// An index outside 0 to 23 falls back to Handsome, the same hero as index 0.
		return Handsome;

	}

    public GameObject SelectWeapon()
	{
		switch(currentWeapon)
		{
			case 0 : return BlackPistol;
			case 1 : return heavyPistol;
			case 2 : return pixelGun;
			case 3 : return MiniShotGun;
			case 4 : return ShotGun;
			case 5 : return ak47;
			case 6 : return AssaultRifle;
			case 7 : return G3;
			case 8 : return RifleMachine;
			case 9 : return UZI;
			case 10 : return MiniUZI;
			case 11 : return DoggyGun;
			case 12 : return LaserGun;
			case 13 : return MachineGun;
			case 14 : return GrenadeGun;
			case 15 : return Sniper;
			case 16 : return RocketLauncher;
		}
		// An index outside 0 to 16 falls back to pixelGun, which is index 2, not the BlackPistol
		// at index 0.
		return pixelGun;
		
	}

	void GoToMenu()
	{
		Application.LoadLevel(2);
	}

	public void SaveCoins()
	{
		BinaryFormatter bf = new BinaryFormatter();
		// File.Create truncates any existing Bank.panda, so each save replaces the previous
		// balance with the current MyMoney.
		FileStream stream = File.Create(Application.persistentDataPath + "/Bank.panda");
		var class_data = new CoinBank();
		class_data.totalCoins = MyMoney;
		bf.Serialize(stream, class_data);
		stream.Close();
	}
	
	public void LoadCoins()
	{
		// Without the file, MyMoney keeps whatever value it already had, such as the one set on
		// the component.
		if(File.Exists(Application.persistentDataPath + "/Bank.panda"))
		{
			var bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			using var file = File.Open(Application.persistentDataPath + "/Bank.panda", FileMode.Open);
			var savedData = (CoinBank)bf.Deserialize(file);
			MyMoney = savedData.totalCoins;
			file.Close();
		}
	}

    public void SaveExtra()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream stream = File.Create(Application.persistentDataPath + "/Extra.panda");
        var class_data = new SaveExtraClass();
        // This always stores false rather than the current showRateOption, so once SaveExtra has
        // run, every later LoadExtra sets showRateOption to false.
        class_data.showReview = false;
        bf.Serialize(stream, class_data);
        stream.Close();
    }

    public void LoadExtra()
    {
        if (File.Exists(Application.persistentDataPath + "/Extra.panda"))
        {
            var bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            using var file = File.Open(Application.persistentDataPath + "/Extra.panda", FileMode.Open);
            var savedData = (SaveExtraClass)bf.Deserialize(file);
            showRateOption = savedData.showReview;
            file.Close();
        }
    }

    public void SaveAdFree()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream stream = File.Create(Application.persistentDataPath + "/trash.dat");
        var class_data = new ADFREECLASS();
        // This always stores true, so after any SaveAdFree call, LoadAdFree sets IsAdFree to true
        // on every later start.
        class_data.IsAdFreeSecure = true;
        bf.Serialize(stream, class_data);
        stream.Close();
    }

    public void LoadAdFree()
    {
        if (File.Exists(Application.persistentDataPath + "/trash.dat"))
        {
            var bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            var file = File.Open(Application.persistentDataPath + "/trash.dat", FileMode.Open);
            var savedData = (ADFREECLASS)bf.Deserialize(file);
            IsAdFree = savedData.IsAdFreeSecure;
            file.Close();
        }
    }
}
