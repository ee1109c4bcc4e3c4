using UnityEngine;

/// <summary>
/// A ScriptableObject that serves as a global manager. Instance loads the asset
/// Resources/&lt;TypeName&gt; once, or creates a blank one where there is none; the engine then
/// sends it Awake, Start, OnApplicationPause and OnApplicationQuit as it does a scene object.
/// </summary>
public class SingletonScriptableObject<T> : ScriptableObject where T : SingletonScriptableObject<T>
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Resources.Load<T>(typeof(T).Name);
				if (instance == null)
					instance = CreateInstance<T>();
			}
			return instance;
		}
	}

	public virtual void Awake() { }

	public virtual void Start() { }

	public virtual void OnApplicationPause(bool pauseStatus) { }

	public virtual void OnApplicationQuit() { }
}
