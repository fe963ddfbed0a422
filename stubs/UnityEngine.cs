// Stand-in for the Unity engine (namespace UnityEngine) and the phone's Java bridge: only the types
// and members that the game's scripts call, plus Engine, the host's part that the example uses to
// register and load scenes, run frames and draw the scene as a text screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SocialPlatforms { }

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in the engine, a destroyed object equals null.
		public static bool operator == (Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return this == other as Object; }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// Only the name, position, local scale and components are copied in this stub, and the
			// rotation argument is ignored, whereas Unity applies it to the clone.
			GameObject source = (GameObject)original, clone = new GameObject (source.name + "(Clone)");
			clone.transform.localScale = source.transform.localScale;
			clone.transform.position = position;
			foreach (Component component in source.components)
				clone.Add (component.Clone ());
			return clone;
		}

		public static void Destroy (Object obj)
		{
			// Destruction is immediate in this stub, so the object equals null right after the
			// call; Unity defers it until after the current Update loop.
			obj.destroyed = true;
			if (obj is GameObject gameObject) {
				Engine.scene.Remove (gameObject);
				foreach (Component component in gameObject.components)
					component.destroyed = true;
			} else {
				((Component)obj).gameObject.components.Remove ((Component)obj);
			}
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool active = true;
		public Transform transform;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.scene.Add (this);
		}

		public static GameObject Find (string name) { return Engine.scene.FirstOrDefault (g => g.active && g.name == name); }
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T AddComponent<T> () where T : Component { return (T)Add ((T)Activator.CreateInstance (typeof (T), true)); }
		public void SetActive (bool value) { active = value; }

		internal Component Add (Component component)
		{
			component.gameObject = this;
			components.Add (component);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		internal virtual Component Clone () { return (Component)MemberwiseClone (); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		/// <summary>
		/// With no parents in this stub, localPosition is the world position; Unity makes it
		/// relative to the parent transform.
		/// </summary>
		public Vector3 localPosition { get { return position; } set { position = value; } }
	}

	public class MonoBehaviour : Component
	{
		class Invocation { public string method; public float next, rate; }

		internal bool started;
		List<Invocation> invocations = new List<Invocation> ();

		public static void print (object message) { Console.WriteLine (message); }
		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			invocations.Add (new Invocation { method = methodName, next = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke () { invocations.Clear (); }

		internal override Component Clone ()
		{
			MonoBehaviour clone = (MonoBehaviour)base.Clone ();
			clone.started = false;
			clone.invocations = new List<Invocation> ();
			return clone;
		}

		// Start and Update may be missing or private; an invoked method must exist.
		internal void Call (string method, bool required = false)
		{
			MethodInfo info = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null && required)
				throw new MissingMethodException (GetType ().Name, method);
			info?.Invoke (this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// The called method may cancel and restart its own timer.
		internal void RunInvocations ()
		{
			foreach (Invocation invocation in invocations.ToArray ()) {
				if (invocations.Contains (invocation) && Time.time >= invocation.next) {
					invocation.next += invocation.rate;
					Call (invocation.method, true);
				}
			}
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds bounds {
			get {
				Vector2 size = ((SpriteRenderer)this).sprite.size;
				return new Bounds { center = transform.position, size = new Vector3 (size.x * transform.localScale.x, size.y * transform.localScale.y) };
			}
		}
	}

	public class SpriteRenderer : Renderer { public Sprite sprite; }
	public class BoxCollider : Component { }

	public class Animator : Component
	{
		Dictionary<string, bool> flags = new Dictionary<string, bool> ();
		public bool GetBool (string name) { return flags.TryGetValue (name, out bool value) && value; }
		public void SetBool (string name, bool value) { flags [name] = value; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		/// <summary>
		/// Sounds only print their clip's name in this stub; Unity plays them.
		/// </summary>
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { Console.WriteLine ("sound: " + clip.name); }
		public void Play () { Console.WriteLine ("music plays: " + clip.name); }
		public void Stop () { Console.WriteLine ("music stops: " + clip.name); }
	}

	/// <summary>A glyph (the name's first character on the text screen) and a size in world units.</summary>
	public class Sprite : Object
	{
		public Vector2 size;
		public Sprite (string name, float width, float height) { this.name = name; size = new Vector2 (width, height); }
	}

	public class AudioClip : Object
	{
		public AudioClip (string name) { this.name = name; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
	}

	public struct Quaternion { public static Quaternion identity; }
	public struct Bounds { public Vector3 center, size; }
	public struct Ray { public Vector3 origin; }
	public struct RaycastHit { public Transform transform; }
	public struct Touch { public Vector2 position; }
	public enum KeyCode { Escape }
	public enum RuntimePlatform { Android }

	public static class Mathf { public const float Infinity = float.PositiveInfinity; }
	/// <summary>
	/// Each frame lasts exactly 1/32 second in this stub, so Taps.Wait(1) runs 32 frames; Unity's
	/// deltaTime varies from frame to frame.
	/// </summary>
	public static class Time { public static readonly float deltaTime = 1f / 32; public static float time; }
	/// <summary>
	/// These are writable fixed fields in this stub, so tests can change the size; in Unity width
	/// and height are read-only values of the device.
	/// </summary>
	public static class Screen { public static int width = 640, height = 960; }
	public static class Random
	{
		internal static System.Random generator;
		/// <summary>
		/// Engine.Reset seeds this generator with 1, so every run deals the same numbers, unlike
		/// Unity's seed at launch.
		/// </summary>
		public static int Range (int min, int max) { return generator.Next (min, max); }
	}

	/// <summary>Set by the host each frame.</summary>
	public static class Input
	{
		public static bool escape, held, down, up;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		/// <summary>
		/// The key and button arguments are ignored in this stub, and each call reads one flag set
		/// by the host, whereas Unity checks the key or button asked for.
		/// </summary>
		public static bool GetKeyDown (KeyCode key) { return escape; }
		public static bool GetMouseButton (int button) { return held; }
		public static bool GetMouseButtonDown (int button) { return down; }
		public static bool GetMouseButtonUp (int button) { return up; }
	}

	/// <summary>Camera at the origin, 100 screen pixels a world unit, the screen's centre at the origin.</summary>
	public class Camera
	{
		public static Camera main = new Camera ();
		public Ray ScreenPointToRay (Vector3 point)
		{
			return new Ray { origin = new Vector3 ((point.x - Screen.width / 2f) / 100, (point.y - Screen.height / 2f) / 100) };
		}
	}

	public static class Physics
	{
		/// <summary>Hits the front-most object with a BoxCollider whose renderer's bounds hold the ray's point.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			// The ray's direction and maxDistance are ignored in this stub, and hits are tested
			// against the renderer's sprite bounds rather than the collider, with the lowest z
			// taken first.
			GameObject hit = Engine.scene.Where (g => g.active && g.GetComponent<BoxCollider> () != null && Engine.Holds (g.GetComponent<Renderer> ().bounds, ray.origin.x, ray.origin.y, 0))
				.OrderBy (g => g.transform.position.z).FirstOrDefault ();
			hitInfo = new RaycastHit { transform = hit?.transform };
			return hit != null;
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object> ();
		public static string GetString (string key) { return values.TryGetValue (key, out object value) ? (string)value : ""; }
		public static void SetString (string key, string value) { values [key] = value; }
		public static int GetInt (string key) { return values.TryGetValue (key, out object value) ? (int)value : 0; }
		public static void SetInt (string key, int value) { values [key] = value; }
		/// <summary>
		/// Save does nothing in this stub, and values stay in memory until Engine.Reset clears
		/// them; Unity writes them to disk.
		/// </summary>
		public static void Save () { }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void LoadLevel (string name) { Engine.loading = name; }
		/// <summary>
		/// Quit only sets the flag that ends Program's input loop, instead of closing the
		/// application.
		/// </summary>
		public static void Quit () { Engine.quit = true; }
		public static void OpenURL (string url) { Console.WriteLine ("open " + url); }
	}

	/// <summary>The phone's Java objects: each call prints one line.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string javaName;
		public AndroidJavaObject (string name) { javaName = name; }
		public T GetStatic<T> (string fieldName) { return Returned<T> ("GetStatic", fieldName); }
		public T CallStatic<T> (string methodName, params object[] args) { return Returned<T> ("CallStatic", methodName, args); }
		public void CallStatic (string methodName, params object[] args) { Returned<object> ("CallStatic", methodName, args); }
		public void Call (string methodName, params object[] args) { Returned<object> ("Call", methodName, args); }
		public void Dispose () { }
		public override string ToString () { return javaName; }

		T Returned<T> (string call, string member, params object[] args)
		{
			Console.WriteLine ("java: " + call + " " + javaName + "." + member + "(" + string.Join (", ", args) + ")");
			return typeof (T) == typeof (AndroidJavaObject) ? (T)(object)new AndroidJavaObject (javaName + "." + member) : default (T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) : base (className) { }
	}

	/// <summary>
	/// The host's part: the scenes registered by name, the frame loop and the text screen, one
	/// character for each 0.36 world units of the camera's 6.4 x 9.6 view.
	/// </summary>
	public static class Engine
	{
		public const int columns = 18, rows = 27;
		public static List<GameObject> scene = new List<GameObject> ();
		public static bool quit;
		internal static string loading;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();

		public static void Register (string name, Action build) { scenes [name] = build; }

		/// <summary>A new run: empty scene, no stored settings, the clock and the random numbers from the start.</summary>
		public static void Reset ()
		{
			Unload ();
			PlayerPrefs.values.Clear ();
			Time.time = 0;
			Random.generator = new System.Random (1);
			quit = false;
			loading = null;
		}

		/// <summary>Start for new behaviours, Update, due invocations; a level load at the end.</summary>
		public static void Frame ()
		{
			List<MonoBehaviour> behaviours = scene.Where (g => g.active).SelectMany (g => g.components).OfType<MonoBehaviour> ().ToList ();
			foreach (MonoBehaviour behaviour in behaviours) {
				if (!behaviour.started && Alive (behaviour)) {
					behaviour.started = true;
					behaviour.Call ("Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours.Where (Alive))
				behaviour.Call ("Update");
			foreach (MonoBehaviour behaviour in behaviours.Where (Alive))
				behaviour.RunInvocations ();
			Time.time += Time.deltaTime;
			if (loading != null) {
				Unload ();
				string name = loading;
				loading = null;
				scenes [name] ();
			}
		}

		static void Unload ()
		{
			foreach (GameObject gameObject in scene.ToArray ())
				Object.Destroy (gameObject);
		}

		static bool Alive (MonoBehaviour behaviour)
		{
			return !behaviour.destroyed && !behaviour.gameObject.destroyed && behaviour.gameObject.active;
		}

		internal static bool Holds (Bounds bounds, float x, float y, float margin)
		{
			return x >= bounds.center.x - bounds.size.x / 2 - margin && x < bounds.center.x + bounds.size.x / 2 - margin
				&& y >= bounds.center.y - bounds.size.y / 2 - margin && y < bounds.center.y + bounds.size.y / 2 - margin;
		}

		/// <summary>Each enabled sprite fills the cells whose centres its box holds, larger boxes first.</summary>
		public static string[] Draw ()
		{
			char[][] cells = Enumerable.Range (0, rows).Select (r => new string (' ', columns).ToCharArray ()).ToArray ();
			IEnumerable<SpriteRenderer> shown = scene.Where (g => g.active).Select (g => g.GetComponent<SpriteRenderer> ()).Where (r => r != null && r.enabled);
			foreach (SpriteRenderer renderer in shown.OrderByDescending (r => r.bounds.size.x * r.bounds.size.y)) {
				Bounds box = renderer.bounds;
				for (int row = 0; row < rows; row++) {
					for (int column = 0; column < columns; column++) {
						if (Holds (box, -3.02f + 0.36f * column, 4.62f - 0.36f * row, 1e-4f))
							cells [row] [column] = renderer.sprite.name [0];
					}
				}
			}
			return cells.Select (c => new string (c)).ToArray ();
		}
	}
}
