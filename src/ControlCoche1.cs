/*
 * Drives a four-wheel car built on Unity WheelColliders. Move is the public input entry point: it
 * copies each collider's pose onto its wheel mesh, clamps the inputs, steers the front pair
 * (rueda1, rueda2) and passes throttle and brake to ApplyDrive. FixedUpdate adds speed-squared
 * downforce, sets drag from speed, derives engine RPM from the front wheels and the current gear,
 * lets ShiftGears pick a gear, and sets the audio pitch. A trigger tagged "Zonafrenada" raises
 * off, which stops ApplyDrive and holds frenada brake torque on all wheels until the car leaves
 * it. Start caches the rigidbody and thisTransform that FixedUpdate and CurrentSpeed depend on.
 */
using UnityEngine;

public class ControlCoche1 : MonoBehaviour
{

	/// <summary>
	/// Cached in Start; ApplyDownForce and CurrentSpeed read it.
	/// </summary>
	private Rigidbody _rigybody;

	/// <summary>
	/// Its localPosition, relative to com's parent, becomes the rigidbody's center of mass in
	/// Start.
	/// </summary>
	public Transform com;
	/// <summary>
	/// Speed in km/h, rewritten each FixedUpdate as m/s times 3.6.
	/// </summary>
	public float velocidad;
	public WheelCollider rueda1;
	public WheelCollider rueda2;
	public WheelCollider rueda3;
	public WheelCollider rueda4;
	public Transform meshrueda1;
	public Transform meshrueda2;
	public Transform meshrueda3;
	public Transform meshrueda4;
	/// <summary>
	/// Indexed by CurrentGear: scales wheel rpm into engine rpm and engine torque into wheel
	/// torque, so it must be non-empty and CurrentGear must stay in range.
	/// </summary>
	public float[] GearRatio;
	public int CurrentGear;
	public float EngineTorke;
	public float marchaAtrasTorke;
	public float maxEngineRPM;
	public float minEngineRpm;
	/// <summary>
	/// Its sign follows wheel spin, so rolling backwards gives a negative value; the pitch code
	/// takes Mathf.Abs for that reason.
	/// </summary>
	public float engineRPM;
	public float topEngineRPM;
	public float volante;
	public float frenoMano;
	public float frenada;
	public float frenada2;
	public float force;
	public float downForce;
	public Transform thisTransform;

	/// <summary>
	/// True only between entering and leaving a "Zonafrenada" trigger.
	/// </summary>
	private bool off;

	[SerializeField] private float m_Topspeed = 350;
	public float freno = 1500;
	public float maxgiro = 20;

	public bool Skidding { get; private set; }

	public float BrakeInput { get; private set; }

	/// <summary>
	/// Returns volante, which after Move holds degrees, not the clamped -1..1 input.
	/// </summary>
	public float CurrentSteerAngle { get { return volante; } }

	public float CurrentSpeed {
		// Converts m/s to mph: 10 m/s reads about 22.4.
		get{ return _rigybody.velocity.magnitude * 2.23693629f; }
	}

	public float MaxSpeed {
		get{ return m_Topspeed; }
	}

	public float Revs { get; private set; }

	public float acelerador { get; private set; }

	// Use this for initialization
	private void Start ()
	{
		_rigybody = GetComponent<Rigidbody> ();
		_rigybody.centerOfMass = com.localPosition;
		thisTransform = transform;
	}

	private void FixedUpdate ()
	{
		ApplyDownForce ();

		velocidad = GetComponent<Rigidbody> ().velocity.magnitude * 3.6f;
		// Drag grows linearly with speed: 50 m/s gives 0.1.
		_rigybody.drag = GetComponent<Rigidbody> ().velocity.magnitude / 500;

		// Front rpm 300 and 500 with ratio 3 gives 400 * 3 = 1200.
		engineRPM = (rueda1.rpm + rueda2.rpm) / 2 * GearRatio [CurrentGear];
		ShiftGears ();
		// Pitch starts at 0.6 when stopped; 3500 of 7000 max RPM gives 1.1, and anything above 2
		// is capped below.
		GetComponent<AudioSource> ().pitch = Mathf.Abs (engineRPM / maxEngineRPM) + 0.6f;
		if (GetComponent<AudioSource> ().pitch > 2) {
			GetComponent<AudioSource> ().pitch = 2;
		}
	}

	private void ShiftGears ()
	{
		// Upshift takes the first index, from 0 up, whose ratio brings rueda1's rpm under the
		// maximum; with ratios {4,2,1}, max 6000 and rueda1 at 2000, index 0 gives 8000 and index
		// 1 gives 4000, so gear 1. With no match the gear stays.
		if (engineRPM >= maxEngineRPM) {
			int gearUp = CurrentGear;

			for (int i = 0; i < GearRatio.Length; i++) {
				if (rueda1.rpm * GearRatio [i] < maxEngineRPM) {
					gearUp = i;
					break;
				}
			}

			CurrentGear = gearUp;
		}

		// Downshift scans from the last index down and takes the first ratio that lifts rueda1's
		// rpm above the minimum; with no match the gear stays.
		if (engineRPM <= minEngineRpm) {
			int gearDown = CurrentGear;

			for (int i = GearRatio.Length - 1; i >= 0; i--) {
				if (rueda1.rpm * GearRatio [i] > minEngineRpm) {
					gearDown = i;
					break;
				}
			}

			CurrentGear = gearDown;
		}

	}


	public void Move (float steering, float accel, float footbrake, float handbrake)
	{


		Quaternion quat;
		Vector3 position;
		// Meshes follow the colliders only when Move runs.
		rueda1.GetWorldPose (out position, out quat);
		meshrueda1.position = position;
		meshrueda1.rotation = quat;

		rueda2.GetWorldPose (out position, out quat);
		meshrueda2.position = position;
		meshrueda2.rotation = quat;

		rueda3.GetWorldPose (out position, out quat);
		meshrueda3.position = position;
		meshrueda3.rotation = quat;

		rueda4.GetWorldPose (out position, out quat);
		meshrueda4.position = position;
		meshrueda4.rotation = quat;

		//Limitadores para el volante,acelerador,freno de mano y la direccion en Y
		volante = Mathf.Clamp (steering, -1, 1);
		// accel is overwritten with its clamped value so ApplyDrive receives 0..1; footbrake is
		// not clamped.
		acelerador = accel = Mathf.Clamp (accel, 0, 1);
		frenoMano = Mathf.Clamp (handbrake, 0, 1);
		steering = Mathf.Clamp (steering, -1, 1);
		// Steering 0.5 with maxgiro 20 gives 10 degrees on the front wheels.
		volante = steering * maxgiro;
		rueda1.steerAngle = volante;
		rueda2.steerAngle = volante;

		//Motor
		ApplyDrive (accel, footbrake);

	}


	private void ApplyDrive (float accel, float footbrake)
	{
		//Marchas y tracccion
		float thrustTorque;


		// All four wheels get the same torque, scaled by accel; off cuts it. Outside a braking
		// zone the foot brake works on all four wheels and the handbrake on the rear pair, with
		// freno at full input.
		if (off == false) {
			// EngineTorke 300, ratio 3 and accel 0.5 give 450 on each wheel.
			thrustTorque = EngineTorke * GearRatio [CurrentGear] * accel;
			rueda1.motorTorque = thrustTorque;
			rueda2.motorTorque = thrustTorque;
			rueda3.motorTorque = thrustTorque;
			rueda4.motorTorque = thrustTorque;
			rueda1.brakeTorque = freno * footbrake;
			rueda2.brakeTorque = freno * footbrake;
			// Rear wheels brake with whichever input is larger, foot or hand.
			rueda3.brakeTorque = freno * Mathf.Max (footbrake, frenoMano);
			rueda4.brakeTorque = freno * Mathf.Max (footbrake, frenoMano);
		} else if (off == true) {
			// Brake torque is left as the trigger set it, so frenada keeps acting inside the zone.
			thrustTorque = 0;
			rueda1.motorTorque = 0;
			rueda2.motorTorque = 0;
			rueda3.motorTorque = 0;
			rueda4.motorTorque = 0;
		}
	}



	private void ApplyDownForce ()
	{
		// Grows with speed squared: downForce 2 at 10 m/s gives 200.
		force = downForce * _rigybody.velocity.sqrMagnitude;
		_rigybody.AddForceAtPosition (force * -thisTransform.up, thisTransform.position);
	}


	private void OnTriggerEnter (Collider other)
	{

		// Setting off first stops ApplyDrive from overwriting these brake values.
		if (other.tag == "Zonafrenada") {
			off = true;
			rueda1.brakeTorque = frenada;
			rueda2.brakeTorque = frenada;
			rueda3.brakeTorque = frenada;
			rueda4.brakeTorque = frenada;
			Debug.Log (rueda1.brakeTorque);
		}

	}


	private void OnTriggerExit (Collider other)
	{

		// Brakes drop to zero; the next ApplyDrive call restores foot and handbrake torque.
		if (other.tag == "Zonafrenada") {
			off = false;
			rueda1.brakeTorque = 0;
			rueda2.brakeTorque = 0;
			rueda3.brakeTorque = 0;
			rueda4.brakeTorque = 0;
		}

	}

	
}
