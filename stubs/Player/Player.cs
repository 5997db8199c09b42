// Stand-in for the Unity player, which can't run here: it builds each scene's objects and wires
// the scripts' fields as the scene would, calls Awake, OnEnable and Start, OnDisable when the scene
// is left, and reads one command a line from standard input as a tap, running a frame after each.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Player
{
	const BindingFlags anyMethod = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	public static string scene;
	static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

	public static void Main()
	{
		Load("MenuScene");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Do(line);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// "Script method [args]" calls that method of the scene's component, "tap N" taps the N-th
	/// level button, "look" prints the active objects. Then one frame runs with the mouse button
	/// released, and a scene that was asked for opens.
	/// </summary>
	public static void Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			if (words[0] == "look")
			{
				foreach (GameObject go in GameObject.sceneObjects.Where(go => go.transform.parent == null))
				{
					look(go.transform, "");
				}
			}
			else if (words[0] == "tap")
			{
				tap(int.Parse(words[1]));
			}
			else
			{
				MonoBehaviour target = scripts().FirstOrDefault(s => s.GetType().Name == words[0])
					?? throw new ArgumentException("no " + words[0] + " in " + scene);
				MethodInfo method = target.GetType().GetMethod(words[1], anyMethod)
					?? throw new ArgumentException("no " + words[0] + "." + words[1]);
				ParameterInfo[] parameters = method.GetParameters();
				method.Invoke(target, parameters.Select((p, i) => Convert.ChangeType(words[i + 2], p.ParameterType)).ToArray());
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + e.GetBaseException().Message);
		}
		start();
		// Unlike Unity, where frames run on their own and GetMouseButtonUp(0) holds only in the
		// frame a press ends, here exactly one frame runs per input line, and button 0 always
		// reads as released in it.
		Input.releasedButton = 0;
		send("Update");
		Input.releasedButton = -1;
		if (Application.levelToLoad != null)
		{
			Load(Application.levelToLoad);
		}
	}

	public static void Load(string name)
	{
		Application.levelToLoad = null;
		// Every enabled script on an active object gets OnDisable here, kept objects included,
		// because the previous load added them back to sceneObjects; Unity leaves
		// DontDestroyOnLoad objects enabled across a scene change.
		send("OnDisable");
		GameObject.sceneObjects.Clear();
		scene = name;
		Console.WriteLine("scene " + name);
		build(name);
		send("Awake");
		send("OnEnable");
		GameObject.sceneObjects.AddRange(GameObject.keptObjects);
		start();
	}

	/// <summary>
	/// A level button whose collider is off takes no tap.
	/// </summary>
	static void tap(int number)
	{
		Transform button = UnityEngine.Object.FindObjectOfType<UIGrid>().transform.Cast<Transform>().ElementAt(number - 1);
		if (button.GetComponent<BoxCollider>().enabled)
		{
			button.GetComponent<UIButton>().onClick.ForEach(d => d.Execute());
		}
	}

	static IEnumerable<MonoBehaviour> scripts()
	{
		return GameObject.sceneObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<MonoBehaviour>()).ToList();
	}

	/// <summary>
	/// Start runs once for each script, before its first frame: for one added while the scene
	/// runs as for those that the scene was built with.
	/// </summary>
	static void start()
	{
		List<MonoBehaviour> waiting = scripts().Where(s => s.enabled && started.Add(s)).ToList();
		if (waiting.Count > 0)
		{
			send("Start", waiting);
			start();
		}
	}

	static void send(string message)
	{
		send(message, scripts().Where(s => s.enabled).ToList());
	}

	static void send(string message, List<MonoBehaviour> targets)
	{
		foreach (MonoBehaviour script in targets)
		{
			try
			{
				script.GetType().GetMethod(message, anyMethod, Type.EmptyTypes)?.Invoke(script, null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("error in " + script.GetType().Name + "." + message + ": " + e.GetBaseException());
			}
		}
	}

	static void look(Transform t, string indent)
	{
		if (!t.gameObject.activeSelf)
		{
			return;
		}
		string line = indent + t.gameObject.name;
		foreach (Component c in t.gameObject.GetComponents<Component>())
		{
			line += c switch
			{
				UILabel label => " \"" + label.text + "\"",
				UISprite sprite => " sprite " + sprite.spriteName,
				UITexture texture when texture.mainTexture != null => " texture " + texture.mainTexture.name,
				UIButton button when !button.defaultColor.Equals(Color.white) => " " + button.defaultColor,
				UICenterOnChild center when center.centeredObject != null => " centred on " + center.centeredObject.name,
				_ => ""
			};
		}
		Console.WriteLine(line);
		foreach (Transform child in t)
		{
			look(child, indent + "  ");
		}
	}

	static void build(string name)
	{
		switch (name)
		{
			case "MenuScene":
				MenuScript menu = script<MenuScript>("Menu");
				menu.dialogRemoveAds = dialog("DialogRemoveAds");
				menu.btRemoveAd = label(null, "ButtonRemoveAds", "Remove Ads");
				menu.toast = toast();
				menu.btRestore = label(null, "ButtonRestore", "Restore");
				new GameObject("PlayGames").AddComponent<PlayGames>();
				break;
			case "SectionScene":
				SectionScript section = script<SectionScript>("Section");
				section.scrollView = new GameObject("ScrollView").AddComponent<UIScrollView>();
				section.scrollView.gameObject.AddComponent<UICenterOnChild>();
				section.sectionList = new GameObject[4];
				for (int i = 0; i < 4; i++)
				{
					section.sectionList[i] = label(section.scrollView.gameObject, "Section" + (i + 1), "World " + (i + 1));
					section.sectionList[i].AddComponent<UIButton>();
				}
				section.dialogPurchase = dialog("DialogPurchase");
				label(section.dialogPurchase, "price", "");
				section.toast = toast();
				section.buttonSound = new GameObject("ButtonSound");
				section.buttonSound.AddComponent<UISprite>();
				section.buttonSound.AddComponent<UIButton>();
				new GameObject("CenterOnObject").AddComponent<CenterOnObject>().dragPanel = section.scrollView;
				break;
			case "LevelScene":
				LevelScript level = script<LevelScript>("Level");
				// The button prefabs are assets, not objects of the scene.
				int first = GameObject.sceneObjects.Count;
				level.levelButtonPrefabs = new GameObject[5];
				for (int i = 0; i < 5; i++)
				{
					GameObject prefab = new GameObject("LevelButton" + (i + 1));
					prefab.AddComponent<UIButton>();
					prefab.AddComponent<BoxCollider>();
					label(prefab, "number", "");
					child(prefab, "disable").AddComponent<UISprite>().spriteName = "lock";
					level.levelButtonPrefabs[i] = prefab;
				}
				GameObject.sceneObjects.RemoveRange(first, GameObject.sceneObjects.Count - first);
				level.levelGrid = new GameObject("LevelGrid").AddComponent<UIGrid>();
				level.sectionBg = new GameObject("SectionBg").AddComponent<UITexture>();
				level.bgList = Enumerable.Range(1, 5).Select(i => new Texture { name = "background" + i }).ToArray();
				level.changeScene = child(null, "ChangeScene", false);
				level.showScene = child(null, "ShowScene");
				break;
			case "PlayScene":
				new GameObject("MapHandler").AddComponent<MapHandler>();
				Soil soil = script<Soil>("Soil");
				soil.collisionCheck = soil.gameObject.AddComponent<BoxCollider2D>();
				soil.hasWaterImg = child(soil.gameObject, "HasWater", false);
				soil.noWaterImg = child(soil.gameObject, "NoWater");
				child(soil.hasWaterImg, "extra", false);
				child(soil.noWaterImg, "extra", false);
				soil.sproutImg = child(soil.gameObject, "Sprout", false);
				child(soil.sproutImg, "dry");
				child(soil.sproutImg, "fresh", false);
				soil.polution = tween(soil.gameObject, "Polution", false);
				soil.purifier = tween(soil.gameObject, "Purifier", false);
				soil.fan = tween(soil.gameObject, "Fan", true);
				soil.dirty = child(soil.gameObject, "Dirty");
				child(soil.dirty, "dirt1", false);
				child(soil.dirty, "dirt2", false);
				break;
		}
	}

	static T script<T>(string name) where T : MonoBehaviour, new()
	{
		GameObject go = new GameObject(name);
		go.AddComponent<AudioSource>();
		return go.AddComponent<T>();
	}

	static GameObject child(GameObject parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent == null ? null : parent.transform);
		go.SetActive(active);
		return go;
	}

	static GameObject label(GameObject parent, string name, string text)
	{
		GameObject go = child(parent, name);
		go.AddComponent<UILabel>().text = text;
		return go;
	}

	static GameObject dialog(string name)
	{
		GameObject go = child(null, name, false);
		go.AddComponent<UIScaleAnimation>();
		return go;
	}

	static GameObject toast()
	{
		GameObject go = label(null, "Toast", "");
		go.AddComponent<ToastMessage>();
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// A spinning image whose TweenRotation waits to be played.
	/// </summary>
	static GameObject tween(GameObject parent, string name, bool active)
	{
		GameObject go = child(parent, name, active);
		go.AddComponent<TweenRotation>().enabled = false;
		return go;
	}
}
