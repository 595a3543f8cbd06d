// A stand-in for the Unity engine: what the scripts call and a fixed-step frame loop. No rendering, sound output or physics (Rigidbody and MeshCollider only hold settings); Instantiate copies no components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine {
	public static bool quit;
	internal static List<MonoBehaviour> scripts = new ();
	internal static List<Coroutine> routines = new ();

	public static void Clear () {
		scripts.Clear ();
		routines.Clear ();
		Time.time = 0;
		Time.timeScale = 1;
		quit = false;
	}

	public static void Run (float seconds) {
		// Only Start and FixedUpdate are called, unlike Unity, which also calls Awake, OnEnable
		// and Update.
		for (int steps = (int) Math.Round (seconds / Time.deltaTime); steps > 0 && !quit; steps--) {
			foreach (MonoBehaviour s in scripts.ToArray ())
				if (Live (s) && !s.started) {
					s.started = true;
					Call (s, "Start");
				}
			foreach (MonoBehaviour s in scripts.ToArray ())
				if (Live (s) && s.started)
					Call (s, "FixedUpdate");
			Time.time += Time.deltaTime * Time.timeScale;
			// Coroutines end only when they finish or their object is destroyed, unlike Unity,
			// which also stops them when the object is deactivated.
			routines.RemoveAll (c => c.done || !c.owner.gameObject);
			foreach (Coroutine c in routines.ToArray ())
				if (c.ready ())
					c.Next ();
		}
	}

	/// <summary>
	/// Only the object's own activeSelf is checked, so scripts under an inactive parent still run,
	/// unlike Unity, which needs activeInHierarchy.
	/// </summary>
	static bool Live (MonoBehaviour s) => s.gameObject && s.gameObject.activeSelf && s.enabled;

	static void Call (MonoBehaviour s, string name) {
		s.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (s, null);
	}
}

public class Object {
	public string name;
	internal bool destroyed;

	public static implicit operator bool (Object o) => o != null && !o.destroyed;

	public static GameObject Instantiate (GameObject source, Vector3 position, Quaternion rotation, Transform parent) {
		GameObject copy = new GameObject (source.name + "(Clone)");
		copy.transform.localScale = source.transform.localScale;
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		foreach (Transform child in source.transform)
			Instantiate (child.gameObject, position, rotation, copy.transform);
		copy.transform.SetParent (parent);
		return copy;
	}

	/// <summary>
	/// Destruction takes effect at once and detaches the object, unlike Unity, which destroys at
	/// the end of the frame.
	/// </summary>
	public static void Destroy (GameObject go) {
		go.destroyed = true;
		foreach (Transform child in go.transform)
			Destroy (child.gameObject);
		go.transform.SetParent (null);
	}
}

public class GameObject : Object {
	List<Component> components = new ();
	public Transform transform;
	public bool activeSelf { get; private set; } = true;

	public GameObject (string name) {
		this.name = name;
		transform = AddComponent<Transform> ();
	}

	public void SetActive (bool value) => activeSelf = value;

	public T AddComponent<T> () where T : Component, new () {
		T component = new T { gameObject = this };
		components.Add (component);
		return component;
	}

	public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform => gameObject.transform;

	public T GetComponent<T> () => gameObject.GetComponent<T> ();

	/// <summary>
	/// Inactive children are searched too, unlike Unity's default, which skips inactive objects.
	/// </summary>
	public T GetComponentInChildren<T> () {
		T found = GetComponent<T> ();
		foreach (Transform child in transform)
			if (found == null)
				found = child.GetComponentInChildren<T> ();
		return found;
	}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool started;

	public MonoBehaviour () {
		Engine.scripts.Add (this);
	}

	public Coroutine StartCoroutine (IEnumerator routine) {
		Coroutine c = new Coroutine { routine = routine, owner = this };
		Engine.routines.Add (c);
		c.Next ();
		return c;
	}

	public void StopCoroutine (Coroutine routine) => routine.done = true;
}

public class Coroutine {
	internal IEnumerator routine;
	internal MonoBehaviour owner;
	internal bool done;
	internal Func<bool> ready;

	internal void Next () {
		if (done || !routine.MoveNext ()) {
			done = true;
			return;
		}
		Coroutine inner = routine.Current as Coroutine;
		float at = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
		ready = () => inner != null ? inner.done : Time.time >= at - .0001f;
	}
}

public class WaitForSeconds {
	internal float seconds;

	public WaitForSeconds (float seconds) {
		this.seconds = seconds;
	}
}

public class Transform : Component, IEnumerable {
	List<Transform> children = new ();
	public Vector3 position;
	public Vector3 localScale = new Vector3 (1, 1, 1);
	public Quaternion rotation;
	public Transform parent { get; private set; }

	public Transform GetChild (int index) => children [index];

	public void SetParent (Transform newParent, bool worldPositionStays = true) {
		parent?.children.Remove (this);
		parent = newParent;
		newParent?.children.Add (this);
	}

	public IEnumerator GetEnumerator () => children.ToArray ().GetEnumerator ();
}

public struct Vector3 {
	public float x, y, z;

	public Vector3 (float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 operator / (Vector3 v, float d) => new Vector3 (v.x / d, v.y / d, v.z / d);
}

public struct Quaternion {
}

public class AudioClip : Object {
	public float[] data;
	public int frequency;
	public float length => (float) data.Length / frequency;
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public float volume = 1, pitch = 1;
	bool playing;
	float startTime;

	public bool isPlaying => playing && clip != null && Time.time - startTime < clip.length;

	public void Play () {
		playing = true;
		startTime = Time.time;
	}

	public void Stop () => playing = false;

	public void GetOutputData (float[] samples, int channel) {
		Array.Clear (samples);
		if (!isPlaying)
			return;
		int at = (int) ((Time.time - startTime) * clip.frequency);
		for (int i = 0; i < samples.Length && at + i < clip.data.Length; i++)
			samples [i] = clip.data [at + i] * volume;
	}
}

public class Animation : Behaviour {
	public bool isPlaying;

	public void Play () => isPlaying = true;
	/// <summary>
	/// The name is ignored, unlike Unity, which plays the named clip.
	/// </summary>
	public void Play (string animation) => Play ();
	public void Stop () => isPlaying = false;
	public void Stop (string animation) => Stop ();
}

public class Animator : Behaviour {
}

public class Light : Behaviour {
	public float intensity;
}

public class MeshCollider : Component {
	public bool convex;
}

public class Rigidbody : Component {
	public RigidbodyConstraints constraints;
	public float mass;
}

[Flags]
public enum RigidbodyConstraints {
	FreezePositionZ = 1, FreezeRotationX = 2, FreezeRotationY = 4
}

public static class Time {
	public static float deltaTime = .02f, timeScale = 1, time;
}

public static class Mathf {
	public static float Sqrt (float f) => (float) Math.Sqrt (f);
}

public static class Application {
	public static void Quit () => Engine.quit = true;
}
