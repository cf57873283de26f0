using UnityEngine;

public class TitleEndEventListener : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Public entry point that only prints a log line.
	/// </summary>
	public void TitleEndEvent()
	{
		print("TitleEndEvent");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
