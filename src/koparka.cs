/*
 * Drives an enemy as a chain of coroutines. Check polls until the player is near, and Working
 * chases and attacks. When the player strays too far from home, GoSleep drives back and restarts
 * Check. KillMe takes one HP per call; at zero it plays the death pose and, after two seconds,
 * starts the cutscene. A hit while returning home resumes the chase.
 */
using UnityEngine;
using System.Collections;

class koparka : MonoBehaviour{
	private CharacterController cc;
	private Vector3 startPosition;
	public float walkSpeed = 0.1f;
	/// <summary>
	/// Measured from startPosition to the player, not from the excavator. A player outside this
	/// radius sends it home.
	/// </summary>
	public float workingRadius = 40f;
	public float activationRadius = 30f;
	public float attackPause = 3;

	private Transform Los;	
	public GameObject particle;
	public ParticleSystem hit;
	public CutScene cs;
	public Animation[] kola;
	public Animation AttackAnim;
	
	public int HP=3;
	bool goingSleep;
	float lastAttack;

	void Start () {
		cc = GetComponent<CharacterController>();
		// The controller is enabled only while chasing or returning home.
		cc.enabled = false;
		Los = GameLogic.player.transform;
		startPosition = transform.position;
		StartCoroutine(Check());
		GameLogic.instance.punchAble.Add(gameObject);
	}

	void off()
	{
		
	}

	void Update () {
		Debug.DrawRay(transform.forward,transform.forward*50,Color.red);
	}

	
	IEnumerator Check()
	{
		while(true)
		{
			// Polls every two seconds rather than every frame.
			if((Los.position - transform.position).magnitude<activationRadius)
			{
				StartCoroutine(Working());
				break;
			}
			
			yield return new WaitForSeconds(2);
		}
		
	}

	IEnumerator GoSleep()
	{
		goingSleep = true;
		for (int i = 0; i < kola.Length; i++) {
			kola[i].Stop();		
		}
		while(true)
		{
			yield return 0;
			
			// Drives back until within 1 unit of the start, then parks, waits half a second and
			// resumes polling.
			if(Vector3.Distance(transform.position,startPosition)> 1f)
			{
				LookAt2D(startPosition);
				cc.SimpleMove(transform.forward*walkSpeed*60);
			}
			else
			{
				cc.enabled = false;
				goingSleep = false;
				yield return new WaitForSeconds(0.5f);
				
				StartCoroutine(Check());
				break;
			}
		}
	}
	
	void LookAt2D(Transform t)
	{
		Vector3 p = t.position;
		p.y = transform.position.y;
		Quaternion r= Quaternion.LookRotation(p - transform.position);
		// Slerp by deltaTime turns only part of the way each frame, easing the heading toward the
		// target. Flattening y keeps the turn to yaw only.
		transform.rotation = Quaternion.Slerp(transform.rotation,r,Time.deltaTime);
	}

	void LookAt2D(Vector3 t)
	{
		t.y = transform.position.y;
		Quaternion r= Quaternion.LookRotation(t - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation,r,Time.deltaTime);
	}
	
	IEnumerator Working()
	{
		cc.enabled = true;
		for (int i = 0; i < kola.Length; i++) {
			kola[i].Play();		
		}
		while(true)
		{
			yield return 0;
			if(Vector3.Distance(startPosition,Los.position)> workingRadius)
			{
				StartCoroutine(GoSleep());
				break;
			}
			
			// Beyond 10.3 units it chases. Closer in, it attacks once attackPause seconds have
			// passed since the last attack began.
			if((Los.position - transform.position).magnitude>10.3f)
			{
				LookAt2D(Los);
				// SimpleMove expects units per second; walkSpeed is the step per frame at 60 fps:
				// 0.1 is 6 units per second.
				cc.SimpleMove(transform.forward*walkSpeed*60);
			}
			else if(Time.time - lastAttack > attackPause)
			{
				StartCoroutine(Attack());

			}
		}
		
		
	}
	
	IEnumerator Attack()
	{
		// Set before the delay, so Working does not start another attack in the meantime.
		lastAttack = Time.time;
		Debug.Log("atak");
		AttackAnim.Play();
		AudioManager.PlayBek(audio);
		
		yield return new WaitForSeconds(0.6f);
		// Damage lands 0.6 s after the swing starts.
		GameLogic.player.GetComponent<HealthEnergy>().ModiffyHealth(-1);
	}
	
	void KillMe()
	{
		Debug.Log(HP);
		HP--;
		hit.Play();
		AudioManager.PlayBek(audio);
		for (int i = 0; i < kola.Length; i++) {
			kola[i].Stop();		
		}
		// With HP 3, the third hit kills. StopAllCoroutines also cancels any Attack whose damage
		// is still pending.
		if(HP==0)
		{
			particle.SetActive(true);
			AttackAnim.Play("lopata2");
			cc.enabled = false;
			transform.position-=Vector3.up*0.2f;
			StopAllCoroutines();
			StartCoroutine(StartCutScene());
			
		}
		else if(goingSleep)
		{
			goingSleep = false;
			StopAllCoroutines();
			StartCoroutine(Working());
		}
	}
	
	IEnumerator StartCutScene()
	{
		
		yield return new WaitForSeconds(2);
		cs.Init();
	}

}
