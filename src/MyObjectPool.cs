/*
 * Keeps ready-made, deactivated copies of enemy bullets, several enemy kinds and two coin kinds so
 * they can be reused instead of instantiated during play. Awake publishes the component through
 * the static myPool. Start fills one list per prefab with its configured amount of inactive
 * instances. Each Get method hands back the first instance whose activeInHierarchy is false. An
 * instance counts as free again only once something deactivates it, so callers activate what they
 * get and deactivate it to return it. The five power-up lists are never filled here and never
 * grow.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyObjectPool : MonoBehaviour
{
	/// <summary>
	/// Start-up size of each pool: each count is the number of inactive instances Start creates for
	/// the matching prefab. A count of zero or less leaves that list empty, so its Get method then
	/// depends entirely on canGrow.
	/// </summary>
	public int pooledEnemyBulletAmount = 10;
	public int pooledRunnerAmount = 5;
	public int pooledPopoAmount = 5;
	public int pooledBuilderAmount = 5;
    public int pooledSimpleAmount = 5;
	public int pooledPunkAmount = 5;
	public int pooledGiantAmount = 5;
	public int pooledCitizenAmount = 5;
	public int pooledEmoAmount = 5;
	public int pooledBeardAmount = 5;
	public int pooledNerdAmount = 5;
	public int pooledCoolAmount = 5;
	public int pooledSheriffAmount = 5;
	public int pooledCoinAmount = 5;
	public int pooledCoinRedAmount = 5;

	/// <summary>
	/// Set in Awake, so other scripts can reach the pool from their own Start. The lists themselves
	/// are only built in this component's Start, and a Get call that runs before it finds them
	/// unassigned.
	/// </summary>
	public static MyObjectPool myPool;
	/// <summary>
	/// Shared by every enemy, bullet and coin pool. When true, a pool with no free instance
	/// instantiates one more and keeps it; when false, the Get call returns null. The power-up Get
	/// methods ignore it.
	/// </summary>
	public bool canGrow;
	
	public GameObject enemyBullet;
	/// <summary>
	/// Each prefab field pairs with a private list built in Start, and that list holds every
	/// instance ever made from the prefab, active or not.
	/// </summary>
	private List<GameObject> pooledEnemyBullets;

	public GameObject runner;
	private List<GameObject>pooledRunner;

	public GameObject popo;
	private List<GameObject>pooledPopo;

	public GameObject builder;
	private List<GameObject>pooledBuilder;

	public GameObject simple;
	private List<GameObject>pooledSimple;

	public GameObject punk;
	private List<GameObject>pooledPunk;

	public GameObject giant;
	private List<GameObject>pooledGiant;

	public GameObject citizen;
	private List<GameObject>pooledCitizen;

	public GameObject emo;
	private List<GameObject>pooledEmo;

	public GameObject beard;
	private List<GameObject>pooledBeard;

	public GameObject nerd;
	private List<GameObject>pooledNerd;

	public GameObject cool;
	private List<GameObject>pooledCool;

	public GameObject sheriff;
	private List<GameObject>pooledSheriff;

	public GameObject coin;
	private List<GameObject>pooledCoin;

	public GameObject coinRed;
    private List<GameObject> pooledCoinRed;

	/// <summary>
	/// Start does not fill these public power-up lists; they hold only what is assigned to them
	/// from outside, and their Get methods search them without growing.
	/// </summary>
	public List<GameObject> pooledXlr8;
	public List<GameObject> pooledBomb;
	public List<GameObject> pooledHealth;
	public List<GameObject> pooledSloMo;
	public List<GameObject> pooledShield;

	void Awake()
	{
		myPool = this;
	}

	// Use this for initialization
	void Start ()
	{
		//Pooled Enemy Bullets
		pooledEnemyBullets = new List<GameObject>();
		// Each block follows the same pattern: instantiate, deactivate at once so the instance
		// counts as free, then add it to the list. With pooledEnemyBulletAmount at 10, the list
		// starts with 10 inactive bullets.
		for (int i = 0; i < pooledEnemyBulletAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(enemyBullet);
			obj.SetActive(false);
			pooledEnemyBullets.Add(obj);
		}

		//Pooled Runner 
		pooledRunner = new List<GameObject>();
		for (int i = 0; i < pooledRunnerAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(runner);
			obj.SetActive(false);
			pooledRunner.Add(obj);
		}


		//Pooled Popo 
		pooledPopo = new List<GameObject>();
		for (int i = 0; i < pooledPopoAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(popo);
			obj.SetActive(false);
			pooledPopo.Add(obj);
		}

		//Pooled Builder 
		pooledBuilder = new List<GameObject>();
		for (int i = 0; i < pooledBuilderAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(builder);
			obj.SetActive(false);
			pooledBuilder.Add(obj);
		}

		//Pooled Simple 
		pooledSimple = new List<GameObject>();
		for (int i = 0; i < pooledSimpleAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(simple);
			obj.SetActive(false);
			pooledSimple.Add(obj);
		}

		//Pooled Punk 
		pooledPunk = new List<GameObject>();
		for (int i = 0; i < pooledPunkAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(punk);
			obj.SetActive(false);
			pooledPunk.Add(obj);
		}

		//Pooled Citizen 
		pooledCitizen = new List<GameObject>();
		for (int i = 0; i < pooledCitizenAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(citizen);
			obj.SetActive(false);
			pooledCitizen.Add(obj);
		}

		//Pooled Giant 
		pooledGiant = new List<GameObject>();
		for (int i = 0; i < pooledGiantAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(giant);
			obj.SetActive(false);
			pooledGiant.Add(obj);
		}

		//Pooled Emo 
		pooledEmo = new List<GameObject>();
		for (int i = 0; i < pooledEmoAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(emo);
			obj.SetActive(false);
			pooledEmo.Add(obj);
		}

		//Pooled Beard 
		pooledBeard = new List<GameObject>();
		for (int i = 0; i < pooledBeardAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(beard);
			obj.SetActive(false);
			pooledBeard.Add(obj);
		}

		//Pooled Nerd 
		pooledNerd = new List<GameObject>();
		for (int i = 0; i < pooledNerdAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(nerd);
			obj.SetActive(false);
			pooledNerd.Add(obj);
		}

		//Pooled Cool 
		pooledCool = new List<GameObject>();
		for (int i = 0; i < pooledCoolAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(cool);
			obj.SetActive(false);
			pooledCool.Add(obj);
		}

		// Sheriffs are pre-built only when the loaded scene index is 6 or 8. In any other scene
		// pooledSheriff stays unassigned, since nothing else in this class creates it.
		if(Application.loadedLevel == 6 || Application.loadedLevel == 8)
		{
			//Pooled Sheriff 
			pooledSheriff = new List<GameObject>();
			for (int i = 0; i < pooledSheriffAmount; i++)
			{
				GameObject obj = (GameObject)Instantiate(sheriff);
				obj.SetActive(false);
				pooledSheriff.Add(obj);
			}
		}

		//Pooled Coin 
		pooledCoin = new List<GameObject>();
		for (int i = 0; i < pooledCoinAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(coin);
			obj.SetActive(false);
			pooledCoin.Add(obj);
		}

		//Pooled Red Coin 
		pooledCoinRed = new List<GameObject>();
		for (int i = 0; i < pooledCoinRedAmount; i++)
		{
			GameObject obj = (GameObject)Instantiate(coinRed);
			obj.SetActive(false);
			pooledCoinRed.Add(obj);
		}
	}
	
	/// <summary>
	/// A linear scan from index 0 returns the first bullet that is inactive in the hierarchy. The
	/// bullet is neither removed nor activated here, so two calls made before the caller activates
	/// it return the same object.
	/// </summary>
	public GameObject GetEnemyBullet()
	{
		for(int i=0; i < pooledEnemyBullets.Count; i++)
		{
			if(!pooledEnemyBullets[i].activeInHierarchy)
			{
				return pooledEnemyBullets[i];
			}
		}
		
		// This point is reached only when every slot is in use. With 10 bullets all active and
		// canGrow true, an 11th is instantiated, appended and returned, and the pool stays at 11
		// for the rest of the scene. Unlike the instances made in Start, it is not deactivated
		// here.
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(enemyBullet);
			pooledEnemyBullets.Add(newObj);
			return newObj;
		}
		
		// The caller must handle null, which means the pool is exhausted and not allowed to grow.
		return null;
	}

	/// <summary>
	/// The same scan-then-grow pattern repeats for every enemy and coin kind below, each against
	/// its own list and prefab.
	/// </summary>
	public GameObject GetRunner()
	{
		for(int i=0; i < pooledRunner.Count; i++)
		{
			if(!pooledRunner[i].activeInHierarchy)
			{
				return pooledRunner[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(runner);
			pooledRunner.Add(newObj);
			return newObj;
		}
		
		return null;
	}
	public GameObject GetPopo()
	{
		for(int i=0; i < pooledPopo.Count; i++)
		{
			if(!pooledPopo[i].activeInHierarchy)
			{
				return pooledPopo[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(popo);
			pooledPopo.Add(newObj);
			return newObj;
		}
		
		return null;
	}
	public GameObject GetBuilder()
	{
		for(int i=0; i < pooledBuilder.Count; i++)
		{
			if(!pooledBuilder[i].activeInHierarchy)
			{
				return pooledBuilder[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(builder);
			pooledBuilder.Add(newObj);
			return newObj;
		}
		
		return null;
	}

	public GameObject GetSimple()
	{
		for(int i=0; i < pooledSimple.Count; i++)
		{
			if(!pooledSimple[i].activeInHierarchy)
			{
				return pooledSimple[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(simple);
			pooledSimple.Add(newObj);
			return newObj;
		}
		
		return null;
	}

	public GameObject GetPunk()
	{
		for(int i=0; i < pooledPunk.Count; i++)
		{
			if(!pooledPunk[i].activeInHierarchy)
			{
				return pooledPunk[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(punk);
			pooledPunk.Add(newObj);
			return newObj;
		}
		
		return null;
	}

	public GameObject GetGiant()
	{
		for(int i=0; i < pooledGiant.Count; i++)
		{
			if(!pooledGiant[i].activeInHierarchy)
			{
				return pooledGiant[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(giant);
			pooledGiant.Add(newObj);
			return newObj;
		}
		
		return null;
	}

	public GameObject GetCitizen()
	{
		for(int i=0; i < pooledCitizen.Count; i++)
		{
			if(!pooledCitizen[i].activeInHierarchy)
			{
				return pooledCitizen[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(citizen);
			pooledCitizen.Add(newObj);
			return newObj;
		}
		
		return null;
	}

	public GameObject GetNerd()
	{
		for(int i=0; i < pooledNerd.Count; i++)
		{
			if(!pooledNerd[i].activeInHierarchy)
			{
				return pooledNerd[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(nerd);
			pooledNerd.Add(newObj);
			return newObj;
		}
		
		return null;
	}

	public GameObject GetCool()
	{
		for(int i=0; i < pooledCool.Count; i++)
		{
			if(!pooledCool[i].activeInHierarchy)
			{
				return pooledCool[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(cool);
			pooledCool.Add(newObj);
			return newObj;
		}
		
		return null;
	}

	public GameObject GetEmo()
	{
		for(int i=0; i < pooledEmo.Count; i++)
		{
			if(!pooledEmo[i].activeInHierarchy)
			{
				return pooledEmo[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(emo);
			pooledEmo.Add(newObj);
			return newObj;
		}
		
		return null;
	}

	public GameObject GetBeard()
	{
		for(int i=0; i < pooledBeard.Count; i++)
		{
			if(!pooledBeard[i].activeInHierarchy)
			{
				return pooledBeard[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(beard);
			pooledBeard.Add(newObj);
			return newObj;
		}
		
		return null;
	}

	/// <summary>
	/// This reads pooledSheriff, which Start builds only in scenes 6 and 8.
	/// </summary>
	public GameObject GetSheriff()
	{
		for(int i=0; i < pooledSheriff.Count; i++)
		{
			if(!pooledSheriff[i].activeInHierarchy)
			{
				return pooledSheriff[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(sheriff);
			pooledSheriff.Add(newObj);
			return newObj;
		}
		
		return null;
	}

	public GameObject GetCoin()
	{
		for(int i=0; i < pooledCoin.Count; i++)
		{
			if(!pooledCoin[i].activeInHierarchy)
			{
				return pooledCoin[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(coin);
			pooledCoin.Add(newObj);
			return newObj;
		}
		
		return null;
	}

	public GameObject GetCoinRed()
	{
		for(int i=0; i < pooledCoinRed.Count; i++)
		{
			if(!pooledCoinRed[i].activeInHierarchy)
			{
				return pooledCoinRed[i];
			}
		}
		
		if(canGrow)
		{
			GameObject newObj = (GameObject)Instantiate(coinRed);
			pooledCoinRed.Add(newObj);
			return newObj;
		}
		
		return null;
	}

	/// <summary>
	/// The power-up getters only scan the public lists. An empty list, or one whose entries are all
	/// active, yields null whatever canGrow says.
	/// </summary>
	public GameObject GetBomb()
	{
		for(int i=0; i < pooledBomb.Count; i++)
		{
			if(!pooledBomb[i].activeInHierarchy) return pooledBomb[i];
		}
		return null;
	}

	public GameObject GetShield()
	{
		for(int i=0; i < pooledShield.Count; i++)
		{
			if(!pooledShield[i].activeInHierarchy) return pooledShield[i];
		}
		return null;
	}

	public GameObject GetHealth()
	{
		for(int i=0; i < pooledHealth.Count; i++)
		{
			if(!pooledHealth[i].activeInHierarchy) return pooledHealth[i];
		}
		return null;
	}

	public GameObject GetXlr8()
	{
		for(int i=0; i < pooledXlr8.Count; i++)
		{
			if(!pooledXlr8[i].activeInHierarchy) return pooledXlr8[i];
		}
		return null;
	}
	
	public GameObject GetSloMo()
	{
		for(int i=0; i < pooledSloMo.Count; i++)
		{
			if(!pooledSloMo[i].activeInHierarchy) return pooledSloMo[i];
		}
		return null;
	}
}
