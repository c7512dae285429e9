/*
 * Keeps one instance alive across scene loads, and resets the OnlyFirstPlay preference to 0 when
 * the application quits.
 */
using UnityEngine;

public class CheckQuitOnFirstPlay : MonoBehaviour {

	public static CheckQuitOnFirstPlay Instance;

	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("OnlyFirstPlay",0);
		PlayerPrefs.Save();
	}

	void Awake () 
	{
		if (Instance == null) 
		{
			Init ();
		}
		else 
			Destroy (gameObject);
	}

	void Init()
	{
		Instance = this;
		DontDestroyOnLoad(this);
	}
}
