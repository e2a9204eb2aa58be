using UnityEngine;
/// <summary>
/// Keeps this object alive across scene loads once Start has run.
/// </summary>
public class Persist : MonoBehaviour 
{	
	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad(this);
	}
}
