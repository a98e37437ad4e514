/*
 * A melee enemy that sleeps at its spawn point, wakes when the player is within activationRadius,
 * walks up and strikes, then walks home to sleep once the player is farther than workingRadius
 * from spawn. Check, Working and GoSleep hand control to one another, each starting the next and
 * then ending, while Attack runs alongside Working. KillMe removes one hit point per call. At zero
 * it plays the defeat clip, shows the Lzy objects and stops every coroutine. A hit while walking
 * home switches straight back to Working.
 */
using UnityEngine;
using System.Collections;

class Dzik : MonoBehaviour
{
	public float		walkSpeed = 0.1f;
	public float		workingRadius = 40;
	public float		activationRadius = 30;
	public float		attackPause = 3;
	public int			HP = 3;
	
	public GameObject   arrow;

	CharacterController cc;
	/// <summary>
	/// These clip names are looked up by string, so they must match clips on this object's
	/// Animation component.
	/// </summary>
	string				Idle = "Dzik_Idle";
	string				Walk = "Dzik_Walk";
	string				kima = "Dzik_kima";
	string				WPape = "Dzik_DostajeWpape";
	string				Attack1 = "Dzik_Attack1";
	string				Attack2 = "Dzik_Attack2";
	string				Placz = "Dzik_placze";
	string				Wstaje = "Dzik_Wstaje";
	float				lastAttack;
	
	Vector3				startPosition;
	Transform			Los;
	bool				goingSleep;
	
	public GameObject[] Lzy;

	void Start()
	{
		cc = GetComponent<CharacterController>();
		cc.enabled = false;
		Los = GameLogic.player.transform;
		startPosition = transform.position;
		StartCoroutine ( Check() );
		animation[ Attack1 ].layer = 10;
		animation[ Attack2 ].layer = 10;
		animation[ Placz ].layer = 10;
		animation[ Wstaje ].layer = 10;
		
		GameLogic.instance.punchAble.Add( gameObject );
		
		// Lzy objects start hidden and are shown only when HP reaches zero in KillMe.
		foreach( GameObject o in Lzy ) o.active = false;
	}
	
	
	void off()
	{
		if( arrow ) arrow.SetActive( false );
	}
	
	IEnumerator Check()
	{
		while( true )
		{
			if( ( Los.position - transform.position ).magnitude < activationRadius)
			{
				// GoSleep leaves Wstaje at speed -1, so the speed is reset here to play it
				// forwards again.
				animation[ Wstaje ].speed = 1;
				animation.CrossFade( Wstaje );
				// Two seconds after waking, off hides arrow if one is assigned.
				Invoke("off", 2);
				yield return new WaitForSeconds( 0.5f );
				animation.Play( Idle );
				StartCoroutine( Working() );
				break;
			}
			yield return new WaitForSeconds( 2 );
		}
	}
	
	
	IEnumerator GoSleep()
	{
		goingSleep = true;
		while( true )
		{
			yield return 0;
			// Being within one unit of spawn counts as home.
			if( Vector3.Distance( transform.position, startPosition ) > 1 )
			{
				LookAt2D( startPosition );
				cc.SimpleMove( transform.forward * walkSpeed * 60 );
				if( !animation.IsPlaying( Walk ) )
				{
					animation.CrossFade( Walk );
				}
			}
			else
			{
				cc.enabled = false;
				goingSleep = false;
				// Playing Wstaje backwards from its last frame turns the wake-up clip into a
				// lie-down.
				animation[ Wstaje ].speed = -1;
				animation[ Wstaje ].time = animation[ Wstaje ].length;
				animation.CrossFade( Wstaje );
				yield return new WaitForSeconds( 0.5f );
				animation.Play( kima );
				StartCoroutine( Check() );
				break;
			}
		}
	}
	
	
	void LookAt2D( Transform t )
	{
		Vector3 temp = t.position;
		temp.y = transform.position.y;
		transform.LookAt( temp );
	}
	
	void LookAt2D( Vector3 t )
	{
		t.y = transform.position.y;
		transform.LookAt( t );
	}
	IEnumerator Working()
	{
		
		cc.enabled = true;
		// With an InitCutScene component present, each start of Working adds 30 to
		// Fastener.instance.time, including the restart from KillMe.
		if(GetComponent<InitCutScene>()) Fastener.instance.time += 30;
		
		
		while( true )
		{
			float dist = 1.3f;
			// Stopping distance is 1.3 units, or 4 for an object scaled above 3 on x.
			if(transform.localScale.x > 3) dist = 4;
			
			yield return 0;
			// Moving and attacking wait until the wake-up clip has finished.
			if( animation.IsPlaying( Wstaje ) ) continue;
			// The leash is measured from spawn to the player, not from the enemy to the player.
			if( Vector3.Distance( startPosition, Los.position ) > workingRadius  )
			{
				StartCoroutine( GoSleep() );
				break;
			}
			if( ( Los.position - transform.position ).magnitude > dist )
			{
				LookAt2D( Los );
				cc.SimpleMove( transform.forward * walkSpeed * 60 );
				if( !animation.IsPlaying( Walk ) )
				{
					animation.CrossFade( Walk );
				}
			}
			else
			{
				// Attack stamps lastAttack when it starts, so with attackPause 3 strikes begin at
				// most once every three seconds.
				if( Time.time - lastAttack > attackPause )
				{
					StartCoroutine( Attack() );
				}
				else
				{
					if( !animation.IsPlaying( Idle ) ) animation.CrossFade( Idle );
				}
			}
		}
		
	}
	
	IEnumerator Attack()
	{
		lastAttack = Time.time;

		// While the hit-reaction clip plays the strike is skipped, but lastAttack was already
		// stamped, so the pause starts over.
		if( !animation.IsPlaying( WPape ) )
		{
			if( Random.value < 0.5f )
			{
				animation.CrossFade( Attack1 );
			}
			else
			{
				animation.CrossFade( Attack2 );
			}
			
			AudioManager.PlayBek( audio );
			yield return new WaitForSeconds( 0.6f );
			// Damage lands 0.6 s after the swing starts, with no distance check at that moment.
			GameLogic.player.GetComponent< HealthEnergy >().ModiffyHealth( -1 );
		}
	}
	
	void KillMe()
	{
		Debug.Log( HP );
		HP --;
		animation.CrossFade( WPape );
		AudioManager.PlayBek( audio );
		// Only exactly zero triggers defeat; later calls push HP negative and replay the hit
		// reaction without repeating this block.
		if( HP == 0 )
		{
			if(GetComponent<InitCutScene>()) GetComponent<InitCutScene>().StartScene();
			animation.CrossFadeQueued( Placz );
			foreach( GameObject o in Lzy ) o.active = true;
			cc.enabled = false;
			// The body is lowered 0.2 units after the controller has been turned off.
			transform.position -= Vector3.up * 0.2f;
			StopAllCoroutines();
			goingSleep = false;
		}
		
		else if( goingSleep )
		{
			// A hit while walking home cancels GoSleep and resumes the chase at once.
			goingSleep = false;
			StopAllCoroutines();
			StartCoroutine( Working() );
		}
	}


}
