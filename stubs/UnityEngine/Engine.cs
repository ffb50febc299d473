// Stand-in for the Unity engine's player loop. The host (the example, or a test) builds scenes
// through Engine.SceneBuilder and runs frames with Engine.Step; this is not part of Unity's API.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal class PendingInvoke
		{
			public MonoBehaviour Target;
			public string Method;
			public float Time;

			public PendingInvoke(MonoBehaviour target, string method, float time)
			{
				Target = target;
				Method = method;
				Time = time;
			}
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> assets = new List<Object>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static List<Component> pendingAwake;
		internal static string pendingLevel;

		/// <summary>
		/// Builds the scene of the given name into the cleared world; Application.LoadLevel calls it.
		/// </summary>
		public static Action<string> SceneBuilder;

		/// <summary>
		/// Destroys every object, kept ones too, and sets the clocks back, as a fresh start of the
		/// player would.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject gameObject in objects.ToArray()) DestroyObject(gameObject);
			foreach (Object asset in assets) asset.destroyed = true;
			assets.Clear();
			invokes.Clear();
			coroutines.Clear();
			pendingLevel = null;
			Application.loadedLevelName = null;
			Time.Reset();
			Input.EndFrame();
		}

		/// <summary>
		/// Clears every object not kept with DontDestroyOnLoad and builds the named scene, then
		/// wakes the new objects in the order they were made, as a scene load does.
		/// </summary>
		public static void LoadScene(string name)
		{
			pendingLevel = null;
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (!gameObject.keepOnLoad && gameObject.transform.parent == null) DestroyObject(gameObject);
			}
			invokes.RemoveAll(delegate(PendingInvoke pending) { return pending.Target.destroyed; });
			Application.loadedLevelName = name;
			Build(delegate { SceneBuilder(name); });
		}

		/// <summary>
		/// Runs build with Awake held back, then wakes what it made, so inspector values set in
		/// build are there before Awake.
		/// </summary>
		public static void Build(Action build)
		{
			List<Component> outer = pendingAwake;
			pendingAwake = new List<Component>();
			List<Component> made;
			try
			{
				build();
			}
			finally
			{
				made = pendingAwake;
				pendingAwake = outer;
			}
			foreach (Component component in made)
			{
				if (!component.awoken && component.gameObject.activeInHierarchy) Wake(component);
			}
		}

		/// <summary>
		/// One frame: Start where due, Update, due Invokes and coroutines, LateUpdate, then a
		/// requested level load.
		/// </summary>
		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			foreach (Behaviour behaviour in LiveBehaviours())
			{
				if (!behaviour.started && Live(behaviour))
				{
					behaviour.started = true;
					Call(behaviour, "Start", null);
				}
			}
			foreach (Behaviour behaviour in LiveBehaviours())
			{
				if (Live(behaviour)) Call(behaviour, "Update", null);
			}
			foreach (PendingInvoke pending in invokes.ToArray())
			{
				if (pending.Time > Time.time || !invokes.Contains(pending)) continue;
				invokes.Remove(pending);
				if (!pending.Target.destroyed) Call(pending.Target, pending.Method, null);
			}
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.Ready) coroutine.Advance();
			}
			coroutines.RemoveAll(delegate(Coroutine coroutine) { return coroutine.done; });
			foreach (Behaviour behaviour in LiveBehaviours())
			{
				if (Live(behaviour)) Call(behaviour, "LateUpdate", null);
			}
			Input.EndFrame();
			if (pendingLevel != null) LoadScene(pendingLevel);
		}

		public static void Step()
		{
			Step(1f / 30f);
		}

		/// <summary>
		/// Runs frames of the given length until the given seconds of game time have passed.
		/// </summary>
		public static void Run(float seconds, float deltaTime)
		{
			for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Step(deltaTime);
		}

		public static void Run(float seconds)
		{
			Run(seconds, 1f / 30f);
		}

		/// <summary>
		/// Runs frames until done says so, or fails after the given seconds of wall time.
		/// </summary>
		public static void RunUntil(Func<bool> done, double timeoutSeconds)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
			while (!done())
			{
				if (DateTime.UtcNow > end) throw new TimeoutException("The condition was not met in time.");
				Step();
				System.Threading.Thread.Sleep(1);
			}
		}

		private static bool Live(Behaviour behaviour)
		{
			return !behaviour.destroyed && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		private static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> live = new List<Behaviour>();
			foreach (GameObject gameObject in objects.ToArray())
			{
				if (!gameObject.activeInHierarchy) continue;
				foreach (Component component in gameObject.components)
				{
					Behaviour behaviour = component as Behaviour;
					if (behaviour != null && Live(behaviour)) live.Add(behaviour);
				}
			}
			return live;
		}

		internal static List<Object> Find(Type type, bool includeInactive)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject gameObject in objects)
			{
				if (gameObject.destroyed || (!includeInactive && !gameObject.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(gameObject)) found.Add(gameObject);
				foreach (Component component in gameObject.components)
				{
					if (type.IsInstanceOfType(component) && !component.destroyed) found.Add(component);
				}
			}
			foreach (Object asset in assets)
			{
				if (includeInactive && type.IsInstanceOfType(asset)) found.Add(asset);
			}
			return found;
		}

		internal static Type FindType(string className)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type type in assembly.GetTypes())
				{
					if ((type.FullName == className || type.Name == className) && typeof(Component).IsAssignableFrom(type)) return type;
				}
			}
			throw new ArgumentException("No component class named " + className);
		}

		internal static void Added(Component component)
		{
			if (pendingAwake != null)
			{
				pendingAwake.Add(component);
			}
			else if (component.gameObject.activeInHierarchy)
			{
				Wake(component);
			}
		}

		internal static void Wake(Component component)
		{
			if (component.destroyed) return;
			if (!component.awoken)
			{
				component.awoken = true;
				Call(component, "Awake", null);
			}
			Behaviour behaviour = component as Behaviour;
			if (behaviour != null && behaviour.enabled && !component.destroyed) Call(component, "OnEnable", null);
		}

		internal static void Sleep(Component component)
		{
			Behaviour behaviour = component as Behaviour;
			if (behaviour != null && behaviour.enabled && component.awoken) Call(component, "OnDisable", null);
		}

		/// <summary>
		/// Collects the components whose objects change their active state when root turns to
		/// value: root's own and those of children that are themselves active.
		/// </summary>
		internal static void CollectActive(GameObject root, List<Component> affected, bool value)
		{
			affected.AddRange(root.components);
			foreach (Transform child in root.transform.children)
			{
				if (child.gameObject.activeSelf) CollectActive(child.gameObject, affected, value);
			}
		}

		internal static void CollectInChildren(GameObject root, Type type, List<Component> found)
		{
			foreach (Component component in root.components)
			{
				if (type.IsInstanceOfType(component) && !component.destroyed) found.Add(component);
			}
			foreach (Transform child in root.transform.children) CollectInChildren(child.gameObject, type, found);
		}

		internal static void DestroyObject(GameObject gameObject)
		{
			foreach (Transform child in gameObject.transform.children.ToArray()) DestroyObject(child.gameObject);
			gameObject.destroyed = true;
			foreach (Component component in gameObject.components) component.destroyed = true;
			objects.Remove(gameObject);
		}

		/// <summary>
		/// Copies an object with its children and components; fields that point into the original
		/// point at the matching parts of the copy.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = null;
			Build(delegate { copy = CloneTree(original, null, map); });
			return copy;
		}

		private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
			copy.activeSelf = original.activeSelf;
			copy.layer = original.layer;
			map[original] = copy;
			map[original.transform] = copy.transform;
			if (parent != null) copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			List<Component[]> pairs = new List<Component[]>();
			foreach (Component component in original.components)
			{
				if (component is Transform) continue;
				Component twin = copy.AddComponent(component.GetType());
				map[component] = twin;
				pairs.Add(new Component[] { component, twin });
			}
			foreach (Transform child in original.transform.children) CloneTree(child.gameObject, copy.transform, map);
			foreach (Component[] pair in pairs)
			{
				for (Type type = pair[0].GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(pair[0]);
						object mapped;
						if (value != null && map.TryGetValue(value, out mapped)) value = mapped;
						field.SetValue(pair[1], value);
					}
				}
			}
			return copy;
		}

		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>
		/// Calls a message method by name, public or not, declared on the component's class or a
		/// base class; an exception in it is passed on as it was thrown.
		/// </summary>
		internal static void Call(Component component, string methodName, object value)
		{
			MethodInfo method = FindMethod(component.GetType(), methodName);
			if (method == null) return;
			object[] arguments = method.GetParameters().Length == 0 ? new object[0] : new object[] { value };
			try
			{
				method.Invoke(component, arguments);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		private static MethodInfo FindMethod(Type type, string methodName)
		{
			string key = type.FullName + "." + methodName;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == methodName && method.GetParameters().Length <= 1)
					{
						found = method;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}
	}
}
