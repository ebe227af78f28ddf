/*
 * Gives each T one lazily found instance: Instance caches the first T found in the scene, or else
 * adds a new T to a new GameObject.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : Component
{
	private static T _instance;
	private static readonly object _lock = new object ();

	public static T Instance {
		get {
			if (_instance == null) {
				lock (_lock) {
					_instance = FindObjectOfType<T> ();

					if (_instance == null) {
						GameObject g = new GameObject ();
						_instance = g.AddComponent<T> ();
						
					}
					
				}
			}
			return _instance;
		}
	}

}
