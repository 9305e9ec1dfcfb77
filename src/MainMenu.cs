using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	float cAnim;
	Animation ani;
	bool animating;
	
	// Use this for initialization
	void Start () {
		cAnim = 0;
		ani = transform.GetComponent<Animation>();
		animating = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(animating){
			cAnim += Time.deltaTime;
			// Stops once, on the first frame whose elapsed time passes 1.6 seconds.
			if(cAnim > 1.6f){
				ani.Stop();
				animating = false;
			}
		}
	}
}
