// A stand-in for the Unity engine, written for this project: objects, components, messages,
// coroutines and the frame loop, done the way the engine does them for the scripts in src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static void Destroy(Object obj)
		{
			if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				(component as MonoBehaviour)?.StopAllCoroutines();
			}
			else if (obj is GameObject gameObject)
			{
				foreach (Transform child in gameObject.transform.children.ToArray())
					Destroy(child.gameObject);
				foreach (Component c in gameObject.components.ToArray())
					Destroy(c);
				gameObject.transform.parent = null;
				Engine.objects.Remove(gameObject);
			}
			if (obj != null)
				obj.destroyed = true;
		}

		/// <summary>This stand-in loads one scene only, so there is no later load to survive.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = new RectTransform { gameObject = this };
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Serialized UnityEvent fields are never null, as after the engine's serializer; Awake runs
		/// at once on an active object, else when the object is first activated.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (field.FieldType == typeof(UnityEvent) && field.GetValue(component) == null)
					field.SetValue(component, new UnityEvent());
			components.Add(component);
			(component as MonoBehaviour)?.AwakeIfActive();
			return component;
		}

		/// <summary>Deactivating ends the coroutines of everything under the object.</summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
			Visit(this, b =>
			{
				if (value) b.AwakeIfActive();
				else if (!b.gameObject.activeInHierarchy) b.StopAllCoroutines();
			});
		}

		static void Visit(GameObject gameObject, Action<MonoBehaviour> action)
		{
			foreach (Component c in gameObject.components.ToArray())
				if (c is MonoBehaviour b) action(b);
			foreach (Transform child in gameObject.transform.children.ToArray())
				Visit(child.gameObject, action);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 eulerAngles { get; set; }
		public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public void SetParent(Transform newParent) => parent = newParent;
	}

	public class RectTransform : Transform
	{
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
	}

	public sealed class Coroutine
	{
		internal IEnumerator body;
		internal float wait;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal bool awoken, started;

		/// <summary>Runs to the first yield at once; an inactive object starts none, as in the engine.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine { body = routine };
			if (Step(coroutine))
				coroutines.Add(coroutine);
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines)
				c.done = true;
			coroutines.Clear();
		}

		internal bool Step(Coroutine coroutine)
		{
			try
			{
				if (!coroutine.body.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				return false;
			}
			coroutine.wait = coroutine.body.Current is WaitForSeconds w ? w.seconds : 0f;
			coroutine.frame = Engine.frameCount;
			return true;
		}

		internal void AwakeIfActive()
		{
			if (!awoken && gameObject.activeInHierarchy)
			{
				awoken = true;
				Send("Awake");
			}
		}

		/// <summary>Calls a message such as Update; an exception is written to standard error.</summary>
		internal void Send(string message)
		{
			Type type = GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[(type, message)] = method;
			}
			try
			{
				method?.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	/// <summary>
	/// Not the engine's API: the host's hook that runs the frames of the loaded objects, in the
	/// engine's order.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int frameCount;

		/// <summary>Start before a behaviour's first Update, then Update, OnGUI and the coroutines.</summary>
		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObject in objects.ToArray())
				foreach (Component c in gameObject.components)
					if (c is MonoBehaviour b)
						behaviours.Add(b);
			foreach (string message in new[] { "Update", "OnGUI" })
				foreach (MonoBehaviour b in behaviours)
				{
					if (!b.enabled || !b.gameObject.activeInHierarchy || b.destroyed)
						continue;
					if (!b.started)
					{
						b.started = true;
						b.Send("Start");
					}
					b.Send(message);
				}
			foreach (MonoBehaviour b in behaviours)
				foreach (Coroutine c in b.coroutines.ToArray())
				{
					if (c.done || c.frame == frameCount || (c.wait -= deltaTime) > 1e-4f)
						continue;
					if (!b.Step(c))
						b.coroutines.Remove(c);
				}
		}

		/// <summary>Destroys every object, as loading another scene does.</summary>
		public static void UnloadAll()
		{
			foreach (GameObject gameObject in objects.ToArray())
				Object.Destroy(gameObject);
		}
	}
}
