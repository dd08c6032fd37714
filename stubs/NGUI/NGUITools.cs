// Stand-in for the UI plug-in: NGUITools, its helpers for objects and sounds; no sound is played.
using UnityEngine;

public static class NGUITools
{
	public static bool GetActive(GameObject _go)
	{
		return _go && _go.activeInHierarchy;
	}

	public static void PlaySound(AudioClip _clip)
	{
	}

	public static void PlaySound(AudioClip _clip, float _volume, float _pitch)
	{
	}

	public static T FindInParents<T>(GameObject _go) where T : Component
	{
		for (Transform t = _go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null)
			{
				return c;
			}
		}
		return null;
	}

	/// <summary>
	/// A copy of the prefab under the parent, at its origin and on its layer.
	/// </summary>
	public static GameObject AddChild(GameObject _parent, GameObject _prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(_prefab);
		go.transform.parent = _parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.layer = _parent.layer;
		return go;
	}
}
