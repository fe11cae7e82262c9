/*
 * Chases the Player with a NavMeshAgent, refreshing the destination every 0.1 seconds while
 * enabled. It takes bullet damage and, on death, plays an effect and deactivates itself two
 * seconds later. OnEnable resets health, collider and agent so the object can be reused.
 */
using UnityEngine;

public class Dog : MonoBehaviour
{

	public int startHealth = 200;
	public int damage = 10;
	private int health;
	public ParticleSystem bloodHit;
	public NavMeshAgent agent;
	private Transform player;
	private Animator anim;
	private AudioSource aud;
	public CapsuleCollider myCollider;

	void Awake ()
	{
		myCollider = GetComponent<CapsuleCollider> ();
		aud = GetComponent<AudioSource> ();
		agent = GetComponent<NavMeshAgent> ();
		anim = GetComponent<Animator> ();
		player = GameObject.FindGameObjectWithTag ("Player").transform;

	}

	void OnEnable ()
	{
		health = startHealth;
		if (!myCollider.enabled) {
			myCollider.enabled = true;
		}
		if (!agent.enabled) {
			agent.enabled = true;
		}
		InvokeRepeating ("UpdateNavMesh", 1f, 0.1f);
	}

	void OnDisable ()
	{
		CancelInvoke ();
	}

	void UpdateNavMesh ()
	{
		agent.SetDestination (player.position);
	}

	void OnCollisionEnter (Collision c)
	{
		if (c.gameObject.tag == "Bullet") {
			TakeDamage (c.gameObject.GetComponent<Bull> ().bullDamage);
		} else if (c.gameObject.tag == "Player") {
			anim.SetTrigger ("Attack");
			aud.Play ();

		}



	}

	public void TakeDamage (int damage)
	{
		
		health -= damage;
		bloodHit.Play ();
		// Only health below zero kills: from 200, exactly 200 damage leaves it at 0 and alive.
		if (health < 0) {
			Die ();

		}

	}

	void Die ()
	{
		// Disabling the collider and agent stops further hits and movement during the death
		// animation.
		myCollider.enabled = false;
		agent.enabled = false;
		CancelInvoke ("UpdateNavMesh");
		Invoke("DieNow",2f);
		anim.SetTrigger ("Die");
		FollowCam.folCam.DogPs(transform.position);
	}

	void DieNow(){
		gameObject.SetActive (false);
	}
}
