using UnityEngine;

/// <summary>
/// Temporary script for camera follow for vehicle.
/// Script use for asset only!
/// This script instead of CameraController.js from "Standart Assets" folder.
/// </summary>
public class CameraController_for_asset : MonoBehaviour 
{
	//скорость разворота камеры за направлением движения объекта
	public float cameraSpeed = 1;
	//GameObject для отслеживания
	public GameObject FollowObject;
	//дистанция между камерой и объектом в спокойном состоянии
	public float distance;
	//горизонтальный угол камеры
	public float horizAngle;
	//вертикальный угол камеры
	public float verticAngle;
	//скорость объекта, выше которой камера разворачивается за ним
	public float turnSpeed;
	//рабочая дистанция
	private float operatingDistance;
	//дополнительный угол при вращении курсора
	private float additionalHoriz = 0;
	//слои для ограничения зума камеры
	public LayerMask RaycastLayers;
	//Направление камеры
	private Vector3 direction = Vector3.back;
	
	void Start () 
	{
		operatingDistance = distance;
		direction = FollowObject.transform.rotation * Vector3.back;
	}
	
	
	void Update () 
	{				
		
		//устанавливаем позицию для отслеживания
		Vector3 targetPosition = FollowObject.transform.position;
		//Направлем камеру при разгоне
		if (FollowObject.rigidbody.velocity.magnitude > turnSpeed)
		{
			// Flattened before normalizing so that vertical motion does not tilt the follow
			// direction.
			Vector3 backDirection = -FollowObject.rigidbody.velocity;
			backDirection.y = 0;
			backDirection = backDirection.normalized;
			// Lerp moves the camera direction toward the reversed horizontal velocity, so the
			// camera swings behind the vehicle only above turnSpeed.
			direction = Vector3.Lerp(direction, backDirection, Time.deltaTime * cameraSpeed);
		}
		
	
		// Устанавливаем позицию камеры и поворачиваем
		getCamera().transform.position 
			= trackerPosition(targetPosition, operatingDistance,verticAngle,horizAngle + additionalHoriz);
		turnAToB3D(getCamera().transform,targetPosition,1);
	}
	
	public void turnCamera(float angle)
	{		
		// Extra angle only grows while under 20 or shrinks while above -20; one step can overshoot
		// the limit by up to one angle.
		if ((additionalHoriz < 20 && angle > 0) 
		    || (additionalHoriz > -20 && angle < 0) )
		{
			additionalHoriz += angle;
		}
		
	}
	
	private Vector3 trackerPosition(Vector3 targetPosition,float distance, float angleV, float angleH)
	{
		// The horizontal angle turns the direction about the vertical axis.
		Vector3 dir = Quaternion.Euler(0, angleH, 0) * direction;
		// Sets the height component from the vertical angle in approximate radians; with direction
		// unit length, 30 degrees gives y of about 0.48 before renormalizing.
		dir.y = Mathf.Atan(3.14f*angleV/180);
		dir = dir.normalized;
	
		// The camera sits distance units from the target along the tilted direction.
		return  targetPosition + dir * distance ;
	}
	/// <summary>
	/// Если камера Unity вернуть объект Unity
	/// </summary>
	public Camera getCamera()
	{
		return gameObject.camera;
	}
	
	
	public static bool turnAToB3D(Transform aObjectTransform, Vector3 bPosition, float value) 
	{
		Vector3 desiredDirection = (bPosition - aObjectTransform.position).normalized;
		Quaternion desiredRotation = Quaternion.LookRotation (desiredDirection, Vector3.up);
		
		Quaternion oldRotation = aObjectTransform.rotation;
		aObjectTransform.rotation = Quaternion.Slerp(aObjectTransform.rotation, desiredRotation, value);
		
		// True when this call did not rotate the transform at all.
		return Quaternion.Angle(aObjectTransform.rotation, oldRotation) == 0;
		
	}
	

	
}
