using UnityEngine;

/// <summary>
/// Wanders randomly within one unit of the position it had when enabled, picking a new point every
/// 0.4 s.
/// </summary>
public class FlyController : MonoBehaviour {
    private Vector3 iniPos;
    private Vector3 followPos;
    public float speed;

    void OnEnable () {
        iniPos=transform.position;
        // Each enable restarts the one repeating Move, so they do not stack.
        CancelInvoke("Move");
        InvokeRepeating("Move",0,0.4f);
    }
    

    void Update () {
        // Position eases toward the current random target rather than jumping to it.
        transform.position=Vector3.Lerp(transform.position,followPos,Time.deltaTime*speed);
    }

    void Move(){
        followPos=iniPos+Random.insideUnitSphere;
    }
}
