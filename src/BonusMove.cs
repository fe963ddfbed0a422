using UnityEngine;

/// <summary>
/// Added by Manager.showBonus to each bonus digit before its tween; removes the digit once the
/// tween on it has ended.
/// </summary>
public class BonusMove : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		if (GetComponent<iTween> () == null) {
			Destroy (gameObject);
		}
	}
}
