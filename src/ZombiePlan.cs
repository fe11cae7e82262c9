/*
 * Picks which enemy the pool hands out for each wave. Each method draws an integer from 1 to 100
 * and walks thresholds in order; each band calls one MyObjectPool getter. Later waves add types
 * and narrow the bands. zPlan is set in Awake, so it is only usable after that.
 */
using UnityEngine;

public class ZombiePlan : MonoBehaviour 
{
	public static ZombiePlan zPlan;
	
	void Awake()
	{
		zPlan = this;
	}
	
	#region Functions
	public GameObject Wave1()
	{	
		int Rand = Random.Range(1, 101);
		GameObject gen_ = null;
		
		// Values 1 to 29 give Beard (29%), 30 to 59 give Simple (30%), and 60 to 100 give Citizen
		// (41%).
		if(Rand < 30)
			gen_ =(MyObjectPool.myPool.GetBeard());
		else if(Rand < 60)
			gen_ = (MyObjectPool.myPool.GetSimple());
		else
			gen_ = (MyObjectPool.myPool.GetCitizen());

		return gen_;
	}
	
	public GameObject Wave2()
	{
		int Rand = Random.Range(1, 101);
		GameObject gen_ = null;
		
		// Bands of 20 values; Cool takes 80 to 100, which is 21%.
		if(Rand < 20)
			gen_ = (MyObjectPool.myPool.GetBeard());
		else if(Rand < 40)
			gen_ = (MyObjectPool.myPool.GetSimple());
		else if(Rand < 60)
			gen_ = (MyObjectPool.myPool.GetCitizen());
		else if(Rand < 80)
			gen_ = (MyObjectPool.myPool.GetRunner());
		else
			gen_ = (MyObjectPool.myPool.GetCool());

		return gen_;
		
	
	}
	
	public GameObject Wave3()
	{
		int Rand = Random.Range(1, 101);
		GameObject gen_ = null;
		
		// Beard takes 1 to 17 (17%). Each next band of 18 values is 18%, and Cool gets the
		// remaining 11, from 90 to 100.
		if(Rand < 18)
			gen_ = (MyObjectPool.myPool.GetBeard());
		else if(Rand < 36)
			gen_ = (MyObjectPool.myPool.GetSimple());
		else if(Rand < 54)
			gen_ = (MyObjectPool.myPool.GetCitizen());
		else if(Rand < 72)
			gen_ = (MyObjectPool.myPool.GetBuilder());
		else if(Rand < 90)
			gen_ = (MyObjectPool.myPool.GetRunner());
		else
			gen_ = (MyObjectPool.myPool.GetCool());
		
		return gen_;
	}
	
	public GameObject Wave4()
	{
		int Rand = Random.Range(1, 101);
		GameObject gen_ = null;
		
		// Rand is an integer, so this compares it with 12.5 and Beard takes 1 to 12. Runner keeps
		// 87 to 100, which is 14%.
		if(Rand < 12.5)
			gen_ = (MyObjectPool.myPool.GetBeard());
		else if(Rand < 25)
			gen_ = (MyObjectPool.myPool.GetSimple());
		else if(Rand < 37)
			gen_ = (MyObjectPool.myPool.GetCitizen());
		else if(Rand < 50)
			gen_ = (MyObjectPool.myPool.GetPopo());
		else if(Rand < 62)
			gen_ = (MyObjectPool.myPool.GetBuilder());
		else if(Rand < 75)
			gen_ = (MyObjectPool.myPool.GetCool());
		else if(Rand < 87)
			gen_ = (MyObjectPool.myPool.GetEmo());
		else
			gen_ = (MyObjectPool.myPool.GetRunner());

		return gen_;
	}
	
	public GameObject Wave5()
	{
		int Rand = Random.Range(1, 101);
		GameObject gen_ = null;
		
		// The first band is 10 values; each later one is 11, and Punk takes 88 to 100, which is
		// 13%. Wave6 uses the same table.
		if(Rand < 11)
			gen_ = (MyObjectPool.myPool.GetBeard());
		else if(Rand < 22)
			gen_ = (MyObjectPool.myPool.GetSimple());
		else if(Rand < 33)
			gen_ = (MyObjectPool.myPool.GetCitizen());
		else if(Rand < 44)
			gen_ = (MyObjectPool.myPool.GetPopo());
		else if(Rand < 55)
			gen_ = (MyObjectPool.myPool.GetBuilder());
		else if(Rand < 66)
			gen_ = (MyObjectPool.myPool.GetCool());
		else if(Rand < 77)
			gen_ = (MyObjectPool.myPool.GetEmo());
		else if(Rand < 88)
			gen_ = (MyObjectPool.myPool.GetRunner());
		else
			gen_ = (MyObjectPool.myPool.GetPunk());

		return gen_;
	}
	
	public GameObject Wave6()
	{
		int Rand = Random.Range(1, 101);
		GameObject gen_ = null;
		
		if(Rand < 11)
			gen_ = (MyObjectPool.myPool.GetBeard());
		else if(Rand < 22)
			gen_ = (MyObjectPool.myPool.GetSimple());
		else if(Rand < 33)
			gen_ = (MyObjectPool.myPool.GetCitizen());
		else if(Rand < 44)
			gen_ = (MyObjectPool.myPool.GetPopo());
		else if(Rand < 55)
			gen_ = (MyObjectPool.myPool.GetBuilder());
		else if(Rand < 66)
			gen_ = (MyObjectPool.myPool.GetCool());
		else if(Rand < 77)
			gen_ = (MyObjectPool.myPool.GetEmo());
		else if(Rand < 88)
			gen_ = (MyObjectPool.myPool.GetRunner());
		else
			gen_ = (MyObjectPool.myPool.GetPunk());
		

		return gen_;
	}
	
	public GameObject Wave7()
	{
		int Rand = Random.Range(1, 101);
		GameObject gen_ = null;
		
		// Beard takes 9 values, the middle types take 10 each, and Nerd takes 90 to 100, which is
		// 11%. Wave8 repeats this table.
		if(Rand < 10)
			gen_ = (MyObjectPool.myPool.GetBeard());
		else if(Rand < 20)
			gen_ = (MyObjectPool.myPool.GetSimple());
		else if(Rand < 30)
			gen_ = (MyObjectPool.myPool.GetCitizen());
		else if(Rand < 40)
			gen_ = (MyObjectPool.myPool.GetPopo());
		else if(Rand < 50)
			gen_ = (MyObjectPool.myPool.GetBuilder());
		else if(Rand < 60)
			gen_ = (MyObjectPool.myPool.GetCool());
		else if(Rand < 70)
			gen_ = (MyObjectPool.myPool.GetEmo());
		else if(Rand < 80)
			gen_ = (MyObjectPool.myPool.GetRunner());
		else if(Rand < 90)
			gen_ = (MyObjectPool.myPool.GetPunk());
		else
			gen_ = (MyObjectPool.myPool.GetNerd());


		return gen_;
	}
	
	public GameObject Wave8()
	{
		int Rand = Random.Range(1, 101);
		GameObject gen_ = null;
		
		if(Rand < 10)
			gen_= (MyObjectPool.myPool.GetBeard());
		else if(Rand < 20)
			gen_ = (MyObjectPool.myPool.GetSimple());
		else if(Rand < 30)
			gen_ = (MyObjectPool.myPool.GetCitizen());
		else if(Rand < 40)
			gen_ = (MyObjectPool.myPool.GetPopo());
		else if(Rand < 50)
			gen_ = (MyObjectPool.myPool.GetBuilder());
		else if(Rand < 60)
			gen_ = (MyObjectPool.myPool.GetCool());
		else if(Rand < 70)
			gen_ = (MyObjectPool.myPool.GetEmo());
		else if(Rand < 80)
			gen_ = (MyObjectPool.myPool.GetRunner());
		else if(Rand < 90)
			gen_ = (MyObjectPool.myPool.GetPunk());
		else
			gen_ = (MyObjectPool.myPool.GetNerd());
		
		return gen_;
		
	}
	
	public GameObject Wave9()
	{
		int Rand = Random.Range(1, 101);
		GameObject gen_ = null;
		
		// Bands of 9 values, with 8 for Beard. Giant gets 90 to 100, which is 11%.
		if(Rand < 9)
			gen_= (MyObjectPool.myPool.GetBeard());
		else if(Rand < 18)
			gen_ = (MyObjectPool.myPool.GetSimple());
		else if(Rand < 27)
			gen_ = (MyObjectPool.myPool.GetCitizen());
		else if(Rand < 36)
			gen_ = (MyObjectPool.myPool.GetPopo());
		else if(Rand < 45)
			gen_ = (MyObjectPool.myPool.GetBuilder());
		else if(Rand < 54)
			gen_ = (MyObjectPool.myPool.GetCool());
		else if(Rand < 63)
			gen_ = (MyObjectPool.myPool.GetEmo());
		else if(Rand < 72)
			gen_ = (MyObjectPool.myPool.GetRunner());
		else if(Rand < 81)
			gen_ = (MyObjectPool.myPool.GetPunk());
		else if(Rand < 90)
			gen_ = (MyObjectPool.myPool.GetNerd());
		else
			gen_ = (MyObjectPool.myPool.GetGiant());


		return gen_;
	
	}
	
	public GameObject EndlessWave()
	{
		int Rand = Random.Range(1, 101);
		GameObject gen_ = null;
		
		// Bands are 13, 15, 15, 15, 14 and 10 values wide. Sheriff takes 83 to 100, which is 18%.
		// Every draw is below 101, so one branch always matches.
		if(Rand < 14)
			gen_ = (MyObjectPool.myPool.GetBeard());
		else if(Rand < 29)
			gen_ = (MyObjectPool.myPool.GetSimple());
		else if(Rand < 44)
			gen_ = (MyObjectPool.myPool.GetCitizen());
		else if(Rand < 59)
			gen_ = (MyObjectPool.myPool.GetRunner());
		else if(Rand < 73)
			gen_ = (MyObjectPool.myPool.GetCool());
		else if(Rand < 83)
			gen_ = (MyObjectPool.myPool.GetPunk());
		else if(Rand < 101)
			gen_ = (MyObjectPool.myPool.GetSheriff());
		
		return gen_;
	}
	#endregion
}
