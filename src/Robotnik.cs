/*
 * A melee enemy that walks up to the player and strikes. Check polls every two seconds until the
 * player is within activationRadius, then starts Working to chase and attack each frame. Once the
 * player is farther than workingRadius from spawn, Working hands off to GoSleep, which walks back
 * to within one unit of spawn and restarts Check. Atak runs alongside Working, and its attackState
 * flag holds Working still until the strike ends. KillMe removes one hp per call and stops
 * everything below 1.
 */
using UnityEngine;
using System.Collections;

public class Robotnik : MonoBehaviour {
	
	public int			hp 	 		= 2;
	public float		walkSpeed 	= 0.1f;
	public float		workingRadius = 40;
	public float		activationRadius = 30;
	public float		attackPause = 3;
	public float		range = 10;
	
	CharacterController cc;
	string				Idle = "Robotnik_Idle";
	string				Walk = "Robotnik_Walk";
	string				Attack = "Robotnik_Attack";
	string				Death = "Robotnik_Death";
	float				lastAttack;
	bool 				dead;
	
	Vector3				startPosition;
	Transform			Los;
	bool				attackState;
	SoundsLos			sl;
	bool				goingSleep;
	
	void Start()
	{
		
		cc = GetComponent<CharacterController>();
		Los = GameLogic.player.transform;
		startPosition = transform.position;
		StartCoroutine ( Check() );
		animation[ Attack ].layer = 10;
		GameLogic.instance.punchAble.Add( gameObject );
	}
	
	IEnumerator Check()
	{
		while( true )
		{
			if( ( Los.position - transform.position ).magnitude < activationRadius)
			{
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
				// The controller is off while waiting, so nothing moves the body.
				cc.enabled = false;
				goingSleep = false;
				animation.CrossFade( Idle );
				AudioManager.PlayOdzywki( audio );
				yield return new WaitForSeconds( 0.5f );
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
		while( true )
		{
			yield return 0;
			// The leash is measured from spawn to the player.
			if( Vector3.Distance( startPosition, Los.position ) > workingRadius  )
			{
				StartCoroutine( GoSleep() );
				break;
			}
			// The enemy walks while farther than 1.5 units and not mid-strike, so attackState
			// freezes it during Atak.
			if( ( Los.position - transform.position ).magnitude > 1.5f && !attackState )
			{
				LookAt2D( Los );
				cc.SimpleMove( transform.forward * walkSpeed * 60 );
				if( !animation.IsPlaying( Walk ) )
				{
					animation.CrossFade( Walk );
					AudioManager.PlayOdzywki( audio );
				}
			}
			else
			{
				// Atak stamps lastAttack 0.2 s after it starts, so with attackPause 3 strikes
				// begin about 3.2 s apart.
				if( Time.time - lastAttack > attackPause && !attackState )
				{
					StartCoroutine( Atak() );
				}
				else
				{
					if( !animation.IsPlaying( Idle ) )
					{
						AudioManager.PlayOdzywki( audio );
						animation.CrossFade( Idle );
					}
				}
			}
		}
	}
	
	IEnumerator Atak()
	{
		attackState = true;
		animation.CrossFade( Idle );
		yield return new WaitForSeconds( 0.2f );
		lastAttack = Time.time;
		// This LookAt is not levelled, so the body can tilt toward a player above or below it.
		transform.LookAt( Los );
		AudioManager.PlayOdzywki( audio );
		animation.CrossFade( Attack );
		yield return new WaitForSeconds( 0.6f );
		// Damage lands only if the player is still within range (10 by default) after the 0.6 s
		// wind-up.
		if( ( Los.position - transform.position ).magnitude < range )
		{
			GameLogic.player.GetComponent< HealthEnergy >().ModiffyHealth( -1 );
		}
		
		// Clearing the flag lets Working resume walking and choosing attacks.
		attackState = false;

	}
	
	void KillMe()
	{
		hp --;
		if( hp < 1 )
		{
			StopAllCoroutines();
			if( !dead )
			{
				// The dead flag keeps the death clip from restarting on later hits.
				animation.CrossFade( Death );
			}
			dead = true;
			cc.enabled = false;
		}
	}
	
}
