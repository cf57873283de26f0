/*
 * A serializable MonoBehaviour that holds a label, a reset time, an index and a list of help
 * strings.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HelpTextManager : MonoBehaviour 
{
	UILabel helpLabel;
	float resetTime;
	bool isInit = false;
	int txtIndex = 0;
	List<string> helpTexts = new List<string>();
			
	public void InitGUI()
	{
	}
	
	void Start()
	{
		
		
	}
	
	void Update()
	{

	}
	
}
