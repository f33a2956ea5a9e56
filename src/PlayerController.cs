using UnityEngine;

/// <summary>
/// Drives the bike from button or tilt input, reports wheel-contact changes to the StuntHandler and
/// detects flips from body rotation. crash, crashed and isControllable are static, so every
/// instance shares them, and Start resets them.
/// </summary>
public class PlayerController : MonoBehaviour
{	
	public tk2dSpriteAnimator explosion;
	public StuntHandler stuntHandler;

	//Check for the overall crash state, overides input for stopping Player controls of the game
	public static bool crash = false;
	//Checks wether the player just crashed
	public static bool crashed = false;
	
	//Check whether the playe can influence the game with input - special events let him break away from this rule
	public static bool isControllable = true;
	
	//Set if we want to use accelerometer controls
	public bool usingAccelerometer = false;
	//Wheels and forks for bike movement
	public Rigidbody body;
	public Rigidbody riderBody;
	public Transform frontFork;
	public Transform rearFork;
	public Transform frontWheel;
	public Transform rearWheel;
	public BoxCollider pickupCollider;
	public ParticleSystem dirt;
	
	//Public/editor adjustments
	public float topSpeed = 60f;

	public float acceleration = 60f;
	public float groundLeanStrength = 20f;
	public float inAirRotationStrength = 10f;

	//Handles Flip checks
	protected bool flip = false;
	private CollisionCount frontCollisionCount;

	private CollisionCount rearCollisionCount;
	public CollisionCount playerCollisionCount;
	public CollisionCount rearBottomCollisionSensor;
	public CollisionCount frontBottomCollisionSensor;
	public CollisionCount middleCollisionSensor;
	
	//Sets wether the bike has blown up - prevents the explosion from happening multiple times
	private bool hasBlownUp = false;

	//Use a rotation force when approaching 90 degrees, to keep the bike upright
	public float rotateHelpForce = 15f;

	//Use local vars to make the logic below a little easier to read
	protected RaycastHit hit;
	//checks for the bikes two wheels to tell wether they are touhing the ground
	protected bool onGround = false;
	//true when the rear wheel is on the ground and the front wheel is in the air
	protected bool wheelieActive = false;
	//true when the rear wheel is in the air and the front wheel is on the ground
	protected bool endoActive = false;
	//both tires are un the air
	protected bool inAir = false;
	
	public AudioSource audioSource;
	protected float pitch;
	
	//Direction of Player rotation input
	private float leanValue = 0f;
	//Flags for input detection
	protected bool accelerate, brake;
	
	private bool hasStarted;
	
	private void Start()
	{
		// Start can also be called from ResetToPosition before Unity calls it, so the guard keeps
		// a second CollisionCount from being added to each wheel and the rider.
		if(hasStarted)
			return;
		
		hasStarted = true;
		Input.multiTouchEnabled = true;
		
		audioSource.volume = SoundController.Instance.soundIsMuted ? 0f : 1f;
		
		//Set the global player states
		crash = false;
		crashed = false;
		isControllable = true;
		
		//Get our rigidbodies
		rearWheel.GetComponent<Rigidbody>().maxAngularVelocity = topSpeed;
		frontWheel.GetComponent<Rigidbody>().maxAngularVelocity = topSpeed;
		
		// The contact counters exist only after this point, so any reset before Start would hit
		// null counters.
		frontCollisionCount = frontWheel.gameObject.AddComponent<CollisionCount>();
		rearCollisionCount = rearWheel.gameObject.AddComponent<CollisionCount>();
		// This replaces whatever playerCollisionCount was set to in the editor with a fresh
		// component on the rider.
		playerCollisionCount = riderBody.gameObject.AddComponent<CollisionCount>();
	}

	//Button Input Methods
	public void DidPressGo(bool isDown)
	{
		this.accelerate = isDown;
	}
	
	public void DidPressBrake(bool isDown)
	{
		this.brake = isDown;
	}
	
	public void SetLeanValue(float value)
	{
		// Button lean is ignored while tilt steering is on. The sign is flipped to match the
		// negation applied to accelerometer input.
		if(!usingAccelerometer)
			leanValue = -value;
	}
	
	public void ResetToPosition(Vector3 pos)
	{
		// A reset can come before Unity's own Start, so Start runs here first to create the
		// counters.
		if(!hasStarted)
			Start();
		
		//Zero all physics speeds
		body.rigidbody.velocity = Vector3.zero;
		body.rigidbody.angularVelocity = Vector3.zero;
		
		frontFork.rigidbody.velocity = Vector3.zero;
		frontFork.rigidbody.angularVelocity = Vector3.zero;
		
		rearFork.rigidbody.velocity = Vector3.zero;
		rearFork.rigidbody.angularVelocity = Vector3.zero;
		
		frontWheel.rigidbody.velocity = Vector3.zero;
		frontWheel.rigidbody.angularVelocity = Vector3.zero;
		
		rearWheel.rigidbody.velocity = Vector3.zero;
		rearWheel.rigidbody.angularVelocity = Vector3.zero;
		
		riderBody.rigidbody.velocity = Vector3.zero;
		riderBody.rigidbody.angularVelocity = Vector3.zero;
		
		//Update position
		body.transform.position = pos;
		
		//Reset rotation
		body.transform.rotation = Quaternion.identity;

		//Reset collision counts
		frontCollisionCount.Count = 0;
		rearCollisionCount.Count = 0;
		playerCollisionCount.Count = 0;
		middleCollisionSensor.Count = 0;
		frontBottomCollisionSensor.Count = 0;
		rearBottomCollisionSensor.Count = 0;
	}

	//Updates Controls for players
	private void Update()
	{
		// While not controllable, input, flip scoring and engine pitch are frozen, but the crash
		// latch below still runs.
		if(isControllable)
		{
			UpdateSmartphoneControls();
			CheckForFlipCompletion();
			UpdateEngineSound();
		}
		
		UpdatePlayerJustCrashed();
	}

	/// <summary>
	/// A flip is armed when z rotation passes through the 210–220 band. It is scored when rotation
	/// leaves above 320 as a backflip, or below 30 as a frontflip. Euler z always reads 0–360.
	/// </summary>
	private void CheckForFlipCompletion()
	{
		if(!flip)
		{
            if(body.rotation.eulerAngles.z > 210)
            {
                if(body.rotation.eulerAngles.z < 220)
                {
                    flip = true;
                }
            }
        }
        if(body.rotation.eulerAngles.z > 320 && flip)
        {
            flip = false;
            stuntHandler.AddBackFlip(false);
        }
        if(body.rotation.eulerAngles.z < 30 && flip)
        {
            flip = false;
            stuntHandler.AddBackFlip(true);
        }
    }
	
	public void SetSoundOn(bool soundIsOn)
	{
		audioSource.volume = soundIsOn ? 1f : 0f;
	}
	private void UpdateEngineSound()
	{
		if(accelerate)
        {
            // Example: squared angular velocity 600, acceleration 60 and deltaTime 0.02 give 600 /
            // 60 × 0.04 = 0.4, so pitch is 1.4, inside the 0.5–1.8 clamp.
            pitch = rearWheel.rigidbody.angularVelocity.sqrMagnitude / acceleration;
            pitch *= Time.deltaTime * 2f;
            pitch = Mathf.Clamp(pitch + 1, 0.5f, 1.8f);
        }
        else
        {
            pitch = Mathf.Clamp(pitch - Time.deltaTime * 2f, 0.5f, 1.8f);
        }
		
		// This runs after either branch, so pitch drops by a further 2 × deltaTime every frame
		// before it reaches the AudioSource.
		pitch = Mathf.Clamp(pitch - Time.deltaTime * 2f, 0.5f, 1.8f);
		
		audioSource.pitch = pitch;
	}
	
		
	private void UpdatePlayerJustCrashed()
	{
		// This latches once. crashed stays true, so controls are cut only on the first frame crash
		// is seen, until Start resets both flags.
		if(crash && !crashed)
		{
			isControllable = false;
			crashed = true;
		}
	}
	
	public void FinishedLevel()
	{
		isControllable = false;
	}
	
	private void UpdateSmartphoneControls()
	{
		//On smartphones we can use the accelerometer to change the aircontrols for the Player
		if(usingAccelerometer)
		{
			//Only work in landscape mode
			if(Screen.orientation == ScreenOrientation.LandscapeRight || Screen.orientation == ScreenOrientation.LandscapeLeft)
			{
				// Dead zone: tilts under 0.1 give no lean. Larger tilts are doubled and clamped,
				// so 0.3 gives a lean of -0.6 and 0.5 or more gives full lean.
				if(Mathf.Abs(Input.acceleration.x) < 0.1f)
					leanValue = 0f;
				else
				{
					leanValue = -Mathf.Clamp(Input.acceleration.x * 2f, -1f, 1f);
				}
			}
		}
	}
	
	private void FixedUpdate()
	{
		//In FixedUpdate for better Physics Reactions. Update doesn't predict the world like FixedUpdate
		if(isControllable)
		{
			//Nudge the bike upwards with some force to get over objects
			if((middleCollisionSensor.Count > 0 && rearBottomCollisionSensor.Count > 0) || (middleCollisionSensor.Count > 0 && frontBottomCollisionSensor.Count > 0))
			{
				// When the middle sensor touches along with a bottom sensor, the wheel at the
				// other end gets an upward impulse of 50 × deltaTime. The rear sensor takes
				// priority if both bottoms touch.
				if(rearBottomCollisionSensor.Count > 0)
				{
					frontWheel.rigidbody.AddForce(new Vector3(0, 50 * Time.deltaTime, 0), ForceMode.Impulse);			
				}
				else
				{
					rearWheel.rigidbody.AddForce(new Vector3(0, 50 * Time.deltaTime, 0), ForceMode.Impulse);
				}
			}
			
			//If the rear wheel is in contact with something
			onGround = rearCollisionCount.Count > 0;
			
			//Airtime counter
			bool oldAir = inAir;
			// The StuntHandler is told only on changes, because its Set methods restart warm-up
			// timers and would never finish if called every step.
			inAir = !onGround && frontCollisionCount.Count == 0;
			
			if(inAir != oldAir)
				stuntHandler.SetAirTimeActive(inAir);

			//Start wheelie counter
			bool oldWheelie = wheelieActive;
			// Wheelie means the rear wheel is down and the front is clear. Endo means the rear is
			// clear and the front is down. Together with inAir, at most one of the three is true.
			wheelieActive = onGround && frontCollisionCount.Count == 0;
			
			if(wheelieActive != oldWheelie)
				stuntHandler.SetWheelieActive(wheelieActive, true);
			
			//Start endo counter
			bool oldEndo = endoActive;
			endoActive = (!onGround && frontCollisionCount.Count > 0);
			
			if(endoActive != oldEndo)
				stuntHandler.SetWheelieActive(endoActive, false);

            //If player has pressed accelerate
            if(accelerate)
			{
                // Negative z torque drives forward and positive z brakes. Brake applies only when
                // accelerate is not held.
                frontWheel.rigidbody.AddTorque(new Vector3(0f, 0f, -acceleration * Time.deltaTime), ForceMode.Impulse);
                rearWheel.rigidbody.AddTorque(new Vector3(0f, 0f, -acceleration * Time.deltaTime), ForceMode.Impulse);
				
				if(onGround)
				{
					if(!dirt.isPlaying)
						dirt.Play();
					
					dirt.transform.position = rearWheel.position;
				}
				else
					dirt.Stop();
			}
			else
				dirt.Stop();

            //Otherwise, if player has pressed brake without accelerate
            if(brake && !accelerate)
			{
                frontWheel.rigidbody.AddTorque(new Vector3(0, 0, acceleration * Time.deltaTime), ForceMode.Impulse);
                rearWheel.rigidbody.AddTorque(new Vector3(0, 0, acceleration * Time.deltaTime), ForceMode.Impulse);
			}

            //get the local rotation of the body % 360
            float bodyLocalZ = Mathf.Abs(body.transform.localRotation.eulerAngles.z) % 360;
            //And subtract 360 to get values from -180 to 180
            if (bodyLocalZ > 180)
                bodyLocalZ -= 360;

            //If the bike is within certain rotation limits
            if (bodyLocalZ > -100 && bodyLocalZ < 100)
            {
                //Clamp within the limits
                bodyLocalZ = Mathf.Clamp(bodyLocalZ, -60, 60);
                //Move the bike back towards center
                body.AddTorque(new Vector3(0,0,-bodyLocalZ * rotateHelpForce * Time.deltaTime));
            }
			
			
			//If we are in the air, moving or tilted far maintain control
			if(inAir || (body.rigidbody.velocity.magnitude > 1 || bodyLocalZ < -80 || bodyLocalZ > 80))
			{
				//Apply control based on air presence
				if(!inAir)
				{
					// Lean torque applies only in the air, when moving faster than 1, or when
					// tilted past 80 degrees. Ground and air use separate strengths, both scaled
					// by 100.
					body.AddTorque(new Vector3(0, 0, leanValue * groundLeanStrength * 100 * Time.deltaTime));
				}
				else
				{
					body.AddTorque(new Vector3(0, 0, leanValue * inAirRotationStrength * 100 * Time.deltaTime));
				}
			}
		}
		else
			dirt.Stop();
	}
	
	/// <summary>
	/// hasBlownUp is private and set only here, so the explosion, vibration and forces happen at
	/// most once per instance.
	/// </summary>
	public void BlowUpBike()
	{
		if(hasBlownUp)
			return;
		
		Handheld.Vibrate();
		
		isControllable = false;
		
		hasBlownUp = true;
		// The explosion keeps its own z, so its draw depth is unchanged.
		explosion.transform.position = new Vector3(body.transform.position.x, body.transform.position.y, explosion.transform.position.z);
		explosion.transform.rotation = body.transform.rotation;		
		explosion.gameObject.SetActive(true);
		explosion.Play();

        float explosionForce = 100;
				
		
		// Removing the joints frees the wheels so each piece flies apart. Freezing X and Y
		// rotation leaves spin only about z.
		Destroy(frontWheel.GetComponent<ConfigurableJoint>());
        Destroy(rearWheel.GetComponent<ConfigurableJoint>());
        Rigidbody rb = frontWheel.GetComponent<Rigidbody>();
		rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		Vector3 direction = rb.transform.position - explosion.transform.position;
        rb.AddForceAtPosition(explosionForce * direction, explosion.transform.position);

        rb = rearWheel.GetComponent<Rigidbody>();
		rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		direction = rb.transform.position - explosion.transform.position;
		rb.AddForceAtPosition(explosionForce * direction, explosion.transform.position);
	
        rb = body.rigidbody;
		rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		direction = body.transform.position - explosion.transform.position;
		// The extra 10 on y adds an upward push to the body on top of the outward one.
		rb.AddForce(explosionForce * (direction + new Vector3(0,10,0)));
	}
}
