using UnityEngine;

public class RotTest : MonoBehaviour {
	float angle;
	public float m_fSpeed = 10.0f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		angle += m_fSpeed * Time.deltaTime;

		// EulerAngles takes radians, so m_fSpeed is radians per second around the Z axis.
		this.transform.localRotation = Quaternion.EulerAngles(0, 0, angle);
	}
}
