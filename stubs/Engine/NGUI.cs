// Stand-in for NGUI, which no registry serves: the widgets and helpers that the game's scripts
// call, with no drawing.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIScrollView : MonoBehaviour { }

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject;

	public void CenterOn(Transform target)
	{
		centeredObject = target.gameObject;
	}
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color pressed = Color.white;
	public string normalSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	internal override UnityEngine.Object copy()
	{
		UIButton button = (UIButton)base.copy();
		button.onClick = new List<EventDelegate>(onClick);
		return button;
	}
}

public class UIGrid : MonoBehaviour
{
	public void AddChild(Transform trans)
	{
		trans.SetParent(transform);
	}

	/// <summary>
	/// Lays the children out in rows of five, 200 units apart.
	/// </summary>
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			child.position = new Vector3(i % 5 * 200, -(i / 5) * 200, 0);
			i++;
		}
	}
}

public class TweenRotation : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;

	public void PlayForward()
	{
		enabled = true;
	}

	public void ResetToBeginning()
	{
		transform.eulerAngles = from;
	}
}

/// <summary>
/// A target and the name of one of its methods, private ones too, with a value for each parameter.
/// </summary>
public class EventDelegate
{
	public class Parameter
	{
		public object value;
	}

	readonly MonoBehaviour target;
	readonly MethodInfo method;
	public readonly Parameter[] parameters;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		parameters = Array.ConvertAll(method.GetParameters(), p => new Parameter());
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		list.Clear();
		list.Add(del);
	}

	public void Execute()
	{
		method.Invoke(target, Array.ConvertAll(parameters, p => p.value));
	}
}

public static class NGUITools
{
	/// <summary>
	/// A copy of the prefab, with its components and children, under the parent.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return prefab.instantiate(parent.transform);
	}
}
