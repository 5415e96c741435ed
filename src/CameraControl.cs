/*
 * Orbits the camera around `target` only while a touch that began in the middle strip of the
 * screen is held. `Update` arms and disarms `CamButtonDown` from touch phases. `LateUpdate` turns
 * mouse axis deltas into accumulated yaw and pitch and places the camera on a rotated offset from
 * the target. `Start` places the camera once through `CameraSetup`, which uses `myTransform` as
 * cached by `Awake`.
 */
using UnityEngine;

[System.Serializable]
public class CameraControl : MonoBehaviour {
	
	public Transform target;
	public float distance;
	public float height;
	public Transform myTransform;
	public float xSpeed = 150.0f;
	public float ySpeed = 120.0f;
    int yMinLimit = 10;
    int yMaxLimit = 80;
    float x;
	float y;
    bool CamButtonDown;
	public Quaternion rotation;
	public Vector3 position;
	public int currentRotationAngle;
    public int currentHeight;
    public Quaternion currentRotation;
    public int wantedHeight;
    public int wantedRotationAngle;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    public bool steering;
	public PlayerCar_Script player;
	
	public void  Awake() {
		myTransform = transform;
	}
	
	public void  Start (){
		CamButtonDown = false;
        steering = false;
		if (target == null)
			return;
		CameraSetup();
		player =GetComponent("PlayerCar_Script") as PlayerCar_Script;
	}
	
	public void  Update (){
		foreach (Touch touch in Input.touches){
            if (touch.phase == TouchPhase.Began){
			// Strip covers 35% to 65% of the width over the full height; on a 1280-wide screen
			// that is x 448 to 832.
			Rect middleStrip = new Rect(Screen.width*0.35f,0,Screen.width*0.3f,Screen.height);
			// Touch y counts from the bottom, so it is flipped to the top-left origin that `Rect`
			// uses here.
			Vector2 touchPosition = new Vector2(touch.position.x,Screen.height-touch.position.y);
			
			// With several touches beginning in one frame, the last one processed decides the
			// state.
			if (middleStrip.Contains(touchPosition))
			    CamButtonDown = true;
			else
				CamButtonDown = false;
			}
			
			// Any touch ending disarms the camera, even one that began outside the strip.
			if (touch.phase == TouchPhase.Ended)
				CamButtonDown = false;
		}
		
	}
	
	/// <summary>
	/// Moves the camera only while armed and PlayerCar_Script.cameraTouch is true. Pitch stays
	/// between 10 and 80 degrees, with the camera 9 up and 20 back from the target in the rotated
	/// frame.
	/// </summary>
	public void  LateUpdate (){
			if (target != null && CamButtonDown)
			{
				if(PlayerCar_Script.cameraTouch == true)
				{
				// A mouse X delta of 1 with `xSpeed` 150 adds 3 degrees of yaw.
				x += Input.GetAxis ("Mouse X") * xSpeed * 0.02f;
				y -= Input.GetAxis ("Mouse Y") * ySpeed * 0.02f;
			
			   y = ClampAngle (y, yMinLimit, yMaxLimit);
				
				rotation = Quaternion.Euler (y, x, 0);
				position = rotation *new  Vector3 (0, 9, -20) + target.position;
				
				myTransform.rotation = rotation;
				myTransform.position = position ;
				}
			}	
	}
	
	public void  CameraSetup (){
		// Offsets use the camera's own axes: 17 units behind and 15 above the target, then it
		// turns to face it.
		myTransform.position = target.position + transform.forward*-17 + transform.up*15;
	myTransform.LookAt(target);
	}

	/// <summary>
	/// Wraps by one turn only when past ±360, then clamps; 400 becomes 40, and 370 becomes 10.
	/// </summary>
	public static float  ClampAngle ( float angle ,   float min ,   float max  ){
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
