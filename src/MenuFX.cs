/*
 * Picks menu props by the current date: Halloween from 21 October to 10 November, Christmas from
 * 18 December to 20 January. In Halloween mode a new random point light range is picked every 0.05
 * seconds and the face color changes every 3 or 4 seconds.
 */
using UnityEngine;

public class MenuFX : MonoBehaviour {
	
	public GameObject nightProps;
	public GameObject dayProps;
	public GameObject XmasProps;
	public SpriteRenderer face;
	
	public Light D_Light;
	public Light P_Light;
	private float target_PLightRange;
	
	Color c = Color.white;
	
	void Start () {
		
		SpecialEventFX();
	}
	

	void SpecialEventFX() {
		if(System.DateTime.Now.Month == 10 && System.DateTime.Now.Day>20 || System.DateTime.Now.Month == 11 && System.DateTime.Now.Day<11) {
			MakeHalloween();
		}else if(System.DateTime.Now.Month == 12 && System.DateTime.Now.Day>17 || System.DateTime.Now.Month == 1 && System.DateTime.Now.Day<21) 
		{
			MakeXmas();
		}
	}
	void MakeXmas(){
		dayProps.SetActive(false);
		XmasProps.SetActive(true);
	}

	void MakeHalloween() {
		RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
		RenderSettings.ambientSkyColor = Color.black;
		dayProps.SetActive(false);
		nightProps.SetActive(true);
		D_Light.enabled = false;
		P_Light.gameObject.SetActive(true);
		P_Light.enabled = true;
		InvokeRepeating("ChangeLight",0,.05f);
		Invoke("ChangeColor",Random.Range(3,5));
	}
	
	void ChangeLight(){
		target_PLightRange = Random.Range(100,130);
	}
	
	/// <summary>
	/// White or red always turns black; black turns white on rolls 0 to 5 (60%) or red on rolls 6
	/// to 9.
	/// </summary>
	void ChangeColor() {
		if(c == Color.white || c == Color.red)
			c = Color.black;
		else{
			int r = Random.Range(0,10);
			if(r<6)
				c = Color.white;
			else
				c = Color.red;
		}
		
		
		Invoke("ChangeColor",Random.Range(3,5));
	}
	
	void Update () {
		Flicker();
		FaceEffect();
	}

	void Flicker() {
		if(P_Light.enabled){
			P_Light.range = Mathf.Lerp(P_Light.range,target_PLightRange,Time.deltaTime * 30);
		}
	}
	
	/// <summary>
	/// Runs every frame even outside Halloween, where c stays white.
	/// </summary>
	void FaceEffect() {
		face.color = Color.Lerp(face.color,c,Time.deltaTime * 2);
	}
}
