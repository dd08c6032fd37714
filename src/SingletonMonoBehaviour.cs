/*
 * Generic singleton base for Unity components. Awake publishes the component as the static
 * Instance, then runs the singletonCreated and singletonAwake hooks.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	public static T Instance;
	public bool IsPersistant;

	protected virtual void Awake()
	{
		if (this.IsPersistant)
		{
			// A persistent singleton keeps its first instance across scene loads and destroys the
			// game object of any later one.
			if (!SingletonMonoBehaviour<T>.Instance)
			{
				SingletonMonoBehaviour<T>.Instance = this as T;
				SingletonMonoBehaviour<T>.Instance.singletonCreated();
				Object.DontDestroyOnLoad(base.gameObject);
			}
			else
			{
				Object.DestroyObject(base.gameObject);
			}
		}
		else
		{
			SingletonMonoBehaviour<T>.Instance = this as T;
			SingletonMonoBehaviour<T>.Instance.singletonCreated();
		}
		SingletonMonoBehaviour<T>.Instance.singletonAwake();
	}

	protected virtual void singletonAwake()
	{
	}

	protected virtual void singletonCreated()
	{
	}
}
