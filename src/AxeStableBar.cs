using UnityEngine;
/// <summary>
/// Применение внешних сил для симуляции поведения задней оси на 3-х колёсных транспортных средствах
/// </summary>
public class AxeStableBar : MonoBehaviour 
{
	
	/// <summary>
	/// Я не уверен, что этот скрипт подходит для поворота колёс "Аккермана", 
	/// поэтому одинаковые настройки колёс слева и справа
	/// </summary>
	public WheelCollider wheelLeft;
	public WheelCollider wheelRight;
	public GameObject steerObject;
	//Базисные значения
	private float _baseSideWayExtremumLeft = 0f, _baseSideWayExtremumRight = 0f;
	/// <summary>
	/// Использовать обратное вращение. Некоторые нейминги моделей устанавливают ось, по котоорой следует вращать колесо, в отрицательное значение.
	/// </summary>
	public bool reverseWheelRotation;
	//Мощность момента силы внешнего давления, которую надо передавать на коллайдеры
	
	private float antiRoll;
	//Объекты колёс
	public GameObject wheelLeftObject;
	private float wheelLeftInitY, wheelInitSteerAngle;
	private Quaternion wheelInitQuatLeft;
	public GameObject wheelRightObject;
	private float wheelRightInitY;
	private Quaternion wheelInitQuatRight;
	
	private float rotationLeft, rotationRight;
	private Vector3 rotationVector = new Vector3(1,0,0);
	private Quaternion initSteerQuat;
	//Фактор изменения трения колёс при разносе (skidding)
	public float WheelSkiddingFactor = 0.7f;
	
	//Центр масс (для более плавного поведения)
	public Transform NewCenterOfMass;
	
	//Для отладки
	public bool log = false;
	
	
	// Use this for initialization
	void Start () 
	{
		//Установить центр масс
		if (NewCenterOfMass) {
			// Local offset is scaled by the object's scale because centerOfMass is given in
			// rigidbody space.
			rigidbody.centerOfMass = new Vector3 (NewCenterOfMass.localPosition.x * transform.localScale.x, NewCenterOfMass.localPosition.y * transform.localScale.y, NewCenterOfMass.localPosition.z * transform.localScale.z);
		}
		
		//Установка сил, передаваемых противоположным колёсам
		antiRoll = wheelLeft.suspensionSpring.spring + wheelRight.suspensionSpring.spring;
		
		//Базы колёс
		if (wheelLeftObject!=null){
			// The base friction is captured once so that skidding can scale from it and restore it
			// without compounding.
			wheelInitSteerAngle = wheelLeft.steerAngle;
			wheelInitQuatLeft = wheelLeftObject.transform.localRotation;
			wheelLeftInitY = wheelLeftObject.transform.localPosition.y;
			_baseSideWayExtremumLeft = wheelLeft.sidewaysFriction.extremumValue;
		}
		if (wheelRightObject!=null){
			wheelInitQuatRight = wheelRightObject.transform.localRotation;
			wheelRightInitY = wheelRightObject.transform.localPosition.y;
			_baseSideWayExtremumRight = wheelRight.sidewaysFriction.extremumValue;
		}
		//Базисные углы поворота рулевой колонки и колёс
		if (steerObject != null) {
			initSteerQuat = steerObject.transform.localRotation;
		}
	
	}
	
	
	void FixedUpdate () 
	{
		float leftTravel = 1, rightTravel = 1;
		
		//Вычисление поворотов: передние колёса
		rotationLeft = Mathf.Repeat (rotationLeft - wheelLeft.rpm / 60 * 360 * Time.deltaTime * (reverseWheelRotation ? -1 : 1), 360);
		rotationRight = Mathf.Repeat (rotationRight - wheelRight.rpm / 60 * 360 * Time.deltaTime * (reverseWheelRotation ? -1 : 1), 360);
		//Применение поворотов
		if (steerObject == null) 
		{
			// Without a steering object the wheel meshes carry the steer angle themselves.
			if (wheelLeftObject != null) wheelLeftObject.transform.localRotation = Quaternion.Euler(rotationLeft,wheelLeft.steerAngle,0);
			if (wheelRightObject != null) wheelRightObject.transform.localRotation = Quaternion.Euler(rotationRight,wheelRight.steerAngle,0);
		}
		else
		{
			if (wheelLeftObject != null) wheelLeftObject.transform.localRotation = Quaternion.Euler(rotationLeft,0,0);
			if (wheelRightObject != null) wheelRightObject.transform.localRotation = Quaternion.Euler(rotationRight,0,0);
			// Only the left collider's steer angle drives the steering object, so both wheels are
			// expected to steer alike.
			steerObject.transform.localRotation = initSteerQuat * Quaternion.Euler (0, 0, wheelLeft.steerAngle);
			
		}
		
		
		// Обработка coлайдера и движение объекта левого колеса
		WheelHit hit;
		float travelLen = wheelLeft.suspensionDistance;
		bool leftIsGrounded = wheelLeft.GetGroundHit (out hit);		
		if (leftIsGrounded)
		{
			// Compression measured from the contact point in the collider's space; the result is
			// how far the wheel hangs below the collider minus its radius.
			travelLen = -wheelLeft.transform.InverseTransformPoint(hit.point).y - wheelLeft.radius;
			// Fraction of suspension travel used, 0 at full compression and 1 at full extension;
			// an airborne wheel keeps 1.
			leftTravel = travelLen / wheelLeft.suspensionDistance;
			
			//Было скольжение?
			UpdateWheelSidewayFriction(hit, wheelLeft, _baseSideWayExtremumLeft);
			
		} 
		if (wheelLeftObject != null) 
		{
			wheelLeftObject.transform.localPosition = new Vector3(wheelLeftObject.transform.localPosition.x, wheelLeftInitY - travelLen, wheelLeftObject.transform.localPosition.z);
		}
		
		// Обработка coлайдера и движение объекта правого колеса
		travelLen = wheelRight.suspensionDistance;
		bool rightIsGrounded = wheelRight.GetGroundHit (out hit);		
		if (rightIsGrounded)
		{
			travelLen = -wheelRight.transform.InverseTransformPoint(hit.point).y - wheelRight.radius;
			rightTravel = travelLen / wheelRight.suspensionDistance;
			
			//Было скольжение?
			UpdateWheelSidewayFriction(hit, wheelRight, _baseSideWayExtremumRight);
		} 
		if (wheelRightObject != null) 
		{
			wheelRightObject.transform.localPosition = new Vector3(wheelRightObject.transform.localPosition.x, wheelRightInitY - travelLen, wheelRightObject.transform.localPosition.z);
		}	
		
		//Период внешнего давления
		float antiRollScaler = (leftTravel-rightTravel) * antiRoll;
		
		
		//Если лево на земле, применить силу давления
		if (leftIsGrounded) 
		{
			// Pushes the more extended side down and the other side up by the same amount, which
			// resists body roll across the axle.
			rigidbody.AddForceAtPosition(wheelLeft.transform.up * -antiRollScaler,wheelLeft.transform.position);
		}
		//Если право - применить
		if (rightIsGrounded) 
		{
			rigidbody.AddForceAtPosition(wheelRight.transform.up * antiRollScaler,wheelRight.transform.position);			
		}
	}
	
	/// <summary>
	/// Friction is rebuilt from the stored base each time, so repeated skidding frames do not keep
	/// lowering it. Slip of exactly 0.1 leaves the curve unchanged.
	/// </summary>
	void UpdateWheelSidewayFriction(WheelHit hit, WheelCollider wheel, float baseValue)
	{
		//Проверяем скольжение и устанавливаем уменьшенный коэффициент поворота колёс
		if (hit.sidewaysSlip > .1f || hit.sidewaysSlip < -.1f) {
			WheelFrictionCurve sidewaysFriction = wheel.sidewaysFriction;
			// A factor of 0.7 lowers the sideways peak to 70% of the base.
			sidewaysFriction.extremumValue = baseValue * WheelSkiddingFactor;
			// WheelFrictionCurve is a struct, so the modified copy must be assigned back to take
			// effect.
			wheel.sidewaysFriction = sidewaysFriction;
		} else if (hit.sidewaysSlip < .1f)
		{
			//Восстанавливаем
			WheelFrictionCurve sidewaysFriction = wheel.sidewaysFriction;
			sidewaysFriction.extremumValue = baseValue;
			wheel.sidewaysFriction = sidewaysFriction;
		}
	}
}
