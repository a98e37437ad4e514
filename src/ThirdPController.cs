/*
 * Moves a CharacterController each frame from InputManager input. Update probes the ground below,
 * slides the character off steep slopes, then runs movement smoothing, gravity, jumping, flying,
 * animation flags, energy use and tilt. It builds one velocity and passes it to controller.Move.
 * The CollisionFlags that Move returns are stored, so the grounded and side checks made earlier in
 * the next frame see the previous frame's contacts. Flight hovers at flyingHeight above the probed
 * ground once its rise peaks, running and flying drain HealthEnergy.energy, and jumps, landings
 * and flights are announced through SendMessage.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterController))]
public class ThirdPController : MonoBehaviour {

    public enum CharacterState
    {
        Idle = 0,
        Walking = 1,
        Running = 2,
        Jumping = 3,
        Flying = 4,
    }
	
    public float mouseSensitivity = 0.5f;
    public float RunningEnergy = 0.5f;
    public float FlyinEnergy = 2f;
    public float walkSpeed = 2.0f;
    public float runSpeed = 6.0f;
    public float inAirControlAcceleration = 3.0f;
    public float gravity = 20.0f;
    public float rotateSpeed = 500.0f;
    public float jumpHeight = 0.5f;
    /// <summary>
    /// Child "lookat", found in Start, eased around in front of the character as the model's look
    /// target.
    /// </summary>
    Transform LOOKAT;
    public Transform leftHand;
    public Transform rightHand;
	
    /// <summary>
    /// Scale of the sideways drift that horizontal mouse input adds while sprinting.
    /// </summary>
    public float drigtForce = 15.0f;
	
    float speedSmoothing = 10.0f;
    float lastJumpTime = -1.0f;
    /// <summary>
    /// Starts far in the past so that no jump is buffered on the first frames.
    /// </summary>
    float lastJumpButtonTime = -10.0f;
    float jumpRepeatTime = 0.05f;
    float jumpTimeout = 0.15f;
    [HideInInspector]
    public float v;
    [HideInInspector]
    public float h;
    Vector3 rot = Vector3.zero;
    float verticalSpeed;
    float moveSpeed;

    [HideInInspector]
    public CharacterState _characterState;
    CollisionFlags collisionFlags;
    bool jumping = false;
    bool jumpingReachedApex = false;
	
    float katRot;
	
    public float flyingSpeed = 10f;
    public float flyingHeight = 3f;
    float lastFlyTime = -1.0f;
    float flyRepeatTime = 0.05f;
    bool flying = false;
    bool flyingReachedApex = false;
	
    [HideInInspector]
    public bool canRun = true;
    bool canFly = true;
	
    private float lockCameraTimer = 0.0f;
    private bool isMoving = false;
	
    private Animator animators;
    CharacterController controller;
    private HealthEnergy healthenergy;
    Transform model;
    bool Losucieka;

    public ParticleEmitter dym;
    RaycastHit Flyhit;
	
    private float flyhitDistance;

    private GameObject p;
    private float groundLerp;
    /// <summary>
    /// Base speeds copied from walkSpeed and runSpeed in Start. Slopes scale the live speeds down,
    /// restoreSpeed copies these back, and WaterDmg lowers and raises them by its SlowValue.
    /// </summary>
    public float realWalkSpeed;
    public float realRunSpeed;
	
    /// <summary>
    /// When true, slope sliding, sprint drift and smoke handling are all skipped.
    /// </summary>
    public bool bUciekinier;

    public Vector3 steepVector;

    //--------------------------------------------

    Vector3 inAirVelocity = Vector3.zero;

    public bool isControllable = true;

    /// <summary>
    /// Scales the descent speed while a flight hovers above flyingHeight.
    /// </summary>
    public float PredkoscOpadania = 0.3f;

    /// <summary>
    /// True for 0.5 s during Slizg, replacing normal steering with a forward push.
    /// </summary>
    private bool slizg;

    void Start() {
        realRunSpeed = runSpeed;
        realWalkSpeed = walkSpeed;
        controller = GetComponent<CharacterController>();
        healthenergy = GetComponent<HealthEnergy>();
        animators = GetComponent<Animator>();
        // A LosUcieka component lets jump presses register even while isControllable is false.
        Losucieka = (GetComponent<LosUcieka>() != null);
        model = transform.Find("model");
        LOOKAT = transform.Find("lookat");

        Transform d = transform.Find("dym");

        if (d)
            dym = d.particleEmitter;
    }

    void restoreSpeed ()
    {
        walkSpeed = realWalkSpeed;
        runSpeed = realRunSpeed;
    }

    void Update()
    {

        // Casts 10 units down from 0.2 above the pivot, against layer mask 2048 only; the hit
        // feeds both the slope check and the hover height. A miss counts as flat ground 10 below.
        if (!Physics.Raycast(transform.position + new Vector3(0,0.2f,0), new Vector3(0, -1,0), out Flyhit,10,2048)) {
            Flyhit.normal = Vector3.up;
            Flyhit.distance = 10;
        }

        if (!bUciekinier && !IsJumping())
        {
            steepVector = Flyhit.normal;

            
			// A normal with y under 0.8 (steeper than about 37 degrees) blocks jumping, pushes the
			// character with SimpleMove along the normal's horizontal direction, and cuts both
			// speeds by 10% per frame. For example, runSpeed 6 falls to about 2.09 after 10 such
			// frames; flatter ground restores it.
			if (steepVector.y < 0.8f)
            {
                InputManager.bjump = false;
				controller.SimpleMove(new Vector3 (steepVector.x*4,-steepVector.y*5,steepVector.z*4));
				walkSpeed*=0.9f;
				runSpeed*=0.9f;
            }
            else
				restoreSpeed();
        }

        if (InputManager.bjump && (isControllable || Losucieka)) {
            // Only the press time is recorded; ApplyJumping jumps if the character is grounded
            // within jumpTimeout (0.15 s) of it, so a slightly early press still counts.
            lastJumpButtonTime = Time.time;
        }



        UpdateSmoothedMovementDirection();

        ApplyGravity();

        ApplyJumping();

        // ApplyFlying toggles, so a call made while already flying ends the flight.
        if (InputManager.bfly && canFly) {
            if (isControllable && !jumping && !IsColliding())
                ApplyFlying();
        }
        else if (!canFly || !isControllable)
            StopFlying();
			
        ApplyAnimations();

        EnergyHeatlh();

        RotateWhileRun();

        if (flying) {
            RotateWhileFly();
        }

		Vector3 driftForceVec = Vector3.zero;
		
        if (!bUciekinier) {
			// Sprinting forward on foot cancels strafing and turns horizontal mouse into drift:
			// mouse 0.4 with drigtForce 15 gives 0.4 / 4 × 15 = 1.5 units/s toward
			// -transform.right.
			if (InputManager.bsprint && !flying && !jumping && v > 0) {
                 h = 0f;
				if (InputManager.HorizontalMouse != 0) {
					driftForceVec = (-transform.right * InputManager.HorizontalMouse / 4)
                        * drigtForce;
				}
				
				if (dym) {
					// Smoke emits once moveSpeed is within 1 of runSpeed.
					if (runSpeed - moveSpeed < 1f)
                        dym.emit = true;
					else
                        dym.emit = false;
				}
			} else {
				if (dym)
                    dym.emit = false;

			}
		}
        
		
		Vector3 driving = Vector3.zero;
		
        if (slizg) {
            driving = transform.forward * 10 + new Vector3 (0, verticalSpeed, 0) + inAirVelocity;
        } else {
            if (flying) {
                driving = (transform.right * walkSpeed * h + transform.forward * moveSpeed + new Vector3 (0, verticalSpeed, 0)
				           + driftForceVec);
            }
            else {
                // moveSpeed is a magnitude, so on foot the sign of v decides forward or back; in
                // flight the forward term has no sign and always points forward.
                driving = (transform.right * walkSpeed * h + transform.forward * moveSpeed * Mathf.Sign(v) + new Vector3 (0, verticalSpeed, 0)
				           + inAirVelocity + driftForceVec);
            }
        }
		
		// The terms above are per second; scaling turns them into this frame's displacement.
		driving *= Time.smoothDeltaTime;
		
		collisionFlags = controller.Move(driving);
		
		
		// Rotate the character
        if (isControllable) {
			// Turns by mouse × mouseSensitivity × rotateSpeed degrees this frame, e.g. 0.1 × 0.5 ×
			// 500 = 25.
			transform.Rotate(Vector3.up, InputManager.HorizontalMouse * mouseSensitivity * rotateSpeed);
		}
		
        if (isControllable && !flying) {
            // LOOKAT moves 20% of the way each frame toward (10h + 0.2, 0, 10v + 1); with no input
            // that target is just ahead of the model.
            LOOKAT.transform.localPosition = Vector3.Lerp(LOOKAT.transform.localPosition, new Vector3 (10 * h + 0.2f, 0, 10 * v + 1f), 0.2f);
            model.transform.LookAt(LOOKAT);
        }

        if (IsGroundedBad()) {
            inAirVelocity = Vector3.zero;

            // Landing is ignored until 0.1 s after the last jump press, so contact right after
            // takeoff does not end the jump.
            if (jumping && Time.time - lastJumpButtonTime > 0.1f) {
                jumping = false;
                jumpingReachedApex = false;
                SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Marks the apex once vertical speed stops rising. While grounded or past a flight's apex,
    /// vertical speed comes from the gap between Flyhit.distance and flyingHeight; otherwise
    /// gravity accumulates.
    /// </summary>
    void ApplyGravity() {
        if (jumping && !jumpingReachedApex && verticalSpeed <= 0.0) {
            jumpingReachedApex = true;
            SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
        }
        if(flying && !flyingReachedApex && verticalSpeed <= 0.0)
        {
            flyingReachedApex = true;
        }
		
        if (IsGroundedBad() || flyingReachedApex) {
			
			
            flyhitDistance = Flyhit.distance;

            if (flyhitDistance == flyingHeight) {
                verticalSpeed = 0;
            } else if (flyhitDistance < flyingHeight && flying && flyingReachedApex) {
                // With flyingHeight 3, a distance of 2 gives sqrt(2 × 1 × 20) ≈ 6.32 up, and a
                // distance of 5 gives -0.3 × sqrt(2 × 2 × 20) ≈ -2.68; on the ground without
                // flight it stays 0.
                verticalSpeed = CalculateJumpVerticalSpeed (flyingHeight - flyhitDistance);
            } else if (flyhitDistance > flyingHeight && flying && flyingReachedApex) {
                verticalSpeed = -PredkoscOpadania * CalculateJumpVerticalSpeed (flyhitDistance - flyingHeight);
            } else {
                verticalSpeed = 0;
            }
        } else {
            if (!flying || !flyingReachedApex)
                verticalSpeed -= gravity * Time.deltaTime;
        }
    }
	
    void ApplyJumping() {
        // A buffered press within jumpTimeout starts a jump only from raw ground contact and only
        // when not already jumping.
        if (IsGroundedBad() && (!jumping) && Time.time < lastJumpButtonTime + jumpTimeout) {
            verticalSpeed = CalculateJumpVerticalSpeed (jumpHeight);
            jumping = true;
            SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
        }
    }	
	
    /// <summary>
    /// Starts a flight from the ground at the launch speed for flyingHeight, or ends a flight in
    /// progress; DidFly and EndFly announce each change.
    /// </summary>
    void ApplyFlying() {
        if(!flying && !jumping && IsGroundedBad())
        {
            verticalSpeed = CalculateJumpVerticalSpeed(flyingHeight);
            flying = true;
            SendMessage("DidFly", SendMessageOptions.DontRequireReceiver);
        }
        else if(flying)
        {
            flying = false;
            flyingReachedApex = false;
            SendMessage("EndFly", SendMessageOptions.DontRequireReceiver);
        }
    }


    void StopFlying() {
        // The flying check means repeated calls send EndFly only once.
        if (flying) {
            flying = false;
            flyingReachedApex = false;
            SendMessage("EndFly", SendMessageOptions.DontRequireReceiver);

        }
    }
    float CalculateJumpVerticalSpeed (float targetJumpHeight) {

        // The speed v = sqrt(2hg) that gravity brings to rest after climbing h; jumpHeight 0.5 and
        // gravity 20 give sqrt(20) ≈ 4.47.
        return Mathf.Sqrt (2 * targetJumpHeight * gravity);
    }
	
    /// <summary>
    /// Reads steering only while controllable, so h and v otherwise keep their last values;
    /// SetControl zeroes them. It then sets _characterState and eases moveSpeed toward a target.
    /// </summary>
    void UpdateSmoothedMovementDirection() {
        var grounded = IsGrounded();
        
        Vector3 cameraDirection = transform.forward;
        cameraDirection.y = 0;
        cameraDirection = cameraDirection.normalized;
        
        if (isControllable)
        {
            h = InputManager.HorizontalSteer;
            v = InputManager.VerticalSteer;          
        }
         
        bool wasMoving = isMoving;
        isMoving = Mathf.Abs (h) > 0.1 || Mathf.Abs (v) > 0.1;
        
        // forward is flattened and normalized, so this vector's length equals |v| and is capped at
        // 1 below.
        Vector3 targetDirection = v * cameraDirection;



        if (grounded)
        {
            // At 60 fps this is about 0.167, so moveSpeed closes roughly a sixth of the gap each
            // frame.
            var smoothness = speedSmoothing * Time.deltaTime;
            var targetMoveSpeed = Mathf.Min(targetDirection.magnitude, 1.0f);
             _characterState = CharacterState.Idle;

            if (InputManager.bsprint && canRun && v > 0)
            {
                if (v != 0 || h != 0)
                {
                    // An object named "SuperLosUcieka" sprints at walk speed and in the Walking
                    // state.
                    if (gameObject.name != "SuperLosUcieka")
                    {
                        targetMoveSpeed *= runSpeed;

                        _characterState = CharacterState.Running;
                    }
                    else
                    {
                        targetMoveSpeed *= walkSpeed;
                        _characterState = CharacterState.Walking;
                    }
                }
                else
                {
                    _characterState = CharacterState.Idle;
                }

            }
            else
            {
                if (v != 0 || h != 0)
                {
                    targetMoveSpeed *= walkSpeed;
                    _characterState = CharacterState.Walking;
                }
            }

            moveSpeed = Mathf.Lerp (moveSpeed, targetMoveSpeed, smoothness);
        }
        else
        {
            if(flying)
            {
				_characterState = CharacterState.Flying;
	            moveSpeed = Mathf.Lerp(moveSpeed,flyingSpeed,speedSmoothing * Time.deltaTime);
	            
                // Side or ground contact ends a flight at once, with EndFlyNow instead of EndFly.
                if(IsColliding() || IsGroundedBad())
                {
	                flying = false;
	                flyingReachedApex = false;
		            SendMessage("EndFlyNow", SendMessageOptions.DontRequireReceiver);
	            }
            }
            else
            {
                if (jumping) {
                    lockCameraTimer = 0.0f;
                }
	            	
	            if (isMoving)
                {

                }
            }
            
            if(isControllable)
            {
                // In the air this adds half of moveSpeed along the input direction, e.g. moveSpeed
                // 6 with v 1 moves forward at 6 + 3 = 9 units/s.
                inAirVelocity = targetDirection.normalized * moveSpeed * 0.5f;          
            }
        }

    }

    /// <summary>
    /// Sets run and walk from _characterState, ground from the 0.5 s grounded grace, and groundbad
    /// from raw contact.
    /// </summary>
    void ApplyAnimations() {

        animators.run = _characterState == CharacterState.Running;
        animators.walk = _characterState == CharacterState.Walking;
        animators.ground = IsGrounded();
        animators.groundbad = IsGroundedBad();

   

    }

    bool IsGrounded() {
        // The grace keeps ground speed and animation through contacts lost for under 0.5 s.
        if (IsGroundedBad())
            groundLerp = Time.time;
					
        return (Time.time - groundLerp < 0.5f);
    }

    bool IsGroundedBad() {
        return ((collisionFlags & CollisionFlags.Below) != 0);
    }
    bool IsColliding() {
        return ((collisionFlags & CollisionFlags.Sides) != 0);
    }
    public bool IsJumping() {
        return jumping;
    }
    public bool IsMoving() {
        return isMoving;
    }
    public bool IsMovingBackwards() {
        return v < -0.1;
    }
    public float GetLockCameraTimer() {
        return lockCameraTimer;
    }
    /// <summary>
    /// h and v are zeroed because input stops being read once control is removed.
    /// </summary>
    public void SetControl(bool b) {
		
        isControllable = b;
        v = h = 0f;
    }
    /// <summary>
    /// Tilts the model around z toward ±2 × 15 / 0.5 = ±60 degrees while turning, then eases back
    /// toward 0 every frame. With both 20% steps, a held turn settles at 0.16 / 0.36 × 60 ≈ 26.7
    /// degrees.
    /// </summary>
    void RotateWhileRun ()
    {
		float katMax = 15f;

        if (InputManager.HorizontalMouse != 0 && isControllable && isMoving) {
            if (InputManager.HorizontalMouse < 0) {
                pochyleniee = Vector3.Lerp (pochyleniee, new Vector3(0,0,2* katMax/mouseSensitivity),0.2f);
            } else if (InputManager.HorizontalMouse > 0) {
                pochyleniee = Vector3.Lerp (pochyleniee, new Vector3(0,0,-2* katMax/mouseSensitivity),0.2f);
            }
        }

        pochyleniee = Vector3.Lerp (pochyleniee, new Vector3(0,0,0),0.2f);
        model.localRotation = Quaternion.Euler (pochyleniee);

    }

    /// <summary>
    /// Same tilt driven by h; the return to level runs only while controllable, so tilt holds
    /// otherwise.
    /// </summary>
    void RotateWhileFly ()
    {
        float katMax = 15f;
        if (h != 0) {
            if (h <  0) {
                pochyleniee = Vector3.Lerp (pochyleniee, new Vector3(0,0,2* katMax/mouseSensitivity),0.2f);
            } else if (h > 0) {
                pochyleniee = Vector3.Lerp (pochyleniee, new Vector3(0,0,-2* katMax/mouseSensitivity),0.2f);
            }
		}

        if (isControllable) {
            pochyleniee = Vector3.Lerp (pochyleniee, new Vector3(0,0,0),0.2f);
        } 
        model.localRotation = Quaternion.Euler (pochyleniee);

    }



    private Vector3 pochyleniee = Vector3.zero;

    /// <summary>
    /// With defaults, running drains 1 / 0.5 = 2 energy per second and flying drains 2 per second,
    /// plus 5 more per second when running without control. Dropping below 0 clamps energy and
    /// disables both until energy exceeds 1 while controllable.
    /// </summary>
    void EnergyHeatlh()
    {

        float energy = healthenergy.energy;

        if (_characterState == CharacterState.Running)
            energy -= Time.deltaTime / RunningEnergy;

        if (_characterState == CharacterState.Flying)
            energy -= Time.deltaTime * FlyinEnergy;

        if (_characterState == CharacterState.Running && !isControllable)
            energy -= Time.deltaTime * 5;

        if (energy < 0)
        {
            canRun = false;
            canFly = false;
            energy = 0;
        }
        if(!canRun || !canFly)
        {
            if (energy > 1 && isControllable)
                canFly = canRun = true;
        }


        healthenergy.energy = energy;
        
    }

    /// <summary>
    /// Must be run with StartCoroutine; for 0.5 s Update drives forward at 10 units/s plus vertical
    /// speed and inAirVelocity.
    /// </summary>
    public IEnumerator Slizg() {
        slizg = true;
        yield return new WaitForSeconds(0.5f);
        slizg = false;
    }
}
