using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;


[RequireComponent(typeof(Rigidbody))] //Requires that a rigidbody be attached to this object
public class DW_BoatController : MonoBehaviour {			//Class declaration

	//General
	public bool canControl = true;
	public Transform body;
	private Rigidbody rigid;
	/// <summary>
	/// RequireComponent guarantees a Rigidbody, which is fetched on first use.
	/// </summary>
	public Rigidbody Rigid
	{
		get
		{
			if (rigid == null)
			{
				rigid = gameObject.GetComponent<Rigidbody>();
			}

			return rigid;
		}
	}
		//The rigidbody of this object
	public Vector3 currentOldRotation;			//Last rotation within the allowed tilt
	public Vector3 currentPosition;
	public float currentVelocityValue;
	public float speedPercent;
	public float maxMovementSpeedVelocityOffset = 5.0f;
	public float maxRigidbodyVelocity;
		
	//Control Variables
	public float MovementSpeed = 1400.0f;			//Current movement speed of the boat
	public float motodir;				//Location of the movement input, used for calculations
	public float ctrldir;				//Location of the controller input, used for calculations
	public bool onBrakeState;

	//Hit Environment:
	public float deathHitRelativeVelocity = 10;
	public Vector2 boatNormalPositionHeighLimit = new Vector2(-3f, 0.25f);
	private float brakeAdvance;

	//Sound
	public float minHitSoundSpeed = 2.0f;
	public AudioSource motosound;					//the boat's operational sound
			
	//Advanced:
	public float movementSpeedMax = 100.0f;          //Max speed MovementSpeed can reach
	public float backwardSpeedMaxScale = 0.5f;
	public float moveAddSpeed = 10.0f;				//How fast the MovementSpeed value is adjusted each second
	public float RotationSpeed = 20.0f;				//Multiplier for the rate of rotation, does not affect decelleration rate
	public float minRoatationMoveSpeed = 1f;
	public float onBrakeMotorScale = 1f;
	public float normalBrakeTorqueMotorScale = 1f;
	public float maxPitch = 1.5f;
	public float lowPitch = 0.5f;
	public float addPitchSpeed = 1f;
	public float resetSpeedTime;
	public Vector2 startLiftLimit;
	public Vector3 soundVolumnConfigure = new Vector3(0.8f, 1.2f, 2f);  //x:minSoundVolum; y:MaxSoundVolum; z: addingSpeed
	public float maxAngleOffsetWithUp = 45f;


	public ParticleSystem[] waterWaveTrail;
	public float[] waterWavTrailStartSpeed = { -0.6f, -0.6f};
	public ParticleSystem waterWaveBack;

	public ParticleEmitter[] fireDusts;


	void Awake ()										//Called when the object is setup, before the scene is initialized
	{
		body = transform;
	}

	void Start () {										//Called just before this object is used for the first time
		if (motosound != null)							//If motosound is availible
		{
			var mixVol = PersistentAudioSettings.MixerVolume;

			if (mixVol != 0 || mixVol == null)
			{
				motosound.Play ();							//Play the sound in the Start() function
				motosound.pitch = 0.0f;						//and mute it right away to make the volume fade in when influenced by input
			}
		}
	}

	void Update ()										//Called every frame
	{
		if (canControl)
		{
			ctrldir = CrossPlatformInputManager.GetAxis("Horizontal");	//ctrldir equals the keyboard or joystick turn input
			motodir = CrossPlatformInputManager.GetAxis("Vertical");	//motodir equals the keyboard or joystick movement input
			onBrakeState = CrossPlatformInputManager.GetButton("Jump");
		}
		else
		{
			// Without control the brake is forced on, so speed, pitch and volume decay to zero.
			ctrldir = 0f;
			motodir = 0f;
			onBrakeState = true;
		}
		if (motosound != null && TimeManager.scale == 0)					//If the game time is stopped
		{
			motosound.volume = 0.0f;					//Volume will always be 0.0f, supressing the sound
		}

		// Holding the brake overrides any throttle input.
		if(!Mathf.Approximately(motodir, 0f) && !onBrakeState)	//If input value is not 0
		{
			currentVelocityValue = Rigid.velocity.magnitude;

			if(motodir > 0.0f)
			{
				if(MovementSpeed <= movementSpeedMax)           //Adds or subtracts from MovementSpeed value when there is input
				{
					MovementSpeed += motodir * moveAddSpeed * Time.deltaTime;
				}
				// If the target speed runs far ahead of the real speed while the hull is almost
				// stopped, restart from the offset so thrust builds again from a small value. With
				// offset 5, a target of 40 at rest drops to 5.
				if(MovementSpeed - currentVelocityValue > maxMovementSpeedVelocityOffset)
				{
					if (Rigid.velocity.magnitude < 0.01f)
					{
						MovementSpeed = maxMovementSpeedVelocityOffset;
					}
				}

				// Above the cap the target is eased back at a fifth of the climb rate, so it
				// hovers near the cap rather than being clamped. With defaults it climbs 10 per
				// second below 100 and falls 2 per second above.
				if (MovementSpeed >= movementSpeedMax)           //Adds or subtracts from MovementSpeed value when there is input
				{
					MovementSpeed -= motodir * moveAddSpeed * 0.2f * Time.deltaTime;
				}
				if (motosound != null)
				{
					if (motosound.pitch < maxPitch)
					{
						motosound.pitch += addPitchSpeed * Time.deltaTime;
					}
					else
					{
						motosound.pitch -= addPitchSpeed * 0.2f * Time.deltaTime;
					}

					motosound.volume = Mathf.MoveTowards(motosound.volume, soundVolumnConfigure.x, soundVolumnConfigure.z * Time.deltaTime);
				}
			}

			if(motodir < 0.0f)
			{
				// The reverse cap is movementSpeedMax times backwardSpeedMaxScale, which is -50
				// with the defaults.
				if (MovementSpeed >= -movementSpeedMax * backwardSpeedMaxScale)           //Adds or subtracts from MovementSpeed value when there is input
				{
					MovementSpeed += motodir * moveAddSpeed * Time.deltaTime;
				}
				if (-MovementSpeed - Rigid.velocity.magnitude > maxMovementSpeedVelocityOffset)
				{
					if (Rigid.velocity.magnitude < 0.01f)
					{
						MovementSpeed = -maxMovementSpeedVelocityOffset;
					}
				}

				// motodir is negative here, so subtracting it raises MovementSpeed back toward the
				// reverse cap.
				if (MovementSpeed <= -movementSpeedMax * backwardSpeedMaxScale)           //Adds or subtracts from MovementSpeed value when there is input
				{
					MovementSpeed -= motodir * moveAddSpeed * 0.2f * Time.deltaTime;
				}
				if (motosound != null)
				{
					if (motosound.pitch > lowPitch)
					{
						motosound.pitch -= addPitchSpeed * Time.deltaTime;
					}
					else
					{
						motosound.pitch = lowPitch;
					}

					motosound.volume = Mathf.MoveTowards(motosound.volume, soundVolumnConfigure.y, soundVolumnConfigure.z * Time.deltaTime);
				}
			}

		}
		else
		{
			if (onBrakeState)
			{
				// Braking adds onBrakeMotorScale to the decay rate. With both scales at 1 the rate
				// doubles, so MovementSpeed falls 20 per second instead of 10.
				brakeAdvance = normalBrakeTorqueMotorScale + onBrakeMotorScale;
				if (Rigid.velocity.magnitude > minRoatationMoveSpeed)
				{
					// VelocityChange ignores mass, and the push opposes the current velocity only
					// while it exceeds minRoatationMoveSpeed.
					Rigid.AddForce(-Rigid.velocity.normalized * onBrakeMotorScale * moveAddSpeed * Time.deltaTime, ForceMode.VelocityChange);
				}

			}
			else
			{
				brakeAdvance = normalBrakeTorqueMotorScale;
			}
			MovementSpeed = Mathf.MoveTowards(MovementSpeed, 0, moveAddSpeed * Time.deltaTime * brakeAdvance);
			if (motosound != null)
			{
				motosound.pitch = Mathf.MoveTowards(motosound.pitch, 0, addPitchSpeed * Time.deltaTime * brakeAdvance);
				motosound.volume = Mathf.MoveTowards(motosound.volume, 0, soundVolumnConfigure.z * Time.deltaTime * brakeAdvance);
			}
		}

		// Thrust applies only while the hull is below the height limit, and forward is flattened
		// so no vertical force is added.
		if (body.position.y < boatNormalPositionHeighLimit.y)
		{
			Vector3 forwardMovement = new Vector3(body.forward.x, 0, body.forward.z) * MovementSpeed;
			Rigid.AddForce(forwardMovement * Time.deltaTime, ForceMode.VelocityChange);           //Actual movement addition
		}

		// Past the tilt limit the hull snaps back to the last rotation that was within it.
		if(Vector3.Angle(body.up, Vector3.up) >= maxAngleOffsetWithUp)
		{
			body.rotation = Quaternion.Euler(currentOldRotation);
		}
		else
		{
			currentOldRotation = body.rotation.eulerAngles;
		}

		if (Mathf.Abs(Rigid.velocity.magnitude) < 0.1f || body.position.y > 0.25f)
		{
			for(int i = 0; i < waterWaveTrail.Length; i++)
			{
				waterWaveTrail[i].startSpeed = 0f;
				waterWaveTrail[i].emissionRate = 0f;
			}
			waterWaveBack.startSpeed = 0f;
			waterWaveBack.emissionRate = 0f;

		}
		else
		{
			// The sign follows MovementSpeed, so it is negative in reverse. A speed of 50 with the
			// default cap gives 0.5.
			speedPercent = MovementSpeed / movementSpeedMax;
			if (MovementSpeed > 0f)
			{
				for(int i = 0; i < waterWaveTrail.Length; i++)
				{
					if(waterWaveTrail[i].isStopped)
					{
						waterWaveTrail[i].Play();
					}
					waterWaveTrail[i].startLifetime = startLiftLimit.x - Mathf.Abs(speedPercent) * startLiftLimit.y;
					// waterWavTrailStartSpeed is indexed alongside waterWaveTrail and needs at
					// least as many entries.
					waterWaveTrail[i].startSpeed = waterWavTrailStartSpeed [i] * Mathf.Abs(speedPercent);
					waterWaveTrail[i].emissionRate = waterWaveTrail[i].maxParticles * Mathf.Abs(speedPercent);
				}
			}
			else
			{
				if (waterWaveBack.isStopped)
				{
					waterWaveBack.Play();
				}
				waterWaveBack.startLifetime = startLiftLimit.x - Mathf.Abs(speedPercent) * startLiftLimit.y;
				waterWaveBack.startSpeed = 2 * Mathf.Abs(speedPercent);
				waterWaveBack.emissionRate = waterWaveBack.maxParticles * Mathf.Abs(speedPercent);
			}
		}

		// Mathf.Sign flips steering in reverse. Off the water the turn rate drops to a quarter.
		if (Mathf.Abs(MovementSpeed) > minRoatationMoveSpeed)
		{
			if (body.position.y < boatNormalPositionHeighLimit.y)
			{
				Rigid.AddTorque(0, Mathf.Sign(MovementSpeed) * ctrldir * RotationSpeed * Time.deltaTime, 0, ForceMode.VelocityChange);		//Rotates the boat
			}
			else
			{
				Rigid.AddTorque(0, Mathf.Sign(MovementSpeed) * ctrldir * RotationSpeed * 0.25f * Time.deltaTime, 0, ForceMode.VelocityChange);		//Rotates the boat
			}
		}

		if (fireDusts != null)
		{
			if (Mathf.Abs(MovementSpeed) < minRoatationMoveSpeed)
			{
				SetFireDustsState(false);
			}
			else
			{
				// Emission is twice the absolute speed, so a speed of 20 gives 40.
				SetFireDustsState(true, Mathf.Abs(MovementSpeed) * 2, Mathf.Abs(MovementSpeed) * 2);
			}
		}

	}

	void SetFireDustsState(bool emitFlag, float maxEmission = 0f, float minEMission = 0f)
	{
		for (int i = 0; i < fireDusts.Length; i++)
		{
			fireDusts[i].maxEmission = maxEmission;
			fireDusts[i].minEmission = minEMission;
		}
	}
}                                                       //End of class
