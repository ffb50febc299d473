// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour, run by the small frame loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName = string.Empty;
		internal bool destroyed;

		public Object()
		{
			if (!(this is GameObject) && !(this is Component))
			{
				Engine.assets.Add(this);
			}
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		private static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.Find(type, false).ToArray();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObject = target as GameObject;
			if (gameObject == null) gameObject = ((Component)target).gameObject;
			// This stub marks the root even when a child is passed in, while Unity only keeps root
			// objects and warns about a child.
			gameObject.transform.root.gameObject.keepOnLoad = true;
		}

		public static void Destroy(Object target)
		{
			GameObject gameObject = target as GameObject;
			if (gameObject != null)
			{
				Engine.DestroyObject(gameObject);
			}
			else if (target != null)
			{
				// A component counts as null here at once and gets no OnDisable or OnDestroy call
				// from this branch; Unity delays destruction to the end of the current frame.
				target.destroyed = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be cloned in this stub, and a component throws
			// InvalidCastException; Unity clones the component's GameObject and returns the copy's
			// component.
			return Engine.Clone((GameObject)original);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool keepOnLoad;
		private readonly Transform ownTransform;

		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelf || destroyed) return false;
				Transform parent = transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			List<Component> affected = new List<Component>();
			if (transform.parent == null || transform.parent.gameObject.activeInHierarchy)
			{
				Engine.CollectActive(this, affected, value);
			}
			activeSelf = value;
			foreach (Component component in affected)
			{
				if (value) Engine.Wake(component); else Engine.Sleep(component);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			return AddComponent(Engine.FindType(className));
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.owner = this;
			components.Add(component);
			Engine.Added(component);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
			{
				if (type.IsInstanceOfType(component) && !component.destroyed) return component;
			}
			return null;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Engine.CollectInChildren(this, type, found);
			return found.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			foreach (Component component in components.ToArray())
			{
				Engine.Call(component, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() where T : class
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return owner.GetComponentsInChildren(type);
		}

		public void SendMessage(string methodName)
		{
			owner.SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			owner.SendMessage(methodName, value);
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy)
				{
					Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.PendingInvoke(this, methodName, Time.time + time));
		}

		public void CancelInvoke(string methodName)
		{
			Engine.invokes.RemoveAll(delegate(Engine.PendingInvoke pending) { return pending.Target == this && pending.Method == methodName; });
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.invokes.Exists(delegate(Engine.PendingInvoke pending) { return pending.Target == this && pending.Method == methodName; });
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// This stub starts the routine even on an inactive object, where Unity refuses and
			// logs an error.
			Coroutine coroutine = new Coroutine(this, routine);
			Engine.coroutines.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour owner;
		private readonly IEnumerator routine;
		private object waitFor;
		private float resumeTime;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready
		{
			get
			{
				// Only destruction stops the routine here; Unity also stops it when the object is
				// deactivated.
				if (owner.destroyed) return true;
				if (waitFor is WaitForSeconds) return Time.time >= resumeTime;
				if (waitFor is WWW) return ((WWW)waitFor).isDone;
				if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
				return true;
			}
		}

		internal void Advance()
		{
			if (owner.destroyed || !routine.MoveNext())
			{
				done = true;
				return;
			}
			waitFor = routine.Current;
			if (waitFor is WaitForSeconds)
			{
				resumeTime = Time.time + ((WaitForSeconds)waitFor).seconds;
			}
		}
	}
}
