/*
 * Turns the object to match each rendering camera's rotation, keeping its starting local rotation
 * as an offset.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {

    public Quaternion BaseRotation;

    void Awake () {
        BaseRotation = transform.localRotation;
    }
	
	void OnWillRenderObject () {
        var cam = Camera.current;
        transform.rotation = cam.transform.rotation * BaseRotation;
	}
}
