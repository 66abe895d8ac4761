// Stand-in for Unity's engine (UnityEngine and UnityEngine.UI), not Unity itself: only the members
// that this project's scripts call, PlayerPrefs kept in a key=value file, and a clock (Time.Run)
// that plays Unity's part of calling Awake, Start, Update and Invoke. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		/// <summary>
		/// Finds only components on active objects, as Unity does.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Component
		{
			return GameObject.All.Where(g => g.activeSelf).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
	}

	public class GameObject : Object
	{
		/// <summary>
		/// The objects of the loaded scene. Application.LoadLevel empties it.
		/// </summary>
		internal static readonly List<GameObject> All = new List<GameObject>();

		internal readonly List<Component> components = new List<Component>();

		public string name;

		public Transform transform;

		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			All.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		/// <summary>
		/// Runs Awake at once. A Transform, such as a RectTransform, takes the place of the old one.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			if (component is Transform)
			{
				components.Remove(transform);
				transform = component as Transform;
			}
			components.Add(component);
			(component as MonoBehaviour)?.Call("Awake");
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return All.FirstOrDefault(g => g.activeSelf && g.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Time.Schedule(this, methodName, time);
		}

		internal void Call(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, null);
		}
	}

	/// <summary>
	/// Keeps the world position; localPosition is measured from the parent, rotation left out.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 position { get; set; }

		public Transform parent { get; set; }

		public Quaternion localRotation { get; set; }

		public Vector3 localPosition
		{
			get { return parent == null ? position : position - parent.position; }
			set { position = parent == null ? value : parent.position + value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	/// <summary>
	/// Holds the Euler angles that it was made from.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class AudioSource : Behaviour
	{
		public void Play()
		{
			Debug.Log(gameObject.name + " plays its sound");
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; private set; } = string.Empty;

		/// <summary>
		/// Unloads the objects of the current scene; the new scene's objects are the caller's to make.
		/// </summary>
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			GameObject.All.Clear();
			Time.invokes.Clear();
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}

	/// <summary>
	/// Saved data, kept in PlayerPrefs.txt in the working folder, one key=value a line.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";

		private static Dictionary<string, string> values;

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					foreach (string line in File.Exists(FileName) ? File.ReadAllLines(FileName) : new string[0])
					{
						int split = line.IndexOf('=');
						if (split > 0)
						{
							values[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			int value;
			int.TryParse(GetString(key), out value);
			return value;
		}

		public static string GetString(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		private static void Save()
		{
			File.WriteAllLines(FileName, Values.Select(v => v.Key + "=" + v.Value));
		}
	}

	public static class Time
	{
		public static float time { get; private set; }

		public static float deltaTime { get; private set; } = 0.02f;

		internal static readonly List<(float due, long order, MonoBehaviour target, string method)> invokes = new List<(float, long, MonoBehaviour, string)>();

		private static long order;

		internal static void Schedule(MonoBehaviour target, string method, float delay)
		{
			invokes.Add((time + delay, order++, target, method));
		}

		/// <summary>
		/// Plays the given seconds frame by frame, as Unity's player would: Start for the behaviours
		/// not yet started, Update for the enabled ones on active objects, then the due Invokes in
		/// time order.
		/// </summary>
		public static void Run(float seconds)
		{
			for (int frame = (int)Math.Round(seconds / deltaTime); frame > 0; frame--)
			{
				time += deltaTime;
				List<MonoBehaviour> live = GameObject.All.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
				foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
				foreach (MonoBehaviour behaviour in live)
				{
					behaviour.Call("Update");
				}
				while (invokes.Any(i => i.due <= time))
				{
					var due = invokes.Where(i => i.due <= time).OrderBy(i => i.due).ThenBy(i => i.order).First();
					invokes.Remove(due);
					due.target.Call(due.method);
				}
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
	}

	public class Text : Behaviour
	{
		public string text { get; set; } = string.Empty;
	}

	public class Button : Behaviour
	{
		public bool interactable { get; set; } = true;
	}
}
