using UnityEngine;

/// <summary>
/// One instance of T: the object already in the loaded scenes, or a new "(Singleton) T" object kept
/// across scene loads. Init runs once, from Awake or from the first Instance, with the instance set.
/// </summary>
public abstract class MonobehavourSingleton<T> : MonoBehaviour where T : MonobehavourSingleton<T>
{
	private static T _instance;
	private bool isInitialized;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<T> ();
				if (_instance == null) {
					var singletonObject = new GameObject ("(Singleton) " + typeof(T).Name);
					DontDestroyOnLoad (singletonObject);
					_instance = singletonObject.AddComponent<T> ();
				}
			}
			_instance.RunInit ();
			return _instance;
		}
	}

	protected void Awake ()
	{
		if (_instance == null)
			_instance = (T)this;
		RunInit ();
	}

	private void RunInit ()
	{
		if (isInitialized)
			return;
		isInitialized = true;
		Init ();
	}

	protected abstract void Init ();
}
