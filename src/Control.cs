/*
 * Turns taps on named scene objects into calls on the Manager singleton. Held touches drive down,
 * left, right and rotate, each with its own repeat delay. Releasing a touch over a button lets
 * that button's next press fire at once. A mouse click toggles pause or leaves the scene. Each
 * frame this code advances four timers, then handles Escape, held touches, released touches and
 * finally the click. Control.isNew is shared with Manager: Manager sets it when a piece locks, and
 * the down button stays inactive until it is released.
 */
using UnityEngine;

public class Control : MonoBehaviour 
{
	public Animator prAnimator;
	/// <summary>
	/// Manager sets this true when a piece locks. While it is true, held down presses do nothing.
	/// Only a release over the down button clears it.
	/// </summary>
	public static bool isNew = false;
	public GameObject pauseBtn;
	public Sprite spritePause;
	public Sprite spritePlay;

	// Use this for initialization
	void Start () {
		// The object found here has the same decoded name as the pause toggle checked below. It
		// must exist in the scene when Start runs, because the lookup happens only once.
		prAnimator = GameObject.Find(EncryptManager.getInstance().decode("KiQnEBI9KCAhFhoH")).GetComponent<Animator>();
	}
	/// <summary>
	/// Seconds since each button last fired. Every frame adds Time.deltaTime to each timer, and
	/// firing a button resets its timer to zero.
	/// </summary>
	private float deltaTimeLeft = 0f;
	private float deltaTimeRight = 0f;
	private float deltaTimeCircle = 0f;
	private float deltaTimeDown= 0f;
	/// <summary>
	/// Set when a touch is released over the button, so the next press fires without waiting for
	/// the delay.
	/// </summary>
	private bool isUpLeft = false;
	private bool isUpRight= false;
	private bool isUpCircle= false;
	private bool isUpDown= false;
	// Update is called once per frame
	void Update () 
	{
		deltaTimeLeft += Time.deltaTime;
		deltaTimeRight+= Time.deltaTime;
		deltaTimeCircle+= Time.deltaTime;
		deltaTimeDown+= Time.deltaTime;
		if(Input.GetKeyDown(KeyCode.Escape)) 
		{
			Application.LoadLevel(EncryptManager.getInstance().decode("FyQ7DSQBKCA3DQ=="));
		}
		// Held input is read from Input.touches, so a mouse with no touches makes this loop do
		// nothing.
		if (Input.GetMouseButton(0)) 
		{
			for(int i = 0; i < Input.touches.Length; i++)
			{
				Ray ray = Camera.main.ScreenPointToRay (new Vector3(Input.touches[i].position.x, Input.touches[i].position.y));
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
					if (hit.transform != null)
					{
						// A hit on an object whose renderer is off ends the whole Update. That
						// also skips the release and click handling for this frame.
						if(!hit.transform.gameObject.GetComponent<Renderer>().enabled)
						{
							return;
						}
						if (hit.transform.gameObject.name.StartsWith (EncryptManager.getInstance().decode("PiolDQ==")))
						{
							// A threshold of 1e-19 seconds passes on any frame with a positive
							// deltaTime, so down repeats about every frame while held. isNew still
							// blocks it right after a piece locks.
							if(deltaTimeDown >= 1e-19 || isUpDown)
							{
								if(isNew == false)
								{
									deltaTimeDown = 0f;
									isUpDown = false;
									Manager.Instance().goDown();
								}
							}
						}
						if (hit.transform.gameObject.name.StartsWith (EncryptManager.getInstance().decode("NiA0Fw==")))
						{
							// Left and right fire at most every 0.2 seconds while held, and rotate
							// at most every 0.3. Example: after a release, a new press on left
							// fires at once, and holding it 0.5 seconds more fires again at 0.2
							// and 0.4.
							if(deltaTimeLeft >= 0.2 || isUpLeft)
							{
								deltaTimeLeft = 0f;
								isUpLeft = false;
								Manager.Instance().goLeft();
							}
						}
						if (hit.transform.gameObject.name.StartsWith (EncryptManager.getInstance().decode("KCw1CwM=")))
						{
							if(deltaTimeRight >= 0.2 || isUpRight)
							{
								deltaTimeRight = 0f;
								isUpRight = false;
								Manager.Instance().goRight();
							}
						}
						
						if (hit.transform.gameObject.name.StartsWith (EncryptManager.getInstance().decode("OSwgABsH")))
						{
							if(deltaTimeCircle >= 0.3 || isUpCircle)
							{
								deltaTimeCircle = 0f;
								isUpCircle = false;
								Manager.Instance().goCircle();
							}
						}
						
						// Acts only after Manager.isEndGame is set. It clears that flag and loads
						// a scene, then returns so no further input is handled this frame.
						if (hit.transform.gameObject.name.StartsWith (EncryptManager.getInstance().decode("OCQxCBAQNTA8BygWOyc+Bg==")) && Manager.Instance().isEndGame)
						{
							Manager.Instance().isEndGame = false;
							Application.LoadLevel (EncryptManager.getInstance().decode("HSQ/BiQBKCA3DQ=="));
							return;
						}
					}
				}
			}
		}
		
		if (Input.GetMouseButtonUp(0)) 
		{
			for(int i = 0; i < Input.touches.Length; i++)
			{
				Ray ray = Camera.main.ScreenPointToRay (new Vector3(Input.touches[i].position.x, Input.touches[i].position.y));
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
					if (hit.transform != null)
					{
						if(!hit.transform.gameObject.GetComponent<Renderer>().enabled)
						{
							return;
						}
						if (hit.transform.gameObject.name.StartsWith (EncryptManager.getInstance().decode("PiolDQ==")))
						{
							// Releasing down also clears isNew, which re-enables down after a
							// piece has locked.
							isUpDown = true;
							isNew = false;
						}
						if (hit.transform.gameObject.name.StartsWith (EncryptManager.getInstance().decode("NiA0Fw==")))
						{
							isUpLeft = true;
						}
						if (hit.transform.gameObject.name.StartsWith (EncryptManager.getInstance().decode("KCw1CwM=")))
						{
							isUpRight = true;
						}
						
						if (hit.transform.gameObject.name.StartsWith (EncryptManager.getInstance().decode("OSwgABsH")))
						{
							isUpCircle = true;
						}
					}
				}
			}
		}
		// Clicks use Input.mousePosition, a single point, unlike the touch loops above.
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
				if (hit.transform != null)
				{
					if(!hit.transform.gameObject.GetComponent<Renderer>().enabled)
					{
						return;
					}
					
					if (hit.transform.gameObject.name.StartsWith (EncryptManager.getInstance().decode("KiQnEBI9KCAhFhoH")))
					{
						// The animator bool decides the toggle: true means paused. So this branch
						// resumes, plays the unpause clip and restores the pause sprite.
						if (prAnimator.GetBool (EncryptManager.getInstance().decode("MzYCAgIRPyE=")))
						{
							prAnimator.SetBool (EncryptManager.getInstance().decode("MzYCAgIRPyE="), false);
							Manager.Instance ().isPaused = false;
							AudioSource.PlayClipAtPoint (Manager.Instance ().unPauseClip, transform.position);
							
							pauseBtn.GetComponent<SpriteRenderer>().sprite = spritePause;
						}
						else 
						{
							// Pausing also shows an interstitial ad and then requests the next
							// one.
							prAnimator.SetBool (EncryptManager.getInstance().decode("MzYCAgIRPyE="), true);
							Manager.Instance ().isPaused = true;
							AudioSource.PlayClipAtPoint (Manager.Instance ().pauseClip, transform.position);
							SocialManager.Instance.ShowInterstitialAds();
							SocialManager.Instance.RequestInterstitial();
							
							pauseBtn.GetComponent<SpriteRenderer>().sprite = spritePlay;
						}
					}
					else if (hit.transform.gameObject.name.StartsWith (EncryptManager.getInstance().decode("Pz07Fw==")))
					{
						// Shows an interstitial and requests another, then loads a scene and shows
						// a banner.
						SocialManager.Instance.ShowInterstitialAds();
						SocialManager.Instance.RequestInterstitial();
						
						Application.LoadLevel (EncryptManager.getInstance().decode("FyQ7DSQBKCA3DQ=="));
						SocialManager.Instance.ShowBanner();
					}
				}
			}
		}
	}
}
