/*
 * Spins its object about the local z axis at 90 degrees per second, after other updates.
 */
using UnityEngine;

public class Flabellum : MonoBehaviour {
    private Transform mTran;

    private const int RotateSpeed = 90;

	// Use this for initialization
	void Start () {
        mTran = transform;
	}
	
    /* 旋转 */
	void LateUpdate(){
        mTran.Rotate(Vector3.forward, RotateSpeed*Time.deltaTime, Space.Self);
	}
}
