using UnityEngine;

/// <summary>
/// Stage operations below are empty and do nothing when called.
/// </summary>
public class StageNetworkLayer : MonoBehaviour 
{
	public void CrateStage()
	{

	}

	public void DeleteStage()
	{

	}

	public void UpdateStage()
	{

	}
	public void GetAllStage()
	{

	}
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
