/*
 * Holds a capture resolution and builds timestamped PNG paths under the data folder, e.g.
 * screen_2550x3300_<time>.png.
 */
using UnityEngine;

public class TransCapture : MonoBehaviour {
	public int resWidth = 2550; 
	public int resHeight = 3300;
	
	static public string ScreenShotName(int width, int height) {
		return string.Format(
			"{0}/screen_{1}x{2}_{3}.png", 
			Application.dataPath, 
			width, height, 
			System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}
	
	bool alreadytakehiImage = false;
	
	public void TakeHiResShot() 
	{
		alreadytakehiImage = true;
	}
	
	void LateUpdate() {}
}
