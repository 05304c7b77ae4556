// Stand-in for the Unity engine: only what the scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
	public static List<GameObject> _scene = new();

	static T[] All<T>() => _scene.Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<T>().ToArray();

	// Time is a decimal, so that waits end on exact frames.
	public static void Frame()
	{
		float deltaTime = 0.02f * Time.timeScale;
		Time._now += (decimal)deltaTime;
		// Awake and Start both run on the first frame an active behaviour is seen, unlike Unity,
		// which calls Awake as soon as the object is created.
		foreach (MonoBehaviour m in All<MonoBehaviour>().Where(m => !m._started))
		{
			m._started = true;
			m.Send("Awake");
			m.Send("Start");
		}
		foreach (Rigidbody2D body in All<Rigidbody2D>())
		{
			body.transform.position = body.transform.position + body._velocity * deltaTime;
			Collider2D c = body.GetComponent<Collider2D>();
			// Only the moving body gets messages, and never OnTriggerEnter2D, unlike Unity, which
			// also tells the trigger's object and sends Enter first.
			foreach (Collider2D trigger in All<Collider2D>().Where(t => t.isTrigger && t != c))
			{
				if (c.Overlaps(trigger))
				{
					c._touching.Add(trigger);
					body.gameObject.SendMessage("OnTriggerStay2D", trigger);
				}
				else if (c._touching.Remove(trigger))
					body.gameObject.SendMessage("OnTriggerExit2D", trigger);
			}
		}
		foreach (MonoBehaviour m in All<MonoBehaviour>())
		{
			m.Send("Update");
			m.Tick(m._invokes);
			m.Tick(m._coroutines);
		}
		string scene = SceneManager._next;
		if (scene != null)
		{
			SceneManager._next = null;
			_scene.ToList().ForEach(Object.Destroy);
			SceneManager._build(scene);
		}
	}
}

public class Object
{
	public string name;
	internal bool _destroyed;

	internal virtual bool Gone => _destroyed;

	// A destroyed object counts as null, as in Unity.
	public static bool operator ==(Object a, Object b) => (object)a == null || a.Gone ? (object)b == null || b.Gone : (object)a == b;

	public static bool operator !=(Object a, Object b) => !(a == b);

	/// <summary>
	/// Works only on a Prefab from Resources.Load and calls its maker, unlike Unity's Instantiate,
	/// which clones any object.
	/// </summary>
	public static Object Instantiate(Object original) => ((Prefab)original)._make();

	/// <summary>
	/// Takes effect at once, unlike Unity, which delays destruction until after the current Update
	/// loop.
	/// </summary>
	public static void Destroy(Object obj)
	{
		obj._destroyed = true;
		if (obj is GameObject g && Engine._scene.Remove(g))
			g.Children.ForEach(Destroy);
	}
}

public class Prefab : Object
{
	internal Func<GameObject> _make;
}

public static class Resources
{
	public static Dictionary<string, Func<GameObject>> _prefabs = new();

	public static Object Load(string path) => new Prefab { _make = _prefabs[path] };
}

public class GameObject : Object
{
	internal List<Component> _components = new();
	bool _active = true;
	public string tag;
	public Transform transform;

	public GameObject(string name)
	{
		this.name = name;
		transform = AddComponent<Transform>();
		Engine._scene.Add(this);
	}

	internal List<GameObject> Children => Engine._scene.Where(g => (object)g.transform._parent == transform).ToList();

	public bool activeInHierarchy => _active && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);

	public void SetActive(bool value) => _active = value;

	public T AddComponent<T>() where T : Component, new()
	{
		T component = new T { gameObject = this };
		_components.Add(component);
		return component;
	}

	public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

	internal void SendMessage(string methodName, params object[] args)
	{
		foreach (MonoBehaviour m in _components.OfType<MonoBehaviour>().ToArray())
			m.Send(methodName, args);
	}

	public void BroadcastMessage(string methodName)
	{
		SendMessage(methodName);
		Children.ForEach(child => child.BroadcastMessage(methodName));
	}
}

public class Component : Object
{
	public GameObject gameObject;

	internal override bool Gone => gameObject.Gone;

	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;

	public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
	public Vector3 position;
	internal Transform _parent;

	/// <summary>
	/// Always (1, 0), unlike Unity, where it turns with the object's rotation.
	/// </summary>
	public Vector3 right => new Vector3(1, 0);

	public void SetParent(Transform parent, bool worldPositionStays) => _parent = parent;
}

public struct Vector3
{
	public float x, y;

	public Vector3(float x, float y) => (this.x, this.y) = (x, y);

	public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y);
}

public class MonoBehaviour : Component
{
	internal bool _started;
	internal List<IEnumerator> _invokes = new(), _coroutines = new();

	internal object Send(string methodName, params object[] args)
	{
		try
		{
			return GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
		}
		catch (TargetInvocationException e)
		{
			Debug.Log(e.InnerException.Message);
		}
		return null;
	}

	public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

	public void InvokeRepeating(string methodName, float time, float repeatRate) => Run(_invokes, Repeat(methodName, time, repeatRate));

	public void CancelInvoke() => _invokes.Clear();

	public void StartCoroutine(string methodName) => Run(_coroutines, (IEnumerator)Send(methodName));

	IEnumerator Repeat(string methodName, float time, float repeatRate)
	{
		yield return new WaitForSeconds(time);
		for (Send(methodName); repeatRate >= 0; Send(methodName))
			yield return new WaitForSeconds(repeatRate);
	}

	void Run(List<IEnumerator> routines, IEnumerator routine)
	{
		if (routine.MoveNext())
			routines.Add(routine);
	}

	internal void Tick(List<IEnumerator> routines)
	{
		// Every yield must be a WaitForSeconds; Unity also accepts null and other yield
		// instructions, which this cast would reject.
		foreach (IEnumerator r in routines.Where(r => ((WaitForSeconds)r.Current)._until <= Time._now).ToArray())
		{
			if (!r.MoveNext())
				routines.Remove(r);
		}
	}
}

public class WaitForSeconds
{
	internal decimal _until;

	public WaitForSeconds(float seconds) => _until = Time._now + (decimal)seconds;
}

public class Rigidbody2D : Component
{
	public float mass = 1;
	internal Vector3 _velocity;

	// One physics step, no gravity.
	public void AddForce(Vector3 force) => _velocity = _velocity + force * (0.02f / mass);
}

public class Collider2D : Component
{
	public Vector3 size;
	public bool isTrigger;
	internal HashSet<Collider2D> _touching = new();

	internal bool Overlaps(Collider2D other)
	{
		Vector3 a = transform.position, b = other.transform.position;
		return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
	}
}

public class Collision2D
{
}

public static class Time
{
	public static float timeScale = 1;
	internal static decimal _now;
}

public static class Debug
{
	public static void Log(object message) => Console.WriteLine(message);
}

public static class Random
{
	public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

// Kept in a file from one run to the next.
public static class PlayerPrefs
{
	const string Path = "PlayerPrefs.txt";
	static Dictionary<string, int> _ints = File.Exists(Path) ? File.ReadAllLines(Path).ToDictionary(l => l.Split('=')[0], l => int.Parse(l.Split('=')[1])) : new();

	public static int GetInt(string key, int defaultValue) => _ints.GetValueOrDefault(key, defaultValue);

	public static void SetInt(string key, int value) => _ints[key] = value;

	public static void Save() => File.WriteAllLines(Path, _ints.Select(pair => pair.Key + "=" + pair.Value));
}

// Play prints the clip: the sound device's stand-in.
public class AudioSource : Component
{
	public AudioClip clip;
	public bool mute;

	public void Play()
	{
		if (!mute)
			Debug.Log("sound: " + clip.name);
	}
}

public class AudioClip : Object
{
}

public class Texture : Object
{
}

public class Sprite : Object
{
	public Texture texture;
}

public class Canvas : Component
{
}
