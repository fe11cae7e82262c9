/*
 * Pools car objects. A car that enters this trigger is deactivated, and 20 to 59 seconds later an
 * inactive car is respawned at spawnPos.
 */
using UnityEngine;


public class CarSystem : MonoBehaviour
{

	[SerializeField]
	Transform spawnPos;
	[SerializeField]
	GameObject[] cars;
	public int turn=0;
	void Start ()
	{
		
		Invoke ("SelectNewCar", Random.Range (20, 40));
	}

	void OnTriggerEnter (Collider c)
	{		

		if (c.tag == "Car") {
			DeactiveCar (c.gameObject);
			Invoke("SelectNewCar",Random.Range(20,60));
		}
	}

	void DeactiveCar (GameObject g)
	{
			g.SetActive (false);	
	}

	void SelectNewCar ()
	{
		// Picks a random one of the first three, otherwise the first inactive car; nothing spawns
		// if all are active.
		int temp = Random.Range (0, 3);
		if (!cars [temp].activeInHierarchy) {
			SpawnNewCar (cars [temp]);
			
		}
		else {
			for(int i=0;i<cars.Length;i++){
				if(!cars[i].activeInHierarchy){
					SpawnNewCar(cars[i]);
					break;
				}


			}
		}
	}

	void SpawnNewCar (GameObject c)
	{
		c.transform.position = spawnPos.position;
		c.transform.eulerAngles = new Vector3 (0f, turn, 0f);
		// Integer Range excludes the maximum, so this is always -3.
		c.GetComponent<Destructy> ().speed = Random.Range (-3, -2);
		c.SetActive (true);


	}
}
