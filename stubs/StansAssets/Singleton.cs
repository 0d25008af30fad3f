// Stand-in for the Stan's Assets singleton base (SA.Common.Pattern): the scene's T, else a new
// object holding one.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = (T)FindObjectOfType (typeof(T));
					if (instance == null)
						instance = new GameObject (typeof(T).Name).AddComponent<T> ();
				}
				return instance;
			}
		}
	}
}
