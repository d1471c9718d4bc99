// Stand-in for the Unity engine, which does not run here: only the members that the game scripts and the host
// call. The renderer, scene loading, URLs, Debug.Log and the Android bridge write one line a call to standard
// output; no scene exists, and no ad is shown.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour {
		public GameObject gameObject;
	}

	public class GameObject {
		public string name;
		public bool activeSelf = true;
		readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

		public GameObject(string name) { this.name = name; }

		public T AddComponent<T>() where T : MonoBehaviour, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public void SetActive(bool value) {
			bool wasActive = activeSelf;
			activeSelf = value;
			if (value && !wasActive) SendMessage("OnEnable");
		}

		// Calls the named method, private ones too, on each component that has it.
		public void SendMessage(string methodName) {
			foreach (MonoBehaviour component in components) {
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (method != null) method.Invoke(component, null);
			}
		}
	}

	// Blank placeholders: no art is drawn here.
	public class Texture { public string name; }
	public class Texture2D : Texture { }

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static readonly Vector3 one = new Vector3(1, 1, 1);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", x, y, width, height); }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Rad2Deg = 180 / PI;
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		// axis is a unit vector.
		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			float half = angle / 2 / Mathf.Rad2Deg, sin = (float)Math.Sin(half);
			return new Quaternion { x = axis.x * sin, y = axis.y * sin, z = axis.z * sin, w = (float)Math.Cos(half) };
		}
	}

	// Kept as its translation, rotation and scale, which is all that GUI drawing reads.
	public struct Matrix4x4 {
		public Vector3 position, scale;
		public Quaternion rotation;
		public static readonly Matrix4x4 identity = TRS(new Vector3(0, 0), new Quaternion { w = 1 }, Vector3.one);
		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale) {
			return new Matrix4x4 { position = position, rotation = rotation, scale = scale };
		}
	}

	public struct Touch { public Vector2 position; }

	public enum KeyCode { None = 0, Escape = 27 }

	// Set by the host each frame: positions count from the bottom-left of the screen.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static KeyCode keyDown;
		public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
	}

	public static class Screen { public static int width, height; }

	public static class Time {
		public static float timeScale = 1;
		// The frame's real length, set by the host.
		public static float unscaledDeltaTime = 1 / 30f;
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() { return "(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public class GUIStyleState { public Color32 textColor; }

	public class GUIStyle {
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIContent {
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public static class GUILayoutUtility {
		// Each character is half as wide as the font is high; font size 0 means the default, 13.
		public static Rect GetRect(GUIContent content, GUIStyle style) {
			int size = style.fontSize == 0 ? 13 : style.fontSize;
			return new Rect(0, 0, content.text.Length * size / 2f, size);
		}
	}

	// The renderer: writes what is drawn, where on the screen, turned by how many degrees.
	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawTexture(Rect position, Texture image) { Draw("DrawTexture " + image.name, position, ""); }

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) {
			Draw("DrawTexture " + image.name, position, " uv " + texCoords);
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			Draw("Label \"" + text + "\"", position, " size " + style.fontSize + " colour " + style.normal.textColor);
		}

		static void Draw(string what, Rect r, string rest) {
			Rect screen = new Rect(matrix.position.x + r.x * matrix.scale.x, matrix.position.y + r.y * matrix.scale.y, r.width * matrix.scale.x, r.height * matrix.scale.y);
			float turn = 2 * Mathf.Atan2(matrix.rotation.z, matrix.rotation.w) * Mathf.Rad2Deg;
			Console.WriteLine("{0} at {1} turned {2:0.#}{3}", what, screen, turn, rest);
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static float GetFloat(string key, float defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
	}

	public class AsyncOperation { public float progress; }

	public static class Application {
		public static AsyncOperation LoadLevelAsync(int index) { return LoadAsync(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return LoadAsync(name); }
		public static void LoadLevel(int index) { Console.WriteLine("LoadLevel " + index); }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

		// No scene exists here, so the load is done at once.
		static AsyncOperation LoadAsync(object level) {
			Console.WriteLine("LoadLevelAsync " + level);
			return new AsyncOperation { progress = 1 };
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// The Android bridge; no phone runs here. Each call writes its class, method and arguments and does nothing
	// more, so the LeadBolt ad SDK (com.unity.wrapper.LeadBoltUnity) shows no ad.
	public class AndroidJavaObject : IDisposable {
		readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Call(string methodName, params object[] args) {
			Console.WriteLine("AndroidJava {0}.{1}({2})", className, methodName, string.Join(", ", args));
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}
