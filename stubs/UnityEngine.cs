// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement). It is not Unity:
// it holds only what the game's scripts call, and the least a host program needs to play the engine's part
// (the host in example/ builds the scenes, calls Start, Update and LateUpdate, presses keys and buttons).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	// What the engine keeps for its host: the loaded scene's objects, and a level or a quit that a script asked for.
	public static class Host {
		public static List<GameObject> scene = new List<GameObject> ();
		public static int levelToLoad = -1;
		public static bool quit;
	}

	public class Object {
		public string name;

		// Clones a prefab with its components into the scene; a clone's renderer shares the prefab's material.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject prefab = (GameObject)original;
			GameObject clone = new GameObject (prefab.name + "(Clone)");
			clone.tag = prefab.tag;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.transform.localScale = prefab.transform.localScale;
			foreach (Component component in prefab.GetComponents<Component> ().Where (c => !(c is Transform))) {
				clone.Add ((Component)component.MemberwiseClone ());
			}
			return clone;
		}

		/// <summary>
		/// Unity destroys at the end of the frame and takes children and components with the
		/// object; here a GameObject leaves Host.scene at once, its children stay in the scene, and
		/// any other object is ignored.
		/// </summary>
		public static void Destroy (Object obj) {
			GameObject gameObject = obj as GameObject;
			if (gameObject != null) {
				Host.scene.Remove (gameObject);
				gameObject.transform.parent = null;
			}
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		List<Component> components = new List<Component> ();

		public GameObject () : this ("New Game Object") {
		}

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Host.scene.Add (this);
		}

		internal Component Add (Component component) {
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T AddComponent<T> () where T : Component, new() {
			return (T)Add (new T ());
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> () {
			return components.OfType<T> ().ToArray ();
		}

		public static GameObject Find (string name) {
			return Host.scene.Find (o => o.name == name);
		}

		/// <summary>
		/// A tag with no match gives null here; Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			return Host.scene.Find (o => o.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		List<Transform> children = new List<Transform> ();

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children [index];
		}

		/// <summary>
		/// Angles are kept as given and added, not composed as rotations and wrapped to 0..360 as
		/// in Unity: a rotation of -90 about x reads back as -90 here and as 270 in Unity.
		/// </summary>
		public void Rotate (float x, float y, float z) {
			rotation = Quaternion.Euler (rotation.eulerAngles.x + x, rotation.eulerAngles.y + y, rotation.eulerAngles.z + z);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			float distance = (target - current).magnitude;
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}

		public override string ToString () {
			return FormattableString.Invariant ($"({x:0.0}, {y:0.0}, {z:0.0})");
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	// Kept as Euler angles: the scripts only make rotations from them.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion (); } }

		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3 (x, y, z) };
		}
	}

	public struct Color {
		public float r, g, b, a;
		public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
	}

	public class Material : Object {
		public Vector2 mainTextureScale = new Vector2 (1, 1);
	}

	public class Sprite : Object {
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer {
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public int pixelWidth = 800;
		public int pixelHeight = 600;

		/// <summary>
		/// Takes the first MainCamera-tagged object even when its camera is disabled; Unity's main
		/// is the first enabled camera with that tag.
		/// </summary>
		public static Camera main {
			get {
				GameObject camera = GameObject.FindGameObjectWithTag ("MainCamera");
				return camera == null ? null : camera.GetComponent<Camera> ();
			}
		}

		// For a camera looking straight down: the screen point's z is the distance below the camera.
		public Vector3 ScreenToWorldPoint (Vector3 position) {
			float unitsPerPixel = orthographicSize * 2 / pixelHeight;
			Vector3 camera = transform.position;
			return new Vector3 (camera.x + (position.x - pixelWidth / 2f) * unitsPerPixel, camera.y - position.z, camera.z + (position.y - pixelHeight / 2f) * unitsPerPixel);
		}
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour {
		public LightShadows shadows;
	}

	public static class RenderSettings {
		public static Material skybox;
		public static Color ambientLight;
	}

	// The project's Resources folder, filled by the host.
	public static class Resources {
		public static Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		public static Object Load (string path, Type systemTypeInstance) {
			Object asset;
			return assets.TryGetValue (path, out asset) && systemTypeInstance.IsInstanceOfType (asset) ? asset : null;
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key) {
			object value;
			return prefs.TryGetValue (key, out value) && value is int ? (int)value : 0;
		}

		public static string GetString (string key) {
			object value;
			return prefs.TryGetValue (key, out value) && value is string ? (string)value : "";
		}

		public static void SetInt (string key, int value) { prefs [key] = value; }
		public static void SetString (string key, string value) { prefs [key] = value; }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public static class Random {
		static System.Random random = new System.Random ();

		// max is excluded, as in Unity.
		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Application {
		// The host drops the scene's objects and loads the level before the next frame.
		public static void LoadLevel (int index) {
			Host.levelToLoad = index;
		}

		public static void Quit () {
			Host.quit = true;
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public enum KeyCode { None, Escape }

	// The host sets what the player presses: a key or the mouse for one frame, the joystick's axes while held.
	public static class Input {
		public static KeyCode keyDown;
		public static bool mouseDown;
		public static Vector3 mousePosition;
		public static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static bool GetKeyDown (KeyCode key) { return key == keyDown; }
		/// <summary>
		/// The button number is ignored, so every button reports the host's one click; Unity tells
		/// the buttons apart.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return mouseDown; }

		public static float GetAxis (string axisName) {
			float value;
			axes.TryGetValue (axisName, out value);
			return value;
		}
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;

		/// <summary>
		/// isPlaying stays true until the host clears it; in Unity it turns false when the clip
		/// ends.
		/// </summary>
		public void Play () {
			isPlaying = true;
		}
	}

	public static class AudioListener {
		public static bool pause;
		public static float volume = 1;
	}

	public class Canvas : Behaviour {
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
	}

	public class Slider : Behaviour {
		public float value;
	}
}

namespace UnityEngine.SceneManagement {
}
