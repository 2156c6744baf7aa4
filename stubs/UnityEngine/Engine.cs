// Stand-in for the Unity engine: the player loop. It keeps the scene's objects, sends the
// messages by name (Awake, OnEnable, Main, Start, FixedUpdate, Update, LateUpdate, OnGUI,
// OnTrigger*, OnDisable), runs coroutines, triggers, deferred destruction and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal const float FixedStep = 0.02f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();
		internal static List<Event> events = new List<Event>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingOperation;
		internal static int building;
		internal static double time, fixedTime, realTime;
		internal static int frame;

		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>(StringComparer.Ordinal);
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			builders.Clear();
			touching.Clear();
			events.Clear();
			pendingLevel = null;
			pendingOperation = null;
			building = 0;
			time = fixedTime = realTime = 0;
			frame = 0;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static List<GameObject> SceneObjects()
		{
			return objects.FindAll(go => !go.destroyed && !go.isAsset);
		}

		internal static bool InScene(GameObject go)
		{
			return go != null && !go.destroyed && !go.isAsset && go.activeInHierarchy;
		}

		internal static bool IsLive(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && InScene(mb.gameObject);
		}

		internal static List<MonoBehaviour> LiveBehaviours(GameObject root)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			Collect(root, list);
			return list;
		}
		static void Collect(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && IsLive(mb)) list.Add(mb);
			}
			foreach (Transform t in go.transform.children) Collect(t.gameObject, list);
		}

		internal static List<MonoBehaviour> AllLive()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!InScene(go)) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && IsLive(mb)) list.Add(mb);
				}
			}
			return list;
		}

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && IsLive(mb)) Enabled(mb);
		}

		internal static void Enabled(MonoBehaviour mb)
		{
			if (building > 0) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (IsLive(mb)) Send(mb, "OnEnable");
		}

		internal static void Disabled(MonoBehaviour mb)
		{
			if (mb.awoken) Send(mb, "OnDisable");
		}

		// Awake and OnEnable for every behaviour made while a scene or clone was being built.
		internal static void AwakeAll()
		{
			foreach (MonoBehaviour mb in AllLive())
				if (!mb.awoken && IsLive(mb)) Enabled(mb);
		}

		// Main (the UnityScript body), then Start, for every live behaviour that has not started.
		internal static void StartPending()
		{
			List<MonoBehaviour> pending = AllLive().FindAll(mb => mb.awoken && !mb.started);
			if (pending.Count == 0) return;
			foreach (MonoBehaviour mb in pending) mb.started = true;
			foreach (MonoBehaviour mb in pending) if (!mb.destroyed) Send(mb, "Main");
			foreach (MonoBehaviour mb in pending) if (!mb.destroyed) Send(mb, "Start");
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (typesByName.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
						found = t;
			}
			if (found == null) throw new ArgumentException("No component class named " + name);
			typesByName[name] = found;
			return found;
		}

		static MethodInfo Method(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name) continue;
					ParameterInfo[] ps = mi.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && ps[0].ParameterType == typeof(Collider))) { m = mi; break; }
				}
				if (m != null) break;
			}
			byName[name] = m;
			return m;
		}

		internal static bool Has(MonoBehaviour mb, string message) { return Method(mb.GetType(), message) != null; }

		internal static void Send(MonoBehaviour mb, string message, object arg = null)
		{
			MethodInfo m = Method(mb.GetType(), message);
			if (m == null) return;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException, mb.GetType().Name + "." + message);
			}
		}

		static void Broadcast(string message)
		{
			StartPending();
			foreach (MonoBehaviour mb in AllLive())
				if (mb.started && IsLive(mb) && Has(mb, message)) Send(mb, message);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.lastFrame = frame;
			try
			{
				if (!co.routine.MoveNext()) { Finish(co); return; }
			}
			catch (Exception e)
			{
				Debug.LogException(e, "coroutine of " + co.owner.GetType().Name);
				Finish(co);
				return;
			}
			co.waitFor = co.routine.Current;
			WaitForSeconds w = co.waitFor as WaitForSeconds;
			if (w != null) co.resumeAt = time + w.seconds;
		}

		// As in Unity, a coroutine waiting for this one goes on in the same frame.
		static void Finish(Coroutine co)
		{
			co.done = true;
			foreach (Coroutine waiting in coroutines.ToArray())
				if (!waiting.done && waiting.waitFor == co) Advance(waiting);
		}

		static bool Ready(Coroutine co)
		{
			object w = co.waitFor;
			if (w is WaitForSeconds) return time >= co.resumeAt - 1e-6;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// Null and any other yielded value, such as WaitForEndOfFrame or WaitForFixedUpdate,
			// resume at the next frame's coroutine pass after Update, unlike Unity, which resumes
			// the latter two at the end of the frame or after the fixed step.
			return co.lastFrame < frame;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !InScene(co.owner.gameObject)) { co.done = true; continue; }
				if (Ready(co)) Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		/// <summary>
		/// Pairs are found from axis-aligned world bounds, and no Rigidbody is needed, unlike
		/// Unity, which tests the colliders' real shapes and sends trigger messages only when one
		/// of the pair has a Rigidbody.
		/// </summary>
		static void Triggers()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!InScene(go)) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col != null && !col.destroyed && col.enabled) all.Add(col);
				}
			}
			Bounds[] bounds = new Bounds[all.Count];
			for (int i = 0; i < all.Count; i++) bounds[i] = all[i].bounds;
			Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.gameObject == b.gameObject) continue;
					if (!Overlap(bounds[i], bounds[j])) continue;
					long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
					now[key] = new KeyValuePair<Collider, Collider>(a, b);
				}
			}
			List<KeyValuePair<Collider, Collider>> enter = new List<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> stay = new List<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> exit = new List<KeyValuePair<Collider, Collider>>();
			foreach (var pair in now)
				(touching.ContainsKey(pair.Key) ? stay : enter).Add(pair.Value);
			foreach (var pair in touching)
				if (!now.ContainsKey(pair.Key) && !pair.Value.Key.destroyed && !pair.Value.Value.destroyed) exit.Add(pair.Value);
			touching = now;
			foreach (var p in enter) TriggerMessage("OnTriggerEnter", p);
			foreach (var p in stay) TriggerMessage("OnTriggerStay", p);
			foreach (var p in exit) TriggerMessage("OnTriggerExit", p);
		}

		// Colliders that only touch do not overlap.
		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
			return a0.x < b1.x && a1.x > b0.x && a0.y < b1.y && a1.y > b0.y && a0.z < b1.z && a1.z > b0.z;
		}

		static void TriggerMessage(string message, KeyValuePair<Collider, Collider> pair)
		{
			SendToObject(pair.Key.gameObject, message, pair.Value);
			SendToObject(pair.Value.gameObject, message, pair.Key);
		}

		static void SendToObject(GameObject go, string message, Collider other)
		{
			if (!InScene(go)) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && mb.started) Send(mb, message, other);
			}
		}

		// One frame of dt seconds of real time.
		internal static void Frame(float dt)
		{
			frame++;
			StartPending();
			realTime += dt;
			double target = time + dt * Time.timeScale;
			// Unlike Unity, no maximum frame time caps how many fixed steps one long frame runs,
			// so a large dt runs every step it covers.
			while (Time.timeScale > 0 && fixedTime + FixedStep <= target + 1e-6)
			{
				fixedTime += FixedStep;
				time = fixedTime;
				// Inside FixedUpdate deltaTime is the fixed step times timeScale here, unlike
				// Unity, where it equals fixedDeltaTime.
				Time.deltaTime = FixedStep * Time.timeScale;
				Broadcast("FixedUpdate");
				Triggers();
			}
			time = Time.timeScale > 0 ? target : time;
			Time.deltaTime = dt * Time.timeScale;
			Broadcast("Update");
			RunCoroutines();
			Broadcast("LateUpdate");
			Gui();
			EndOfFrame();
		}

		/// <summary>
		/// OnGUI gets each queued event, then one Repaint, unlike Unity, which also sends a Layout
		/// event before each of them.
		/// </summary>
		static void Gui()
		{
			Event[] queued = events.ToArray();
			events.Clear();
			foreach (Event e in queued)
			{
				Input.mousePosition = new Vector3(e.mousePosition.x, Screen.height - e.mousePosition.y, 0);
				Event.current = e;
				Broadcast("OnGUI");
			}
			GUI.drawn.Clear();
			Event.current = new Event();
			Event.current.type = EventType.Repaint;
			Event.current.mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			Broadcast("OnGUI");
			Event.current = null;
		}

		static void EndOfFrame()
		{
			foreach (var item in destroyQueue.ToArray())
			{
				if (item.Value > time + 1e-6) continue;
				destroyQueue.Remove(item);
				DestroyNow(item.Key);
			}
			objects.RemoveAll(go => go.destroyed);
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				AsyncOperation op = pendingOperation;
				pendingLevel = null;
				pendingOperation = null;
				LoadLevel(level);
				if (op != null) op.done = true;
			}
		}

		internal static void LoadLevel(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.isAsset && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			objects.RemoveAll(go => go.destroyed);
			destroyQueue.RemoveAll(item => item.Key.destroyed);
			Application.loadedLevelName = name;
			Debug.Log("Loaded level " + name);
			Action builder;
			// A level is made by the action registered under its name, unlike Unity, which loads
			// the scene from the build; a name with no action leaves the scene empty apart from
			// objects kept on load.
			if (builders.TryGetValue(name, out builder))
			{
				building++;
				try { builder(); }
				finally { building--; }
			}
			AwakeAll();
			StartPending();
		}

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				// Behaviours get OnDisable only, unlike Unity, which also sends OnDestroy; the
				// same holds for a single component below.
				foreach (MonoBehaviour mb in LiveBehaviours(go)) Disabled(mb);
				MarkDestroyed(go);
				if (go.transform.parent != null) go.transform.SetParentKeepLocal(null);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && IsLive(mb)) Disabled(mb);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform t in go.transform.children) MarkDestroyed(t.gameObject);
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component ? ((Component)original).gameObject : original as GameObject;
			// Unlike Unity, which can copy any Object such as a material or mesh, only game
			// objects and components are copied here.
			if (src == null) throw new ArgumentException("Only game objects and components are instantiated here.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			building++;
			GameObject copy;
			try
			{
				copy = Clone.Hierarchy(src, map);
				copy.name = src.name + "(Clone)";
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			finally { building--; }
			if (building == 0)
				foreach (MonoBehaviour mb in LiveBehaviours(copy)) if (!mb.awoken) Enabled(mb);
			return original is Component ? (Object)map[original] : copy;
		}
	}

	// Copies a hierarchy the way Unity's serializer does: serialized fields (public and
	// not NonSerialized) of plain, struct, string and engine-object types, with
	// references into the copied hierarchy pointed at the copies.
	internal static class Clone
	{
		internal static GameObject Hierarchy(GameObject src, Dictionary<object, object> map)
		{
			GameObject copy = Shell(src, map);
			Func<object, object> remap = v => { object r; return v != null && map.TryGetValue(v, out r) ? r : v; };
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
			{
				Component from = pair.Key as Component;
				if (from == null) continue;
				Component to = (Component)pair.Value;
				from.CopyTo(to, remap);
				if (from is MonoBehaviour) CopyFields(from, to, from.GetType(), remap);
			}
			return copy;
		}

		static GameObject Shell(GameObject src, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(src.name);
			copy.activeSelf = src.activeSelf;
			copy.layer = src.layer;
			copy.tag = src.tag;
			map[src] = copy;
			map[src.transform] = copy.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.owner = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = Shell(child.gameObject, map);
				cc.transform.SetParentKeepLocal(copy.transform);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Type type, Func<object, object> remap)
		{
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
			{
				// Only public fields are read, unlike Unity's serializer, which also copies
				// private fields marked SerializeField; those keep the clone's own initial values.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
					object v = f.GetValue(from);
					object c;
					if (Copy(f.FieldType, v, remap, out c)) f.SetValue(to, c);
				}
			}
		}

		static bool Copy(Type type, object v, Func<object, object> remap, out object result)
		{
			result = null;
			if (v == null) return !type.IsValueType && Serializable(type);
			if (type.IsValueType || type == typeof(string)) { result = v; return true; }
			if (v is Object) { result = remap(v); return true; }
			if (v is GUIStyle) { result = new GUIStyle((GUIStyle)v); return true; }
			if (type.IsArray)
			{
				Type et = type.GetElementType();
				if (!Serializable(et)) return false;
				System.Array a = (System.Array)v;
				System.Array copy = System.Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (Copy(et, a.GetValue(i), remap, out e)) copy.SetValue(e, i);
				}
				result = copy;
				return true;
			}
			// Lists and plain classes are not copied, unlike Unity's serializer, which copies
			// List<T> and Serializable classes; such fields keep the clone's own initial value.
			return false;
		}

		// As Unity's serializer leaves a script in a scene: no null arrays, strings or styles.
		internal static void SerializedDefaults(Component c)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.GetValue(c) != null) continue;
					if (f.FieldType == typeof(string)) f.SetValue(c, "");
					else if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle());
					else if (f.FieldType.IsArray && Serializable(f.FieldType)) f.SetValue(c, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
		}

		static bool Serializable(Type t)
		{
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t == typeof(GUIStyle)
				|| (t.IsArray && Serializable(t.GetElementType()));
		}
	}
}
