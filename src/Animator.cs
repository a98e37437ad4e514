/*
 * Drives a character's legacy Animation component from boolean flags, choosing each frame in
 * Update between jump, fly, fall, idle, run and drawn clips. Start finds the model, three bone
 * transforms and the sound component, and puts locomotion on layer 10, punches, hits and trap
 * clips on layer 11 and landing on layer 12, so higher layers play over lower ones. DidJump,
 * DidLand and DidFly set or clear the jump and fly flags that Update reads. EndFly waits for
 * nearby ground before it clears fly. Punch spends energy, plays a clip, then after half a second
 * hits punchable objects in range and the active cage.
 */
using UnityEngine;
using System.Collections;

class Animator : MonoBehaviour {
	
	// ********** Variablessssss ********** //

	private string idleAnimation 			= "SuperLos_Idle";
	private string runAnimation 			= "SuperLos-Run_new2";
	private string rightPunchAnimation 		= "SuperLos_AtakRightHorns";
	private string bothPunchAnimation 		= "SuperLos_AtakBothHorns";
	private string jumpStart 				= "SuperLos_JumpStart";
	private string jumpUp 					= "SuperLos_JumpUp";
	private string jumpFall					= "SuperLos_JumpFall";
	private string jumpEnd 					= "SuperLos_JumpLand";
	private string flyUp 					= "SuperLos_FlyStart";
	private string flyIdle 					= "SuperLos_FlyLoop";
	private string flyEnd 					= "SuperLos_FlyLanding";
	private string hitBelka 				= "SuperLos_HitBelka";
	private string hitGlazy 				= "SuperLos_HitGlazy";
	private string sidla_catch 				= "Sidla_Catch";
	private string sidla_idle 				= "Sidla_Idle";
	private string sidla_release            = "Sidla_Release";
	private string hitAuto_Left             = "HitAuto_Left";
	private string hitAuto_Right            = "HitAuto_Right";	
	private string smierc					= "SuperLos_DEATH";
	private string drawn                    = "SuperLos_drawn";


	/// <summary>
	/// DidJump sets this and DidLand clears it; while it is true, Update only watches the height to
	/// start the fall clip.
	/// </summary>
	public bool jump;
	public bool run;
	public bool walk;
	public bool jumpingReachedApex;
	private bool landing;
	private bool falling;
	/// <summary>
	/// DidFly sets this; EndFly clears it after landing and EndFlyNow clears it at once. While it
	/// is true, Update only manages the flying sound.
	/// </summary>
	public bool fly;
	/// <summary>
	/// When this is false and the character is neither jumping nor flying, Update plays the fall
	/// clip.
	/// </summary>
	public bool ground;
	/// <summary>
	/// Slady places footprints only when this is true.
	/// </summary>
	public bool groundbad;
	public bool swimming;
	public bool dead				= false;
	public bool drawning			= false;

	public HealthEnergy health;
	public Animation _animation;
	private Transform spine;
	private Transform rightLeg;
	private Transform leftLeg;
	/// <summary>
	/// Height recorded by DidJump and compared with the current height in Update.
	/// </summary>
	private float jumpstartpos;
	/// <summary>
	/// Punch sets this to the punch clip length, and Update lowers it each frame. Ground clips and
	/// new punches are chosen only while it is below zero.
	/// </summary>
	private float punching_timer;
	private SoundsLos sl;
	public GameObject sladKopyta;
	public GameObject kurz;

	private float latanieVolume;
	/// <summary>
	/// Volume read in Start and restored after each fade-out, so the next flight starts at that
	/// level.
	/// </summary>
	private float initialLatanieVolume;
	/// <summary>
	/// True from the first flying frame, so PlayLatanie is called once per flight and the fade-out
	/// runs only after a flight.
	/// </summary>
	private bool soundLatanie;

	// *************************************************** START ******************************************* //

	void Start(){

		dead = false;
		_animation		        = transform.Find("model").GetComponent<Animation>();
		sl                      = GetComponent<SoundsLos>();
		spine                   = transform.Find("model/Root/Hips/Spine");
		rightLeg                = transform.Find("model/Root/Hips/RightUpLeg/RightLeg/RightFoot/RightToeBase");
		leftLeg                 = transform.Find("model/Root/Hips/LeftUpLeg/LeftLeg/LeftFoot/LeftToeBase");

		// layery animacji
		_animation[runAnimation].layer = 10;
		_animation[idleAnimation].layer= 10;
		_animation[jumpStart].layer = 10;
		// The start clip runs at double speed, so the jumpUp clip that DidJump queues after it
		// begins sooner.
		_animation[jumpStart].speed = 2f;
		_animation[jumpUp].layer = 10;
		_animation[jumpFall].layer = 10;
		// Landing sits above every other layer, so it overrides locomotion and punches while it
		// plays.
		_animation[jumpEnd].layer = 12;
		_animation[flyUp].layer = 10;
		_animation[flyIdle].layer = 10;
		_animation[flyEnd].layer = 10;
		_animation[bothPunchAnimation].layer = 11;
		_animation[rightPunchAnimation].layer = 11;
		_animation[hitBelka].layer = 11;
		_animation[hitGlazy].layer = 11;
		_animation[sidla_catch].layer = 11;
		_animation[sidla_idle].layer = 11;
		_animation[sidla_release].layer = 11;
		_animation[hitAuto_Left].layer = 11;
		_animation[hitAuto_Right].layer = 11;

		// On Level4 the drawn clip keeps its default layer.
		if ( Application.loadedLevelName != "Level4" )	
			_animation[drawn].layer		= 10;
		
		initialLatanieVolume			= sl.audio.volume;

	}

	// *************************************************** UPDATE ******************************************* //

	void Update(){
		
		// Nothing runs once dead is set by kill, including the punch timer countdown.
		if ( _animation && !dead ) {
			
			// Jump takes precedence over fly, and both take precedence over ground handling; only
			// one branch runs per frame.
			if (jump) {
				// "jump up"
				if (!falling) {
					// The fall clip starts once the body is more than 2.5 units above the jump
					// start, e.g. 12.6 after starting at 10. Falling stops the crossfade from
					// restarting every frame.
					if (transform.position.y - jumpstartpos > 2.5) {
						_animation.CrossFade(jumpFall);
						falling = true;
					}
				}

			} else if (fly) {
				
				if ( !soundLatanie ){
					sl.PlayLatanie();
				}				
				soundLatanie			= true;
				
			} else {

				// Each frame the volume moves 20% of the way to zero, e.g. 1.0, 0.8, 0.64, 0.512,
				// 0.41, 0.33, 0.26, 0.21, 0.17. At the last value the check below stops the sound.
				if ( soundLatanie ){
					latanieVolume			= sl.audioSource.volume;
					latanieVolume			= Mathf.Lerp( latanieVolume, 0f, 0.2f );
					sl.audioSource.volume	= latanieVolume;
				}

				// This runs on every frame outside jump and flight, so stopping and restoring the
				// volume also happens when no flight sound was fading.
				if ( sl.audioSource.volume < 0.2f ){
					soundLatanie		= false;
					sl.StopLatanie();
					sl.audioSource.volume = initialLatanieVolume;
				}
				
				if( !ground ){
					_animation.CrossFade(jumpFall);
				} else {
					
					// While a punch clip is still running, no ground clip is chosen and no new
					// punch starts.
					if (punching_timer < 0) {
						// Walk is checked before run, so when both are set the slower 0.7 run
						// speed is used.
						if (walk) {

							// While drawning is set, drawn replaces every ground clip and the swim
							// sound is played on each of those frames.
							if ( drawning ){
								sl.PlaySwim();
								_animation.CrossFade(drawn, 0.5f);
							} else {
								_animation[runAnimation].speed = 0.7f;
								_animation.CrossFade(runAnimation, 0.5f);								
							}

							Slady();
						}
						else if (run) {
							
							if ( drawning ){
								sl.PlaySwim();
								_animation.CrossFade(drawn, 0.5f);
							} else {
								_animation[runAnimation].speed = 1.1f;
								_animation.CrossFade(runAnimation, 0.5f);						
							}

							Slady();
						} else {

							if ( drawning ){
								sl.PlaySwim();
								_animation.CrossFade(drawn, 0.5f);
							} else {
								_animation.CrossFade(idleAnimation, 0.5f);
							}
						}

						// Punch sets punching_timer before its first yield. Because of that, this
						// branch is blocked from the next frame onward whenever the energy check
						// passed.
						if ( InputManager.bpunch && !UI.instance.cutScene && !UI.instance.ShowMenu ) {
							StartCoroutine(Punch());
						}
					}
				}
			}

			punching_timer -= Time.deltaTime;
		}
	}

	/// <summary>
	/// The dead check stops a second kill coroutine from restarting the death clip.
	/// </summary>
	public void Smierc(){		
		if(!dead)
		StartCoroutine( kill() );
			
	}
	
	/// <summary>
	/// Sets dead first so Update stops animating at once. On levels other than Bonus it plays the
	/// death clip and, after half a second, disables the player's controller.
	/// </summary>
	public IEnumerator kill(){
		Debug.Log("KILL");
		dead = true;
		
		if (WaterDmg.WaterEffects){
			AudioManager.PlayDrowning( audio );
		}
		
		if (Application.loadedLevelName != "Bonus"){
			// Stopping every clip first keeps layered punch or landing clips from playing over the
			// death clip.
			_animation.Stop();
			_animation.CrossFade(smierc,0.5f);
		}

		yield return new WaitForSeconds(0.5f);
		
		if (Application.loadedLevelName != "Bonus") {
			GameLogic.player.GetComponent<ThirdPController>().enabled = false;
		}

	}

	public void Glazy(){
		_animation.CrossFade(hitGlazy);
	}

	public void Belki(){
		_animation.CrossFade(hitBelka);
	}

	/// <summary>
	/// The catch clip is followed by the queued idle clip. SidlaEnd later crossfades to the release
	/// clip.
	/// </summary>
	public void SidlaStart(){
		_animation.CrossFade(sidla_catch);
		_animation.CrossFadeQueued(sidla_idle);
	}

	public void SidlaEnd(){
		_animation.CrossFade(sidla_release);
	}

	public void AutoHit(bool left){

		if (left)
			_animation.CrossFade(hitAuto_Left);
		else
			_animation.CrossFade(hitAuto_Right);
	}

	// ********** Zakutki animacji ********** //
	
	void DidJump () {
		
		// Stopping everything drops any layered punch or landing clip before the start clip, with
		// jumpUp queued to follow it.
		_animation.Stop();
		_animation.CrossFade(jumpStart);
		_animation.CrossFadeQueued(jumpUp);
		jump = true;
		jumpstartpos = transform.position.y;
	}
	
	void DidLand() {	
		
		// While moving, the landing clip affects only the spine and its children, so the legs keep
		// the run clip. Standing still removes the restriction, and the whole body plays the
		// landing.
		_animation[jumpEnd].AddMixingTransform(spine,true);
		if(run || walk){
		}else{
			_animation[jumpEnd].RemoveMixingTransform(spine);
		}	
		_animation.Play(jumpEnd);
		landing = true;
		Dust();

		if ( !swimming ){
			AudioManager.PlayLadowanie();			
		} else {
			sl.PlaySwim();
		}

		// All jump flags reset in this same call, so Update's ground logic takes over on the next
		// frame.
		jump = false;
		landing = false;
		falling = false;
		jumpingReachedApex = false;
	}
	
	void DidJumpReachApex () {
		jumpingReachedApex = true;
	}

	void Dust(){
		// Each dust object is destroyed after 5 seconds.
		GameObject go = Instantiate( kurz, transform.position, transform.rotation ) as GameObject;
		Destroy( go, 5 );
	}
	
	// ********** FlyAnimations ********** //
	
	void DidFly () {
		
		_animation.Stop();
		_animation.CrossFade(flyUp);
		_animation.CrossFadeQueued(flyIdle);
		fly = true;
	}
	
	/// <summary>
	/// Each frame casts a ray down 10 units that ignores layer 10. Only when the ground is closer
	/// than 1.6 units do the landing clip, the Slizg message and dust follow. With no hit within 10
	/// units, the loop keeps waiting.
	/// </summary>
	public IEnumerator EndFly() {

		while (true) {
			RaycastHit hit;
			if (Physics.Raycast(transform.position, new Vector3(0,-1,0), out hit, 10, ~(1 << 10))) {
				if (hit.distance < 1.6) {
					_animation.CrossFade(flyEnd);
					SendMessage("Slizg", SendMessageOptions.DontRequireReceiver);
					Dust();
					break;
				} else {
					Debug.DrawLine(transform.position, hit.point);
				}
			}
			// Yielding a value waits one frame before casting again.
			yield return true;
		}

		if ( !swimming ){
			AudioManager.PlayLadowanie();			
		} else {
			sl.PlaySwim();
		}

		// Fly stays true for half a second after touchdown, so for that time Update keeps the
		// flight branch and the sound fade-out does not start.
		yield return new WaitForSeconds(0.5f);
		fly = false;
	}

	public void EndFlyNow() {
		_animation.CrossFade(flyEnd);
		fly = false;
	}

	/// <summary>
	/// Which foot prints next; Slady flips it after each print.
	/// </summary>
	bool left;

	void Slady(){
		if (!groundbad) {
			return;
		}
		// Fraction of the current run cycle, e.g. 2.7 s into a 1 s clip gives 2.7, then 0.7 after
		// dropping the whole loops.
		float time = _animation[runAnimation].time / _animation[runAnimation].length;
		time -= (int) time;

		GameObject slad = null;
		
		// A right print comes after 60% of the cycle and a left print in the first 60%,
		// alternating. E.g. at 0.7 with left false, the right foot prints and left becomes true.
		// The next print then waits until the cycle wraps below 0.6.
		if (!left && time > 0.6) {
			slad = (GameObject)Instantiate(sladKopyta, rightLeg.position +  Vector3.up * 0.05f, Quaternion.identity);
			left = !left;
			if (swimming) {
				sl.PlaySwim();
			} else {
				sl.PlayStep();
			}

		} else if(left && time > 0 && time < 0.6){
			slad = (GameObject)Instantiate(sladKopyta, leftLeg.position + Vector3.up * 0.05f, Quaternion.identity);
			left = !left;
			if (swimming) {
				sl.PlaySwim();
			} else {
				sl.PlayStep();
			}
		}

		if (slad != null) {
			// Prints are destroyed after 20 seconds.
			Destroy(slad, 20);
		}

	}

	IEnumerator Punch(){
		// Costs 4 energy and needs more than 4 available, so at exactly 4 nothing happens.
		if (health.energy - 4 > 0) {
			health.ModifyEnergy( -4 );
			// With integer arguments Random.Range excludes 10, so 2, 4, 6 and 8 pick the
			// both-sides clip, four chances in nine.
			if (Random.Range(1, 10) % 2  == 0){
			
				_animation[bothPunchAnimation].AddMixingTransform(spine,true);
				if(run || walk){
				}else{
					_animation[bothPunchAnimation].RemoveMixingTransform(spine);
				}
				_animation.CrossFade(bothPunchAnimation);
				punching_timer = _animation[bothPunchAnimation].length;
			}else{
				_animation[rightPunchAnimation].AddMixingTransform(spine,true);
				if(run ||walk){
				}else{
					_animation[rightPunchAnimation].RemoveMixingTransform(spine);
				}
				_animation.CrossFade(rightPunchAnimation);
				punching_timer = _animation[rightPunchAnimation].length;
			}		
			
			// Hits are checked half a second after the clip starts, not when the punch begins.
			yield return new WaitForSeconds(0.5f);

			var trafil = false;
			foreach (GameObject go in GameLogic.instance.punchAble)
			{
				// Reach is 3 units, or 10 for an object named koparka. The target must also be
				// less than 90 degrees from facing, that is, in front.
				float  dist = 3;

				if (go.name == "koparka") {
					dist = 10;
				}

				if (Vector3.Distance(go.transform.position, transform.position) < dist && Vector3.Angle(transform.forward, go.transform.position - transform.position) < 90) {
					Debug.Log(go.name);
					go.SendMessage("KillMe");					
					sl.PlayPunchHit();
					trafil = true;
				}
			}
				
			// Runs once per punch, whatever the list of punchable objects holds.
			if (Klatka.activeCage >= 0) {
				// A negative activeCage means no cage. Otherwise that cage counts a hit, with no
				// distance or facing check.
				GameLogic.instance.klatki[Klatka.activeCage].WasHitted();
				sl.PlayPunchHit();
			}
			
			// The punch sound plays whether or not anything was hit.
			AudioManager.PlayPunch();

		} 
		
	}
	
}
