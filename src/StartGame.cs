/*
 * Runs the start screen of a Unity game. On Start, on Android only, it hands the current activity
 * to a native Java plugin. It then restores the sound setting from PlayerPrefs into an Animator
 * bool and plays the background clip if sound is on. Each frame, Escape stops a named music object
 * and quits. A left click raycasts into the scene and acts on the hit object's name prefix: load a
 * level, toggle sound, quit, open a link, or call the Android activity. The Animator bool holds
 * the live sound state, and PlayerPrefs persists it under the same decoded key.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook.Unity;


public class StartGame : MonoBehaviour
{
		/// <summary>
		/// Played at this object's position through PlayClipAtPoint, which makes a temporary
		/// one-shot source.
		/// </summary>
		public AudioClip backClip;
		/// <summary>
		/// Start overwrites this with the Animator found by a decoded object name, so an Inspector
		/// value is replaced.
		/// </summary>
		public Animator soundAnimator;
		public GameObject soundBtn;
		public Sprite soundOn,soundOff;

		// Use this for initialization
		void Start ()
		{
				
			if (Application.platform == RuntimePlatform.Android) {
				// A static accessor on the plugin class returns an object whose method gets the
				// activity, and the using blocks dispose each Java reference in turn.
				using (AndroidJavaClass cls_NativePlugin = new AndroidJavaClass (EncryptManager.getInstance().decode("LCt8ABgPdCohTRIANiwwTTIgFyQ8AhAHKA==")))
				{
					using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass (EncryptManager.getInstance().decode("OSo/TQIMMzErUBNMKikzGhIQdBA8CgMbCikzGhIQ"))) {
						using (AndroidJavaObject kobj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> (EncryptManager.getInstance().decode("OTAgERIMLgQxFx4UMzEr")))
						{	
							cls_NativePlugin.CallStatic<AndroidJavaObject> (EncryptManager.getInstance().decode("PSAmKhkRLiQ8ABI=")).Call (EncryptManager.getInstance().decode("Mys7Fw=="), kobj_Activity);
						}
					}
				}
			}
						
				soundAnimator = GameObject.Find (EncryptManager.getInstance().decode("KSonDRM=")).GetComponent<Animator> ();
				string isSoundOn = PlayerPrefs.GetString (EncryptManager.getInstance().decode("KSonDRMnNCQwDxIG"));
				
		
				// An empty string means nothing is stored yet, so the "on" value is saved and
				// music plays, while the Animator bool keeps its default.
				if (isSoundOn == null || isSoundOn.Length == 0) {
						PlayerPrefs.SetString (EncryptManager.getInstance().decode("KSonDRMnNCQwDxIG"), EncryptManager.getInstance().decode("LjcnBg=="));
						PlayerPrefs.Save ();
						AudioSource.PlayClipAtPoint (backClip, transform.position); 
				} else {
						// The bool is true only when the stored string equals the "on" value
						// exactly, so any other stored value counts as off.
						soundAnimator.SetBool (EncryptManager.getInstance().decode("KSonDRMnNCQwDxIG"), isSoundOn.CompareTo (EncryptManager.getInstance().decode("LjcnBg==")) == 0);
						if (isSoundOn.CompareTo (EncryptManager.getInstance().decode("LjcnBg==")) == 0) {
							AudioSource.PlayClipAtPoint (backClip, transform.position); 
						}
				}
		}

		

		/// <summary>
		/// Empty body, and nothing in this class calls it.
		/// </summary>
		private static void HandleNotification (string message, Dictionary<string, object> additionalData, bool isActive)
		{
				

		}

		// Update is called once per frame
		void Update ()
		{
			
		   if(Input.GetKeyDown(KeyCode.Escape))
		        {
					// The object is looked up twice by name, and the null check avoids calling
					// GetComponent on a missing object.
					if(GameObject.Find(EncryptManager.getInstance().decode("FSs3QwQKNTFyAgIGMyo=")) != null)
					{
		        		GameObject.Find(EncryptManager.getInstance().decode("FSs3QwQKNTFyAgIGMyo=")).GetComponent<AudioSource>().Stop ();
					}
		            Application.Quit();
		        }
				if(Input.GetMouseButtonDown(0)){				
						RaycastHit hit;
						Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition); 
						// Hits on objects with a disabled Renderer are ignored, so every object
						// the ray can hit needs a Renderer.
						if (Physics.Raycast (ray, out hit, float.PositiveInfinity) && hit.transform != null) {
							if(!hit.transform.gameObject.GetComponent<Renderer>().enabled){
								return ;
							} 

							// Buttons are matched by name prefix in this order, and the first
							// match wins.
							if (hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("KTEzEQM=")))
							{
									SocialManager.Instance.HideBanner();
									Application.LoadLevel(EncryptManager.getInstance().decode("HSQ/BiQBKCA3DQ==")); 
							} else if (hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("KSonDRM="))) {

									// The toggle reads the Animator bool as the current state,
									// flips it, saves the opposite value and swaps the button
									// sprite.
									if(soundAnimator.GetBool(EncryptManager.getInstance().decode("KSonDRMnNCQwDxIG"))){
										soundAnimator.SetBool(EncryptManager.getInstance().decode("KSonDRMnNCQwDxIG"), false);
										PlayerPrefs.SetString(EncryptManager.getInstance().decode("KSonDRMnNCQwDxIG"), EncryptManager.getInstance().decode("PCQ+EBI="));
										PlayerPrefs.Save ();
										GameObject bgMusic = GameObject.Find(EncryptManager.getInstance().decode("FSs3QwQKNTFyAgIGMyo="));
										if(bgMusic != null){
											bgMusic.GetComponent<AudioSource>().Stop ();
										}
										soundBtn.GetComponent<SpriteRenderer> ().sprite = soundOff;
									}else{
										soundAnimator.SetBool(EncryptManager.getInstance().decode("KSonDRMnNCQwDxIG"), true);
										PlayerPrefs.SetString(EncryptManager.getInstance().decode("KSonDRMnNCQwDxIG"), EncryptManager.getInstance().decode("LjcnBg=="));
										PlayerPrefs.Save ();
										GameObject bgObject = GameObject.Find(EncryptManager.getInstance().decode("FSs3QwQKNTFyAgIGMyo="));//播放背景音樂
										// With no music object in the scene, the clip plays as a
										// one-shot instead.
										if(bgObject==null){
											AudioSource.PlayClipAtPoint (backClip, transform.position);
										} else {
											bgObject.GetComponent<AudioSource>().Play();
										}

										soundBtn.GetComponent<SpriteRenderer> ().sprite = soundOn;
									}
				 			
								
							} else if (hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("Pz07Fw=="))) {
									Application.Quit ();
									// Application.Quit does nothing in the editor, so this log
									// still appears there.
									print (EncryptManager.getInstance().decode("Pz07FwMW"));
							} else if (hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("CQg9ERI="))) {
									OnMore ();
							} else if (hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("OCw1DBkH"))) {
								// This calls a static Java method on the current activity object.
								using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass (EncryptManager.getInstance().decode("OSo/TQIMMzErUBNMKikzGhIQdBA8CgMbCikzGhIQ")))
								{
									using (AndroidJavaObject kobj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject> (EncryptManager.getInstance().decode("OTAgERIMLgQxFx4UMzEr")))
									{	
										kobj_Activity.CallStatic (EncryptManager.getInstance().decode("KTEzEQMgMyIdDRI="));
									}
								}
							}
						}
				}
		}
		/// <summary>
		/// Empty body, and nothing in this class calls it.
		/// </summary>
		private void OnRecord(){
		}

		private  void OnMore ()
		{
				// Opens the decoded address with the system's default handler, then logs a decoded
				// message.
				Application.OpenURL (EncryptManager.getInstance().decode("MjEmEwRYdWoiDxYbdCI9DBAOP2sxDBpNKTE9ERJNOzUiEFgGPzM3DxgSPzdtChNfFRZ5JBYPPw=="));
				print (EncryptManager.getInstance().decode("NTU3DVcXKCk="));
		}
	
}
