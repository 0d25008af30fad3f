using UnityEngine;

/// <summary>
/// Base of the game's controllers: Instance is the scene's one T, found once and kept while it
/// lives.
/// </summary>
public class JaldeRexSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));
			}
			return instance;
		}
	}
}
