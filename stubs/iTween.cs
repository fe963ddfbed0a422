// Stand-in for the iTween plug-in: Hash, and MoveBy, which adds an iTween component that moves its
// object up by the hash's distance over the hash's time, after the hash's delay, then removes
// itself. The keys are Manager's hidden strings, read through EncryptManager with Manager's own
// literals. The oncomplete entry is not delivered.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 start;
	float distance, time, delay, elapsed;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash [args [i]] = args [i + 1];
		return hash;
	}

	public static void MoveBy (GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween> ();
		tween.start = target.transform.position;
		tween.distance = Convert.ToSingle (args [EncryptManager.getInstance ().decode ("Iw==")]);
		tween.time = Convert.ToSingle (args [EncryptManager.getInstance ().decode ("Liw/Bg==")]);
		tween.delay = Convert.ToSingle (args [EncryptManager.getInstance ().decode ("PiA+Ag4=")]);
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		float done = Math.Clamp ((elapsed - delay) / time, 0, 1);
		transform.position = start + new Vector3 (0, distance * done);
		if (done >= 1)
			Destroy (this);
	}
}
