// Part of the engine stand-in: the host side. The example and the tests play the engine's player loop
// through this class (step a frame, reset, input, screen, data folder, prefabs, focus); the project's
// code never calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Plays Unity's player loop for the scene objects held in these static lists. Each Step runs
	/// pending Start calls, then FixedUpdate, Update, due Invoke calls, coroutines, LateUpdate,
	/// OnGUI, end-of-frame coroutines and due delayed destroys, all in one call with no real time
	/// passing. Unlike Unity, FixedUpdate runs exactly once per step whatever the delta time.
	/// </summary>
	public static class EngineHost
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool creatingPrefab, suppressActivation, inStep;
		internal static int frame;
		internal static float time, deltaTime;

		// What OnGUI showed in the last frame: labels, and buttons with their rectangles.
		public static readonly List<string> GuiLabels = new List<string>();
		public static readonly List<KeyValuePair<Rect, string>> GuiButtons = new List<KeyValuePair<Rect, string>>();
		public static bool QuitRequested;
		public static int Vibrations;
		public static bool LogToConsole = true;
		public static string DataFolder { get; private set; }

		static EngineHost()
		{
			Reset(Path.Combine(Path.GetTempPath(), "engine-stand-in"));
		}

		// Empties the scene and every engine state; the data folder holds persistent/, data/ and the cache.
		public static void Reset(string dataFolder)
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			prefabs.Clear();
			destroyQueue.Clear();
			frame = 0;
			time = deltaTime = 0;
			Input.Clear();
			SetScreen(720, 1280);
			GuiLabels.Clear();
			GuiButtons.Clear();
			QuitRequested = false;
			Vibrations = 0;
			Debug.unityLogger.logEnabled = true;
			Application.s_LogCallback = null;
			AudioListener.pause = false;
			DataFolder = Path.GetFullPath(dataFolder);
			Directory.CreateDirectory(Application.persistentDataPath);
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		// Input of the next frame: touches last one frame, keys stay held until released.
		public static void Touch(float x, float y, TouchPhase phase, int tapCount = 1)
		{
			Input.next.Add(new Touch { m_FingerId = Input.next.Count, m_Position = new Vector2(x, y), m_Phase = phase, m_TapCount = tapCount });
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
				Input.held.Add(key);
			else
				Input.held.Remove(key);
		}

		// A prefab lies outside the scene: no callbacks, not found by Find; Instantiate puts a copy in.
		public static GameObject CreatePrefab(string name, params Type[] components)
		{
			creatingPrefab = true;
			try
			{
				return new GameObject(name, components);
			}
			finally
			{
				creatingPrefab = false;
			}
		}

		public static void RegisterPrefab(string path, Object prefab) { prefabs[path] = prefab; }

		public static void SendApplicationFocus(bool focus)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.gameObject.runsCallbacks)
					Call(mb, "OnApplicationFocus", focus, true);
		}

		public static IEnumerable<GameObject> Roots
		{
			get
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && !go.isPrefab && go.transform.parent == null)
						yield return go;
			}
		}

		public static void Step(float deltaTime = 1 / 30f)
		{
			inStep = true;
			frame++;
			time += deltaTime;
			EngineHost.deltaTime = deltaTime;
			Input.NextFrame();
			try
			{
				foreach (MonoBehaviour mb in Running())
					if (!mb.started)
					{
						mb.started = true;
						IEnumerator routine = Call(mb, "Start") as IEnumerator;
						if (routine != null)
							mb.StartCoroutine(routine);
					}
				Each("FixedUpdate");
				Each("Update");
				foreach (Invocation i in invokes.ToArray())
					if (i.time <= time && invokes.Remove(i) && !i.target.destroyed)
						Call(i.target, i.method);
				ResumeCoroutines(false);
				Each("LateUpdate");
				GuiLabels.Clear();
				GuiButtons.Clear();
				Each("OnGUI");
				ResumeCoroutines(true);
				foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
					if (d.Value <= time && destroyQueue.Remove(d) && !d.Key.destroyed)
						DestroyNow(d.Key);
			}
			finally
			{
				inStep = false;
			}
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.awoken && mb.m_Enabled && mb.gameObject.runsCallbacks)
					list.Add(mb);
			return list;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Running())
				if (mb.started && !mb.destroyed && mb.m_Enabled && mb.gameObject.runsCallbacks)
					Call(mb, message);
		}

		internal static object Call(MonoBehaviour mb, string name)
		{
			object result;
			Call(mb, name, null, false, out result);
			return result;
		}

		internal static bool Call(MonoBehaviour mb, string name, object value, bool withValue)
		{
			object result;
			return Call(mb, name, value, withValue, out result);
		}

		// Message methods of any access; the most derived declaration wins.
		static bool Call(MonoBehaviour mb, string name, object value, bool withValue, out object result)
		{
			result = null;
			MethodInfo m = FindMethod(mb.GetType(), name, withValue && value != null ? value.GetType() : null, withValue);
			if (m == null)
				return false;
			try
			{
				result = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name, Type valueType, bool withValue)
		{
			string key = type.FullName + ":" + name + ":" + valueType + withValue;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (withValue && ps.Length == 1 && (valueType == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(valueType))))
					{
						found = m;
						if (ps.Length == 1)
							break;
					}
				}
			methods[key] = found;
			return found;
		}

		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.runsCallbacks)
			{
				mb.onEnabled = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed)
					continue;
				if (active)
					Activate(mb);
				else
				{
					if (mb.onEnabled)
					{
						mb.onEnabled = false;
						Call(mb, "OnDisable");
					}
					foreach (Coroutine co in coroutines.ToArray())
						if (co.owner == mb)
							co.Finish();
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					ActivationChanged(child.gameObject, active);
		}

		// Runs a coroutine to its next yield and notes what it waits for.
		internal static void Advance(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				c.Finish();
				return;
			}
			c.waitFor = c.routine.Current;
			c.frame = c.waitFor is WaitForEndOfFrame && inStep ? frame - 1 : frame;
			WaitForSeconds wait = c.waitFor as WaitForSeconds;
			if (wait != null)
				c.resumeAt = time + wait.seconds;
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.frame >= frame || (c.waitFor is WaitForEndOfFrame) != endOfFrame)
					continue;
				if (c.owner.destroyed || !c.owner.gameObject.runsCallbacks)
				{
					c.Finish();
					continue;
				}
				object w = c.waitFor;
				if ((w is WaitForSeconds && time < c.resumeAt) || (w is Coroutine && !((Coroutine)w).done)
					|| (w is CustomYieldInstruction && ((CustomYieldInstruction)w).keepWaiting)
					|| (w is AsyncOperation && !((AsyncOperation)w).isDone))
					continue;
				Advance(c);
			}
		}

		internal static void QueueDestroy(Object obj, float when)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				if (go.runsCallbacks)
					ActivationChanged(go, false);
				foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
					if (mb.awoken && !go.isPrefab)
						Call(mb, "OnDestroy");
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (comp != null)
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				if ((object)mb != null && mb.onEnabled)
				{
					mb.onEnabled = false;
					Call(mb, "OnDisable");
				}
				if ((object)mb != null && mb.awoken)
					Call(mb, "OnDestroy");
				comp.gameObject.components.Remove(comp);
				Forget(comp);
			}
			obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components)
				Forget(c);
			foreach (Transform child in go.transform.children)
				MarkDestroyed(child.gameObject);
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null)
				return;
			behaviours.Remove(mb);
			invokes.RemoveAll(i => i.target == mb);
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == mb)
					co.Finish();
		}
	}
}
