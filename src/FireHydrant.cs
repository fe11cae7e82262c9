/*
 * Plays the child particle effect and this object's sound whenever a collision with a
 * "Bullet"-tagged object occurs.
 */
using UnityEngine;

public class FireHydrant : MonoBehaviour {
    private ParticleSystem ps;
    private AudioSource aud;

    void Start () {
        aud=GetComponent<AudioSource>();
        ps=GetComponentInChildren<ParticleSystem>();
    }

    void OnCollisionEnter(Collision c) {
        if (c.gameObject.tag == "Bullet") {
            ps.Play();
            aud.Play();
        }
    }

}
