// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts call.
// Building scenes, calling Start and delivering taps is the console Player's part (stubs/Player).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		internal virtual Object copy()
		{
			return (Object)MemberwiseClone();
		}

		/// <summary>
		/// The first component of type T on an active object of the open scene, or null.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in GameObject.sceneObjects)
			{
				T found = go.GetComponent<T>();
				if (found != null && go.activeInHierarchy)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// The object stays in each scene that the Player opens after this one.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject.keptObjects.Add((GameObject)target);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// A coroutine runs to its end at once; what it yields is already done.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
				if (routine.Current is IEnumerator inner)
				{
					StartCoroutine(inner);
				}
			}
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)call(methodName));
		}

		/// <summary>
		/// Runs the method at once, whatever the delay.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			call(methodName);
		}

		object call(string methodName)
		{
			return GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>
		/// Every object of the open scene; the Player keeps only keptObjects when the scene is left.
		/// </summary>
		public static readonly List<GameObject> sceneObjects = new List<GameObject>();
		public static readonly List<GameObject> keptObjects = new List<GameObject>();
		readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			sceneObjects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// A copy with its components and children, under the parent.
		/// </summary>
		internal GameObject instantiate(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.activeSelf = activeSelf;
			copy.transform.SetParent(parent);
			foreach (Component component in components.Where(c => !(c is Transform)))
			{
				Component copied = (Component)component.copy();
				copied.gameObject = copy;
				copy.components.Add(copied);
			}
			foreach (Transform child in transform)
			{
				child.gameObject.instantiate(copy.transform);
			}
			return copy;
		}
	}

	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 eulerAngles;

		public void SetParent(Transform newParent)
		{
			if (parent != null)
			{
				parent.children.Remove(this);
			}
			parent = newParent;
			if (parent != null)
			{
				parent.children.Add(this);
			}
		}

		public Transform Find(string childName)
		{
			return children.FirstOrDefault(c => c.gameObject.name == childName);
		}

		/// <summary>
		/// Angles are kept from 0 up to 360 degrees, as Unity shows them.
		/// </summary>
		public void Rotate(float x, float y, float z)
		{
			eulerAngles = new Vector3(wrap(eulerAngles.x + x), wrap(eulerAngles.y + y), wrap(eulerAngles.z + z));
		}

		static float wrap(float angle)
		{
			return (angle % 360 + 360) % 360;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public static readonly Color gray = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static readonly Color white = new Color(1f, 1f, 1f, 1f);

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString()
		{
			return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")";
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>
		/// Resources/path.txt beside the program as a TextAsset, or null when there is none.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T : null;
		}
	}

	/// <summary>
	/// Kept in PlayerPrefs.json under Application.persistentDataPath, read again when that path
	/// changes.
	/// </summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, string> values;

		static Dictionary<string, string> prefs
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (path != file)
				{
					file = path;
					values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return prefs.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			return prefs.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			prefs[key] = value.ToString();
		}

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
		}

		public static void Save()
		{
			string text = JsonSerializer.Serialize(prefs);
			File.WriteAllText(file, text);
		}
	}

	public static class Application
	{
		static string dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d");

		/// <summary>
		/// The environment's PERSISTENT_DATA_PATH, else ~/.local/share/unity3d; made when asked for.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		/// <summary>
		/// The scene that LoadLevel asked for, until the Player opens it.
		/// </summary>
		public static string levelToLoad;

		public static void LoadLevel(string name)
		{
			levelToLoad = name;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}
	}

	/// <summary>
	/// A real HTTP GET, done at once through HttpClient; http_proxy, when set, names the proxy.
	/// </summary>
	public class WWW
	{
		public readonly string url;
		public readonly string error;
		public readonly byte[] bytes = new byte[0];
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D { name = url }; } }

		public WWW(string url)
		{
			this.url = url;
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy) };
			try
			{
				using (HttpClient client = new HttpClient(handler))
				{
					HttpResponseMessage response = client.GetAsync(url).Result;
					if (response.IsSuccessStatusCode)
					{
						bytes = response.Content.ReadAsByteArrayAsync().Result;
					}
					else
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// From min up to but not including max, as Unity's Range on ints.
		/// </summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Input
	{
		/// <summary>
		/// The mouse button that the Player released in this frame, or -1.
		/// </summary>
		public static int releasedButton = -1;

		public static bool GetMouseButtonUp(int button)
		{
			return button == releasedButton;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Debug.Log("sound " + gameObject.name);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class BoxCollider : Behaviour { }

	public class BoxCollider2D : Behaviour { }
}

namespace UnityEngine.UI
{
	/// <summary>
	/// Placeholder: PlayGames and Soil import this namespace and use none of it.
	/// </summary>
	public class Text : MonoBehaviour { }
}
