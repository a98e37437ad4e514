using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LosUcieka2 : MonoBehaviour {

	//speed, Public vars for camera path and distance to target.
	private float speed = 4;
	public float camdist = 8;
	
	
	public Path sciezka;
	public float basespeed = 8;
	ThirdPController controller;
	/// <summary>
	/// Three lanes; the bear can only step one lane per input, so Left to Right passes through
	/// Center.
	/// </summary>
	private enum PathPosition { Left, Center, Right };
	
	Transform target, targetLerp;
	IEnumerator nodes;
	
	//Particle system.
	public ParticleSystem poo;
	
	//Targeting for the camera.
	Vector3 currentPoint;
	PathPosition side;
	Transform cameraPos;
	Vector3 cel;
	bool end, BIEGNIJ;
	float energyrec;
	public float AppleRush = 0.5f;
	public float ObstacleSlow = 1;
	
	public float canrunDist = 8;
	public Transform auto;
	AudioManager audioManager;
	void Awake() {
		//Additional camera system setup
		transform.parent = null;
		// target is an invisible leader that follows the spline at a fixed speed; camera and bear
		// follow it.
		target = new GameObject("TargetU").transform;

	}

	void Start () {

		GameLogic.player = gameObject;
		controller = GetComponent<ThirdPController>();
		//Setting up additional stuff: Enumerator, Targeting, etc.
		side = PathPosition.Center;
		
		// Path.nodes is filled in Path.Awake, so the path must exist before this Start runs.
		nodes = sciezka.nodes.GetEnumerator();
		nodes.MoveNext();
		currentPoint = (Vector3)nodes.Current;
		
		targetLerp = new GameObject("TargetLerp").transform;
		
		
		target.position = GameLogic.player.transform.position;
		target.LookAt(currentPoint);
		targetLerp.position = target.position;
		targetLerp.LookAt(currentPoint);
		//END	
		
		cameraPos = Camera.main.transform;
		
		
		// Starts the bear two units behind the leader, facing the first node.
		transform.position = target.position- (target.forward * 2);
		StartCoroutine("speedUP");

		// Looks the camera up by the name "Main Camera", so renaming that object breaks this line.
		GameObject.Find("Main Camera").GetComponent<TiltShift>().focalPoint = 8;
	}
	
	void Update () {
	
	
	
		//If Player presses Space, sets off a particle system that will be collided with by mysliwy/traper.
		if (Input.GetKeyDown(KeyCode.Space) && gameObject.GetComponent<HealthEnergy>().energy > 0.2f) {
			// Each dropping costs 0.28 energy but only needs more than 0.2, so energy can drop
			// below zero by up to 0.08.
			poo.Emit(10);
			gameObject.GetComponent<HealthEnergy>().ModifyEnergy(-0.28f);
		}
		if (end) {}
		
		//Checks to see if there is no more camera nodes, if so, continue on.
		if (Vector3.Distance (currentPoint, target.position) < 1) {
				// When nodes run out, currentPoint keeps the last node and the leader keeps moving
				// forward.
				if (!nodes.MoveNext())
					{
						controller.v=0;
						end = true;
					}
				else currentPoint = (Vector3)nodes.Current;
				// Smoothly turn towards the current node.
				target.LookAt(Vector3.Lerp(target.position, currentPoint, Time.deltaTime));
			}
		//Player position relative to target is static, so therefore the bear will always be chasing where the camera is going.
		//A static speed that can be altered for "Running Faster" or "Slow it down" game mechanics.
		target.position += target.forward * speed * Time.deltaTime;
		
		//Creates a target for which the player will walk towards.
		targetLerp.position = target.position;
		// Slerp by deltaTime lags the camera rotation behind the leader, softening turns at nodes.
		targetLerp.rotation = Quaternion.Slerp(targetLerp.rotation, target.rotation, Time.deltaTime);
		
		//Camera stuff. Position target and zoom distance.
		cameraPos.position = targetLerp.position - (targetLerp.forward * camdist) + ((Vector3.up * 3) + new Vector3(0,25,0));
		//Lerping to try and make the camera move smoother.
		cameraPos.LookAt(Vector3.Lerp (cameraPos.position, target.position + new Vector3(0,10,0) + (Vector3.up*2), Time.deltaTime * 3));
		
		//Input for Bear Movement: move left or right.
		if (InputManager.left) {
			// Pressing left from Right lands in Center, not Left.
			side = (side == PathPosition.Right) ? PathPosition.Center : PathPosition.Left;
		} else if (InputManager.right) {
			side = (side == PathPosition.Left) ? PathPosition.Center : PathPosition.Right;
		}
		
		switch (side) {
			case PathPosition.Left:
				// The lane offset is the path width szerokosc along the leader's right axis.
				cel = target.position - (target.right * sciezka.szerokosc);
				break;
			case PathPosition.Right:
				cel = target.position + (target.right * sciezka.szerokosc);
				break;
			default:
				cel = target.position;
				break;
		}
		
		LookAt2d (cel); //Moves the player towards the chosen lane (Left,Right,Center)
	}
	
	/// <summary>
	/// Ignores height by copying two's y into one before measuring.
	/// </summary>
	float Dist2d (Vector3 one, Vector3 two) {
		one.y = two.y;
		return Vector3.Distance(one, two);
	}
	
	//Turns the bear towards the given point and moves him towards it.
	void LookAt2d (Vector3 pos) {
		transform.LookAt(pos);
		// Covers a deltaTime fraction of the remaining gap each frame, so the bear eases into a
		// lane and never quite reaches it.
		transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime);
	}
	
	IEnumerator speedUP() {
		
		yield return new WaitForSeconds(1);
		BIEGNIJ = true;
		
	}
	
	//Trigger Enter methods for the Apples and Obstacles.  Apple gives the Player an increase in speed for a few seconds,
	//while the Obstacle forces the Player to slow down for a few seconds.
	void OnTriggerEnter (Collider colider)
	{
		//Collides with Apple and has a method attached that slows him down after 3 seconds.
			if (colider.name == "jablko" && Application.loadedLevelName != "Bonus" && Application.loadedLevelName != "Bonus_menu"){
				// Each apple adds AppleRush and Slow removes it three seconds later, so
				// overlapping apples stack and unwind separately.
				controller.walkSpeed += AppleRush;
				Invoke ("Slow", 3);
			}
		//Collides with Obstacle and has a method attached that speeds him up after 3 seconds.
			InteractionObj interaction = colider.GetComponent<InteractionObj>();
			if (interaction != null && interaction.type == InteractionObj.ObjType.UciekanieObj) {
				// Each obstacle is undone by Speed three seconds later; the pair always nets zero.
				controller.walkSpeed -= ObstacleSlow;
				Invoke ("Speed", 3);
		}
	}
	
	void Slow()
	{
		controller.walkSpeed -= AppleRush;
	}
	
	//Method for when the player meets a Obstacle. Slows down the player.
	void Speed()
	{
		controller.walkSpeed += ObstacleSlow;
	}
}
