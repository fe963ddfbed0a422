/*
 * Stretches this object's X scale to its Y scale times the screen ratio, scales its X position by
 * that ratio and sets Z scale to 0.1.
 */
using UnityEngine;

public class Scale : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		float ratio = (480f * Screen.width) / (320f * Screen.height);
		float scaleX = transform.localScale.y * ratio;
		float posX = transform.localPosition.x * ratio;
		
		transform.localScale = new Vector3 (scaleX, transform.localScale.y, 0.1f);
		transform.localPosition = new Vector3 (posX, transform.localPosition.y, 0);
	}
}
