using UnityEngine;

public class CamDrag : MonoBehaviour {
	 


	// Use this for initialization
	void Start () {
 		
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.touchCount > 0) {
			
			if (Input.GetTouch (0).phase == TouchPhase.Moved){
				Vector2 tempDelta=Input.GetTouch(0).deltaPosition;
				Vector3 tempTargetPos = transform.position + new Vector3(-tempDelta.x, tempDelta.y,0);
				// Moves a 3×deltaTime share of the drag, e.g. 10 px at 30 fps gives 1 unit; x is
				// inverted.
				transform.position=Vector3.Lerp(transform.position,tempTargetPos,Time.deltaTime*3f);


			}
		}

	}
}
