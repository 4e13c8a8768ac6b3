using UnityEngine;

namespace Inutil {
	/// <summary>
	/// Instance is the live T of the scene, found on first use, and null once it is gone.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = FindObjectOfType<T>();
				}
				return instance;
			}
		}
	}
}
