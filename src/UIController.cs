using UnityEngine;

public class UIController : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	/// <summary>
	/// Application.Quit has no effect inside the editor.
	/// </summary>
	public void Exit()
	{
		Debug.Log("Exit Requested");
		Application.Quit();
	}
}
