using UnityEngine;

/// <summary>
/// Like Scale but leaves position alone, for spawned prefabs already placed in world space.
/// </summary>
public class ScalePrefab : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		float ratio = (480f * Screen.width) / (320f * Screen.height);
		// X scale is taken from y, so any x scale on the prefab is replaced.
		float scaleX = transform.localScale.y * ratio;
		transform.localScale = new Vector3 (scaleX, transform.localScale.y, 0.1f);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
