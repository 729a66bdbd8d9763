/*
 * Rotates the object from mouse movement each frame. Yaw follows Mouse X, and pitch follows Mouse
 * Y, clamped between minimumY and maximumY. The axes field picks whether one or both apply.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {
	
	// Mouse sensitivity
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	
	// Min/Max camera view limit
	public float minimumX = -360F;
	public float maximumX = 360F;
	public float minimumY = -60F;
	public float maximumY = 60F;
	
	/// <summary>
	/// Pitch is kept here rather than read back from localEulerAngles.x, because Unity reports that
	/// angle in 0 to 360. A tilt of -10 would read as 350 and break the clamp.
	/// </summary>
	float rotationY = 0F;
	
	//Set it to MouseX and MouseY to rotate
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public enum RotationAxes{
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
 	
	void Update () {
		if (axes == RotationAxes.MouseXAndY){
			float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
			
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}else if (axes == RotationAxes.MouseX){
			transform.Rotate(0,Input.GetAxis("Mouse X") * sensitivityX, 0);
		}else{
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY,transform.localEulerAngles.y, 0);
		}
	}
	
	void Start (){
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
}
