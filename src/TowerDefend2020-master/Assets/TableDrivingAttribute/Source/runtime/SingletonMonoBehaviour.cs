using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	// Static variable to store the Singleton instance
	private static T instance;

	// Singleton instance property  
	public static T Instance {
		get { 
			// Finds an existing T in the scene on first use. If there is none, it creates a
			// GameObject named after the type.
			if (instance == null) {
				instance = FindObjectOfType(typeof(T)) as T;
				if (instance == null) {
					instance = new GameObject().AddComponent<T>();
					instance.gameObject.name = instance.GetType().Name;
				}
			  }
			  return instance;
		  }
	}
}
