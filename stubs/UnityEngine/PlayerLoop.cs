// Stand-in for the engine: the frame loop. It keeps the live game objects, calls their scripts'
// messages by reflection as the engine does, runs coroutines and loads the scenes that the player
// registers by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		/// <summary>
		/// The scenes that the player can build, by name; each builds its root objects.
		/// </summary>
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static int targetFrameMillis = 16;

		internal static string sceneName = string.Empty;
		private static List<GameObject> objects = new List<GameObject>();
		private static List<Object> toDestroy = new List<Object>();
		private static List<Coroutine> looseCoroutines = new List<Coroutine>();
		private static string pendingScene;
		private static AsyncOperation pendingOperation;
		private static bool quitting;
		private static float lastReal;
		private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static bool IsQuitting
		{
			get { return PlayerLoop.quitting; }
		}

		internal static void Register(GameObject _go)
		{
			PlayerLoop.objects.Add(_go);
		}

		internal static GameObject[] Objects()
		{
			return PlayerLoop.objects.ToArray();
		}

		internal static void AddLooseCoroutine(Coroutine _c)
		{
			PlayerLoop.looseCoroutines.Add(_c);
		}

		internal static Object[] FindObjects(Type _type, bool _first)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in PlayerLoop.objects.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (_type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.components)
				{
					if (_type.IsInstanceOfType(c) && !c.destroyed)
					{
						found.Add(c);
						if (_first)
						{
							return found.ToArray();
						}
					}
				}
			}
			return found.ToArray();
		}

		private static MethodInfo Find(Type _type, string _method)
		{
			string key = _type.FullName + ":" + _method;
			MethodInfo m;
			if (PlayerLoop.methods.TryGetValue(key, out m))
			{
				return m;
			}
			for (Type t = _type; t != null && m == null; t = t.BaseType)
			{
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (candidate.Name == _method && candidate.GetParameters().Length <= 1)
					{
						m = candidate;
						break;
					}
				}
			}
			PlayerLoop.methods[key] = m;
			return m;
		}

		/// <summary>
		/// Calls a message on a script, if it has it; an exception is logged, as the engine does.
		/// </summary>
		internal static void Call(Component _c, string _method, object _value = null)
		{
			if (!(_c is MonoBehaviour))
			{
				return;
			}
			MethodInfo m = PlayerLoop.Find(_c.GetType(), _method);
			if (m == null)
			{
				return;
			}
			try
			{
				object result = m.Invoke(_c, m.GetParameters().Length == 0 ? null : new object[] { _value });
				if (result is System.Collections.IEnumerator)
				{
					((MonoBehaviour)_c).StartCoroutine((System.Collections.IEnumerator)result);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
		}

		internal static void Wake(Component _c)
		{
			MonoBehaviour mb = _c as MonoBehaviour;
			if (mb == null)
			{
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				PlayerLoop.Call(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed)
			{
				PlayerLoop.Call(mb, "OnEnable");
			}
		}

		internal static void Activate(GameObject _go)
		{
			foreach (Component c in _go.components.ToArray())
			{
				PlayerLoop.Wake(c);
			}
			foreach (Transform child in _go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					PlayerLoop.Activate(child.gameObject);
				}
			}
		}

		internal static void Deactivate(GameObject _go)
		{
			foreach (Component c in _go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.enabled)
				{
					PlayerLoop.Call(mb, "OnDisable");
				}
			}
			foreach (Transform child in _go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					PlayerLoop.Deactivate(child.gameObject);
				}
			}
		}

		internal static void Destroy(Object _o)
		{
			if (!object.ReferenceEquals(_o, null) && !PlayerLoop.toDestroy.Contains(_o))
			{
				PlayerLoop.toDestroy.Add(_o);
			}
		}

		private static void DestroyNow(Object _o)
		{
			if (_o.destroyed)
			{
				return;
			}
			GameObject go = _o as GameObject;
			if (go == null)
			{
				Component c = _o as Component;
				if (object.ReferenceEquals(c, null))
				{
					// An asset, such as a texture made in code, is only let go.
					_o.destroyed = true;
					return;
				}
				PlayerLoop.Call(c, "OnDestroy");
				c.destroyed = true;
				c.owner.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				PlayerLoop.DestroyNow(child.gameObject);
			}
			// No OnDisable is sent on destroying, unlike Unity, which calls OnDisable on enabled
			// scripts before OnDestroy.
			foreach (Component c in go.components.ToArray())
			{
				if (go.activeInHierarchy && c is MonoBehaviour && ((MonoBehaviour)c).awoken)
				{
					PlayerLoop.Call(c, "OnDestroy");
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			go.transform.parent = null;
			PlayerLoop.objects.Remove(go);
		}

		internal static void Quit()
		{
			PlayerLoop.quitting = true;
		}

		internal static void QueueSceneLoad(string _name, AsyncOperation _op)
		{
			PlayerLoop.pendingScene = _name;
			PlayerLoop.pendingOperation = _op;
		}

		/// <summary>
		/// Destroys every object not kept on load, then builds the named scene.
		/// </summary>
		public static void LoadScene(string _name)
		{
			Action build;
			if (!PlayerLoop.Scenes.TryGetValue(_name, out build))
			{
				Debug.LogError("Level '" + _name + "' couldn't be loaded because it is not in the player's list of scenes");
				return;
			}
			foreach (GameObject go in PlayerLoop.objects.ToArray())
			{
				if (go.transform.parent == null && !go.keepOnLoad)
				{
					PlayerLoop.DestroyNow(go);
				}
			}
			PlayerLoop.sceneName = _name;
			Time.levelLoadTime = Time.frameStart;
			build();
		}

		/// <summary>
		/// Runs one frame: Start, Update, coroutines, LateUpdate, FixedUpdate, OnGUI, then the
		/// destroys and scene load that the frame asked for.
		/// </summary>
		public static void RunFrame()
		{
			float real = Time.realtimeSinceStartup;
			float elapsed = Time.captureFramerate > 0 ? 1f / Time.captureFramerate : (PlayerLoop.lastReal == 0f ? 0.016f : real - PlayerLoop.lastReal);
			// deltaTime has no cap here, unlike Unity, which limits it to Time.maximumDeltaTime.
			Time.deltaTime = elapsed * Time.timeScale;
			PlayerLoop.lastReal = real;
			Time.frameStart += Time.deltaTime;
			Time.frameCount++;
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in PlayerLoop.objects.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabled && !mb.destroyed && mb.awoken)
					{
						live.Add(mb);
					}
				}
			}
			foreach (MonoBehaviour mb in live)
			{
				if (!mb.started && !mb.destroyed)
				{
					mb.started = true;
					PlayerLoop.Call(mb, "Start");
				}
			}
			Network.Update();
			// FixedUpdate runs exactly once a frame here, before Update; Unity runs it zero or
			// more times a frame at its fixed timestep.
			PlayerLoop.Each(live, "FixedUpdate");
			PlayerLoop.Each(live, "Update");
			foreach (MonoBehaviour mb in live)
			{
				foreach (Coroutine c in mb.coroutines.ToArray())
				{
					c.Step();
				}
				mb.coroutines.RemoveAll(c => c.done);
			}
			foreach (Coroutine c in PlayerLoop.looseCoroutines.ToArray())
			{
				c.Step();
			}
			PlayerLoop.looseCoroutines.RemoveAll(c => c.done);
			PlayerLoop.Each(live, "LateUpdate");
			// OnGUI gets one call a frame here; Unity calls it once per GUI event, often several
			// times a frame.
			PlayerLoop.Each(live, "OnGUI");
			// What an OnDestroy destroys goes too.
			while (PlayerLoop.toDestroy.Count > 0)
			{
				Object[] now = PlayerLoop.toDestroy.ToArray();
				PlayerLoop.toDestroy.Clear();
				foreach (Object o in now)
				{
					PlayerLoop.DestroyNow(o);
				}
			}
			if (PlayerLoop.pendingScene != null)
			{
				string name = PlayerLoop.pendingScene;
				AsyncOperation op = PlayerLoop.pendingOperation;
				PlayerLoop.pendingScene = null;
				PlayerLoop.LoadScene(name);
				op.isDone = true;
			}
		}

		private static void Each(List<MonoBehaviour> _live, string _method)
		{
			foreach (MonoBehaviour mb in _live)
			{
				if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					PlayerLoop.Call(mb, _method);
				}
			}
		}

		/// <summary>
		/// Runs frames until the game quits, then sends OnApplicationQuit.
		/// </summary>
		public static void Run()
		{
			while (!PlayerLoop.quitting)
			{
				float begin = Time.realtimeSinceStartup;
				PlayerLoop.RunFrame();
				int spent = (int)((Time.realtimeSinceStartup - begin) * 1000f);
				if (spent < PlayerLoop.targetFrameMillis)
				{
					Thread.Sleep(PlayerLoop.targetFrameMillis - spent);
				}
			}
			// Unlike Unity, quitting here sends no OnDisable or OnDestroy to the objects left.
			foreach (GameObject go in PlayerLoop.objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					PlayerLoop.Call(c, "OnApplicationQuit");
				}
			}
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Clears every object and the quit flag, so that a new scene starts from nothing.
		/// </summary>
		public static void Reset()
		{
			PlayerLoop.objects.Clear();
			PlayerLoop.toDestroy.Clear();
			PlayerLoop.looseCoroutines.Clear();
			PlayerLoop.pendingScene = null;
			PlayerLoop.quitting = false;
			PlayerLoop.sceneName = string.Empty;
		}
	}
}
