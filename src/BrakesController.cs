using UnityEngine;

public class BrakesController : MonoBehaviour {
	//Массив задних тормозных колёс
	public WheelCollider[] BrakeWheels;
	
	//Мощность торможения (максимальная)
	public float BrakeTorque;
	
	/// <summary>
	/// Мощность тормоза в процентах (0 - 1)
	/// </summary>
	public void SetBrakeTorque(float brake)
	{
		foreach(WheelCollider wheel in BrakeWheels){
			// brake is a 0..1 fraction; e.g. 0.5 with BrakeTorque 1000 gives 500 on every listed
			// wheel.
			wheel.brakeTorque = BrakeTorque * brake;
		}
	}
}
