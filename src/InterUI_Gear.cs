/*
 * Spins a UI gear about Z at rotateSpeedZ degrees per second of real time since startup, from its
 * initial angle plus rotateOffsetZ. realtimeSinceStartup keeps it turning even when Time.timeScale
 * is zero.
 */
using UnityEngine;

public class InterUI_Gear : MonoBehaviour {
	public float rotateOffsetZ;
	public float rotateSpeedZ;

	Transform myTransform;
	Vector3 originalValue;
	Vector3 rotateSpeed;
	
	// Use this for initialization
	void Start () {
		myTransform = this.transform;
		
		myTransform.Rotate(new Vector3(0, 0, rotateOffsetZ));
		originalValue = myTransform.localEulerAngles;
		
		rotateSpeed = new Vector3(0, 0, rotateSpeedZ);
	}
	
	// Update is called once per frame
	void Update () {
		myTransform.localEulerAngles = originalValue + (rotateSpeed * Time.realtimeSinceStartup);
	}
}
