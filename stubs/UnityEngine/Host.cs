// Stand-in for Unity's player loop: the host's driver (frames, messages, input, cloning, destroying).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static TextWriter Out = Console.Out;
		/// <summary>
		/// Every frame lasts exactly this long, scaled by Time.timeScale, while Unity's frame time
		/// varies with the device.
		/// </summary>
		public const float FrameTime = 1f / 60;
		public static bool Quitting { get; private set; }
		// Exceptions thrown by messages and coroutines: printed and kept, and the frame goes on, as in Unity.
		public static readonly List<Exception> Errors = new List<Exception>();
		public static IEnumerable<GameObject> All => scene.Where(g => !g.destroyed).ToArray();

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static List<Action> later = new List<Action>();
		static double fixedTime;
		static int frames;
		static readonly Dictionary<(Type, string, bool), (MethodInfo, int)> methods = new Dictionary<(Type, string, bool), (MethodInfo, int)>();

		public static void Print(string line) => Out.WriteLine(line);

		public static void Reset(string dataPath)
		{
			foreach (GameObject g in scene)
			{
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			scene.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			prefabs.Clear();
			later.Clear();
			Errors.Clear();
			Physics.contacts.Clear();
			Time.now = fixedTime = 0;
			Time.timeScale = 1;
			Input.touches.Clear();
			Input.keys.Clear();
			Input.acceleration = Vector3.zero;
			Quitting = false;
			Application.persistentDataPath = dataPath;
			PlayerPrefs.Load();
		}

		public static void Frame()
		{
			frames++;
			List<Action> now = later;
			later = new List<Action>();
			now.ForEach(a => a());
			for (bool again = true; again;)
			{
				again = false;
				foreach (MonoBehaviour m in Behaviours())
					if (!m.started && m.awoken && Ready(m))
					{
						m.started = again = true;
						Call(m, "Start", null, false);
					}
			}
			float dt = FrameTime * Time.timeScale;
			Time.now += dt;
			for (fixedTime += dt; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate", null, true);
				Physics.Step();
			}
			Time.deltaTime = dt;
			Broadcast("Update", null, true);
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.frame < frames && co.wait switch
				{
					WaitForSeconds => Time.now >= co.until,
					Coroutine c => c.done,
					WWW w => w.Wait(),
					_ => true,
				})
					Advance(co);
			coroutines.RemoveAll(c => c.done);
			DestroyQueued();
			Input.keys.Clear();
		}

		public static void Run(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n && !Quitting; i++)
				Frame();
		}

		public static void Later(Action a) => later.Add(a);

		public static void SendMessageTo(string objectName, string method, object arg) => Later(() =>
		{
			GameObject g = GameObject.Find(objectName);
			if (g == null)
				Print($"[log] no object {objectName}");
			else
				g.SendMessage(method, arg);
		});

		public static void RegisterPrefab(string path, Object prefab) => prefabs[path] = prefab;

		public static void Quit()
		{
			Broadcast("OnApplicationQuit", null, false);
			Quitting = true;
			PlayerPrefs.Save();
		}

		public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused, false);

		// A finger reaches only an enabled collider, as Unity's mouse messages do.
		public static void Tap(GameObject go)
		{
			// A tap has no position here, and an object with no collider still gets every message,
			// while Unity sends OnMouseDown and OnMouseUp only to an object whose collider is
			// under the pointer.
			if (go.GetComponent<Collider>() is Collider c && !c.enabled)
				return;
			Send(go, "OnMouseDown");
			Send(go, "OnPress", true);
			Send(go, "OnMouseUp");
			Send(go, "OnPress", false);
			Send(go, "OnClick");
		}

		// A message to the enabled behaviours of an active object, as Unity's own messages go.
		public static void Send(GameObject go, string method, object arg = null)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour m && m.awoken && Ready(m))
					Call(m, method, arg, arg != null);
		}

		public static void Touch(int fingerId, Vector2 screenPos)
		{
			int i = Input.touches.FindIndex(t => t.fingerId == fingerId);
			Touch touch = new Touch { fingerId = fingerId, position = screenPos };
			if (i < 0)
				Input.touches.Add(touch);
			else
				Input.touches[i] = touch;
		}

		public static void LiftAll() => Input.touches.Clear();
		public static void SetAcceleration(Vector3 a) => Input.acceleration = a;
		public static void KeyDown(KeyCode k) => Input.keys.Add(k);

		static bool Ready(MonoBehaviour m) => m.on && !m.destroyed && m.gameObject.activeInHierarchy;

		static List<MonoBehaviour> Behaviours() => scene.ToArray().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

		static void Broadcast(string method, object arg, bool startedOnly)
		{
			foreach (MonoBehaviour m in Behaviours())
				if (m.awoken && (m.started || !startedOnly) && Ready(m))
					Call(m, method, arg, arg != null);
		}

		internal static bool Call(MonoBehaviour m, string method, object arg, bool hasArg)
		{
			var key = (m.GetType(), method, hasArg);
			if (!methods.TryGetValue(key, out var found))
			{
				for (Type t = m.GetType(); found.Item1 == null && t != typeof(MonoBehaviour); t = t.BaseType)
					found.Item1 = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(mi => mi.Name == method && mi.GetParameters().Length <= 1)
						.OrderBy(mi => mi.GetParameters().Length == (hasArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
				found.Item2 = found.Item1?.GetParameters().Length ?? 0;
				methods[key] = found;
			}
			if (found.Item1 == null)
				return false;
			object[] args = null;
			if (found.Item2 == 1)
			{
				Type p = found.Item1.GetParameters()[0].ParameterType;
				args = new[] { arg ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
			}
			try
			{
				if (found.Item1.Invoke(m, args) is IEnumerator routine)
					m.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Error(e is TargetInvocationException t ? t.InnerException : e);
			}
			return true;
		}

		static void Error(Exception e)
		{
			Errors.Add(e);
			string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Print($"[error] {e.GetType().Name}: {e.Message} {at}");
		}

		internal static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Error(e);
					co.done = true;
					return;
				}
				if (!more)
				{
					co.stack.Pop();
					co.done = co.stack.Count == 0;
				}
				else if (top.Current is IEnumerator nested)
					co.stack.Push(nested);
				else
				{
					co.wait = top.Current;
					co.frame = frames;
					if (co.wait is WaitForSeconds w)
						co.until = Time.now + w.seconds;
					return;
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour m)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)m)
					co.done = true;
		}

		internal static void Wake(Component c)
		{
			if (c is not MonoBehaviour m || m.destroyed || !m.gameObject.activeInHierarchy)
				return;
			if (!m.awoken)
			{
				m.awoken = true;
				Call(m, "Awake", null, false);
			}
			if (Ready(m))
				Call(m, "OnEnable", null, false);
		}

		internal static void Activate(GameObject g, bool on)
		{
			foreach (Component c in g.components.ToArray())
				if (on)
					Wake(c);
				else if (c is MonoBehaviour m)
				{
					if (m.awoken && m.on)
						Call(m, "OnDisable", null, false);
					StopCoroutines(m);
				}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.self)
					Activate(t.gameObject, on);
		}

		static void DestroyQueued()
		{
			Object[] queue = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in queue)
			{
				if (o.destroyed)
					continue;
				if (o is GameObject g)
				{
					if (g.activeInHierarchy)
						Activate(g, false);
					g.transform.Attach(null);
					Kill(g);
				}
				else if (o is Component c)
				{
					if (c is MonoBehaviour m)
					{
						if (m.awoken && Ready(m))
							Call(m, "OnDisable", null, false);
						StopCoroutines(m);
					}
					c.gameObject.components.Remove(c);
				}
				o.destroyed = true;
			}
			scene.RemoveAll(g => g.destroyed);
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			foreach (Transform t in g.transform.children)
				Kill(t.gameObject);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (!Object.Alive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Copy(source.transform, null, map);
			foreach (var pair in map)
				if (pair.Key is Component c && c is not Transform)
					CopyFields(c, pair.Value, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = position.HasValue ? rotation : source.transform.rotation;
			if (root.activeInHierarchy)
				Activate(root, true);
			return map[original];
		}

		static GameObject Copy(Transform t, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject from = t.gameObject, g = new GameObject(from.name) { tag = from.tag, layer = from.layer, self = from.self };
			map[from] = g;
			map[t] = g.transform;
			g.transform.Attach(parent);
			g.transform.localPosition = t.localPosition;
			g.transform.localRotation = t.localRotation;
			g.transform.localScale = t.localScale;
			foreach (Component c in from.components)
				if (c is not Transform)
				{
					Component n = g.Attach(c.GetType());
					map[c] = n;
					if (c is Behaviour b)
						((Behaviour)n).on = b.on;
				}
			foreach (Transform child in t.children)
				Copy(child, g.transform, map);
			return g;
		}

		// Copies value, string and engine-object fields (and arrays or lists of them); references
		// into the cloned hierarchy point at the clone's own objects.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			object Map(object v) => v is Object o && map.TryGetValue(o, out Object m) ? m : v;
			bool Plain(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
			// Fields that Unity would not serialize, such as private ones without SerializeField,
			// are copied as well. Fields of other class types, such as dictionaries or nested
			// classes, keep the new component's initial values, while Unity also clones
			// serializable classes.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					object v = f.GetValue(from);
					if (Plain(ft))
						f.SetValue(to, Map(v));
					else if (v is IList list && (ft.IsArray ? Plain(ft.GetElementType()) : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Plain(ft.GetGenericArguments()[0])))
					{
						IList copy = ft.IsArray ? Array.CreateInstance(ft.GetElementType(), list.Count) : (IList)Activator.CreateInstance(ft);
						for (int i = 0; i < list.Count; i++)
							if (ft.IsArray)
								copy[i] = Map(list[i]);
							else
								copy.Add(Map(list[i]));
						f.SetValue(to, copy);
					}
				}
		}
	}
}
