/*
 * Drives one enemy that walks toward the player on a NavMeshAgent and fires pooled bullets from a
 * gun that turns to face the player. When IsDrone is set, it also spins its wings, lowers its body
 * toward a hover target and tilts the body when hit. OnEnable resets health and starts the
 * repeating nav and shooting calls. Die cancels them and deactivates the object, so the same
 * instance can run again by being re-enabled. Damage comes from "Bullet" collisions or triggers or
 * from outside callers of TakeDamage, and touching a "Car" kills it at once.
 */
using UnityEngine;

public class DroneControl : MonoBehaviour {
    /// <summary>
    /// Restored from startHealth in every OnEnable, so a re-enabled instance starts at full health.
    /// </summary>
    private int health;
    public int startHealth=100;
    public float wingSpeed=4;
    public float gunSpeed=2;
    public float ROF=0.5f; //rate of shooting
    public float navUpdateDelay=1; //speed of the nav updates
    public bool IsDrone=true;
    public Transform[] wings;
    public Transform gun;
    public Transform hoverTarget;
    public Transform droneBody;
    private Quaternion bodyHitRot;
    private NavMeshAgent agent;
    private Transform player;
    public AudioClip shot;
    private AudioSource aud;
    public ParticleSystem hitPs; //played, when we get hit
    /// <summary>
    /// Rolled once in Start, between 0.3 and 0.6, and kept across later re-enables.
    /// </summary>
    private float size;

    void Start () {
        agent = GetComponent<NavMeshAgent>();
        // Needs an object tagged "Player" to exist when Start runs. Its transform is cached for
        // aiming and navigation.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        aud=GetComponent<AudioSource>();
        if (IsDrone){
            size = Random.Range(0.3f, 0.6f);
            droneBody.localScale = new Vector3(size,size,size);
        }
    }

    void OnEnable () {
        health=startHealth;
        // Navigation starts after 2 s and shooting after 3 s. Both keep repeating until Die calls
        // CancelInvoke.
        InvokeRepeating("UpdateNav", 2, navUpdateDelay);
        InvokeRepeating("Shoot", 3, ROF);
        if (IsDrone){
            // The body starts 4 units above its parent, and HoverDown then lowers it each frame.
            droneBody.localPosition=new Vector3(0,4,0);
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (IsDrone)  RotateWings();
        GunRotation();
        if (IsDrone)  HoverDown();
        if (IsDrone) RotateBody();
    }

    private void HoverDown(){
        Vector3 tempPos = droneBody.position;
        // Uses deltaTime as the lerp factor, so each frame covers a fraction of the remaining gap.
        // At 60 fps that is about 1/60 of the gap, which makes the descent slow down near the
        // target.
        tempPos.y = Mathf.Lerp(tempPos.y, hoverTarget.position.y, Time.deltaTime);
        droneBody.position = tempPos;
    }

    private void RotateBody(){
        // Eases toward bodyHitRot at five times deltaTime. The random tilt set in TakeDamage is
        // reached quickly and then eased back once ResetBodRot runs.
        droneBody.rotation = Quaternion.Slerp(droneBody.rotation, bodyHitRot, Time.deltaTime * 5);
    }

    private void RotateWings(){
        for (int i = 0; i < wings.Length; i++)
        {
            // wingSpeed is in degrees per second around each wing's local up axis.
            wings[i].Rotate(Vector3.up * Time.deltaTime * wingSpeed);
        }
    }

    private void GunRotation(){
        // Aims along the vector from the gun to the player. Lerping by gunSpeed times deltaTime
        // makes the gun lag behind a moving player.
        Quaternion wantedR = Quaternion.LookRotation(player.position - gun.position);
        gun.rotation = Quaternion.Lerp(gun.rotation, wantedR, Time.deltaTime * gunSpeed);
    }

    private void Shoot(){
        GameObject bull=MyObjectPool.myPool.GetEnemyBullet();
        if (bull == null)
            return;
        bull.transform.position = gun.position;
        bull.transform.rotation = gun.rotation;
        // Position and rotation are set before activation, so the bullet appears at the gun and
        // faces where the gun points.
        bull.SetActive(true);
        aud.PlayOneShot(shot);
    }

    private void UpdateNav(){
        // Called every navUpdateDelay seconds rather than every frame.
        agent.SetDestination(player.position);
    }

    void OnCollisionEnter(Collision c) {
        if (c.gameObject.tag == "Bullet") {
            // Assumes every "Bullet"-tagged object has a Bull component. The bullet is
            // deactivated, not destroyed.
            TakeDamage (c.gameObject.GetComponent<Bull>().bullDamage);
            c.gameObject.SetActive (false);
        } else if (c.gameObject.tag == "Car"){
            Die();
        }
    }

    /// <summary>
    /// Applies the same bullet and car rules to trigger colliders as to solid collisions.
    /// </summary>
    void OnTriggerEnter(Collider c) {
        if (c.tag == "Bullet") {
            TakeDamage (c.GetComponent<Bull>().bullDamage);
            c.gameObject.SetActive (false);
        } else if (c.tag == "Car"){
            Die();
        }
    }

    public void TakeDamage(int damage) {
        health -= damage;
        // Death happens only once health drops strictly below zero.
        if (health < 0) {
            Die ();
        }else{
            // Picks a random tilt within ±20°, ±30° and ±50° about x, y and z. The integer
            // Random.Range excludes its upper bound.
            bodyHitRot = Quaternion.Euler(new Vector3(Random.Range(-20, 20), Random.Range(-30, 30), Random.Range(-50, 50)));
            // Clears the tilt 0.7 s later, and RotateBody eases the body back.
            Invoke("ResetBodRot",0.7f);
            if (IsDrone) hitPs.Play();
        }
    }

    private void ResetBodRot(){
        bodyHitRot = Quaternion.Euler(Vector3.zero);
    }

    private void Die () {
        // Cancels the repeating nav and shot calls and any pending ResetBodRot before the object
        // is deactivated.
        CancelInvoke();
        gameObject.SetActive (false);
        FollowCam.folCam.DronePS(droneBody.position);
    }
}
