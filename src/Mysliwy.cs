/*
 * A patrolling enemy that walks between waypoints and stops to fire a gun every three seconds
 * while the target is within 120 degrees of its facing and within seeDistanse. Start builds or
 * completes the waypoint list. Check then polls every four seconds until the target is within
 * activeDistanse and hands off to Working, which runs every frame until KillMe stops it. A shot is
 * a chain: Working starts the animation and schedules FireEffect 0.7 s later. FireEffect emits the
 * effects and starts damager, which enables damageCone for one second. Death cancels every step of
 * that chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class Mysliwy : MonoBehaviour
{
	public float						walkSpeed;
	public AnimationClip				idleAnim;
	public AnimationClip				shootAnim;
	public AnimationClip				walkAnim;
	public AnimationClip				deadAnim;
	public List< Transform > 			patrol = new List< Transform >();
	public int							hp = 3;
	public float						seeDistanse = 10;
	public float						activeDistanse = 60;
	public Transform 					FirePosition;
	public ParticleSystem 				Gunshot;
	public GameObject 					GunSmoke;
	public GameObject 					GunSmoke1;
	public GameObject					ptak;
	public Collider						damageCone;
	public bool							randomPatrol;
	public int 							randomPatrolRange = 20;
	public AudioClip[]					shootSounds;
	
	Transform							Los;
	CharacterController 				cc;
	float								lastattack;
	bool 								working;
	Vector3		 						startPosition;
	Transform							currentTarget;
	int 								indeks;
	float								pauseTimer;
	float								lastShoot;
	bool								dead;
	Vector3								oldPos = Vector3.zero;
	Vector3								newPos = Vector3.zero;
	int									fireIndeks;
	
	
	void Start()
	{
		Gunshot.enableEmission = false;
		Gunshot.transform.GetChild( 0 ).particleSystem.enableEmission = false;
		damageCone = transform.Find( "rangeCone" ).collider;
		// In the level named "Bonus" the target is ptak rather than the player.
		if(Application.loadedLevelName == "Bonus") Los = ptak.transform;
			else Los = GameLogic.player.transform;
		cc = GetComponent<CharacterController>();
		GameLogic.instance.punchAble.Add( gameObject );
		animation.Play( idleAnim.name );
		startPosition  = transform.position;
		damageCone.enabled = false;
		animation[ shootAnim.name ].layer = 10;
		if(randomPatrol)
		{
			// randomPatrol adds five waypoints at height 0; randomPatrolRange is an int, so
			// Random.Range excludes the maximum, and with 20 the offsets run from -20 to 19 on x
			// and z.
			for(int i = 0 ; i < 5 ; i++)
			{
				Transform temp = new GameObject("p1").transform;
				temp.position = new Vector3(gameObject.transform.position.x+Random.Range(-randomPatrolRange, randomPatrolRange),0,gameObject.transform.position.z+ Random.Range(-randomPatrolRange, randomPatrolRange));
				patrol.Add(temp);
			}
		}
		
		// With fewer than two waypoints, two more are made 5 units ahead and behind under a shared
		// Patrol object, so patrol[indeks] below always has an entry.
		if( patrol.Count < 2 )
		{
			GameObject go = GameObject.Find( "Patrol" );
			if( !go ) go = new GameObject( "Patrol" );
			
			Transform temp = new GameObject("p1").transform;
			temp.transform.position = transform.position + transform.forward * 5;
			patrol.Add( temp );
			temp.parent = go.transform;
			
			temp = new GameObject("p1").transform;
			temp.transform.position = transform.position - transform.forward * 5;
			patrol.Add( temp );
			temp.parent = go.transform;
		}
		
		currentTarget = patrol[ indeks ];
		// The waypoint is moved to the hunter's height so the full 3D LookAt in Working stays
		// level and the 0.5-unit arrival check ignores height.
		currentTarget.transform.position = new Vector3( currentTarget.transform.position.x, transform.position.y, currentTarget.transform.position.z );
		
		StartCoroutine( Check() );
	}
	
	void LookAt2D( Transform t )
	{
		Vector3 temp = t.position;
		temp.y = transform.position.y;
		transform.LookAt( temp );
	}

	IEnumerator Check()
	{
		while( true )
		{
			if( ( Los.position - transform.position ).magnitude < activeDistanse )
			{
				StartCoroutine( Working() );
				break;
			}
			yield return new WaitForSeconds( 4 );
		}
	}

	IEnumerator Working()
	{
		cc.enabled = true;
		
		
		while( true )
		{
			yield return 0;
			// Vector3.Angle is unsigned, from 0 to 180, so below 120 leaves only the 120-degree
			// wedge directly behind unseen.
			if( Vector3.Angle( transform.forward, Los.position - transform.position ) < 120 && Vector3.Distance( Los.position, transform.position ) < seeDistanse  )
			{
				
				// Shots are at least three seconds apart; between shots the hunter idles.
				if( Time.time - lastShoot > 3 )
				{
					AudioManager.PlayOdzywki( audio );
					lastShoot = Time.time;
					animation.CrossFade( shootAnim.name );
					LookAt2D( Los );
					// FireEffect runs 0.7 s after the shot animation starts; KillMe cancels it if
					// the hunter dies first.
					Invoke( "FireEffect", 0.7f );
					
				}
				else
				{
					if( !animation.IsPlaying( idleAnim.name ) ) 
				{
					animation.CrossFade( idleAnim.name );
					AudioManager.PlayOdzywki( audio );
				}
				}
				
			}
			else
			{
				// Patrol only while the target is within activeDistanse and no waypoint pause is
				// pending.
				if( ( Los.position - transform.position ).magnitude < activeDistanse && pauseTimer <= 0 )
				{
					transform.LookAt( currentTarget );
					cc.SimpleMove( transform.forward * walkSpeed * 60 );
					if( !animation.IsPlaying( walkAnim.name ) )
					{
						animation.CrossFade( walkAnim.name );
					}
					// Height is matched again every frame because the hunter's height can change
					// as it walks.
					currentTarget.transform.position = new Vector3( currentTarget.transform.position.x, transform.position.y, currentTarget.transform.position.z );
					// The hunter moves on when within 0.5 units of the waypoint, or when the
					// controller moves slower than 1 unit/s, for example when blocked.
					if( Vector3.Distance( currentTarget.position, transform.position ) < 0.5f || cc.velocity.magnitude < 1 )
					{
						// The index wraps, so with four waypoints it runs 0, 1, 2, 3, 0.
						indeks = ( indeks + 1 ) % patrol.Count;
						currentTarget = patrol[ indeks ];
						currentTarget.transform.position = new Vector3( currentTarget.transform.position.x, transform.position.y, currentTarget.transform.position.z );
						// This sets a three-second idle at each waypoint, counted down in the
						// branch below.
						pauseTimer = 3;
					}
				}
				else if( pauseTimer > 0 )
				{
					// The pause counts down only in frames where the target is not seen.
					pauseTimer -= Time.deltaTime;
					if( !animation.IsPlaying( idleAnim.name ) )
					{
						animation.CrossFade( idleAnim.name );
					}
				}
			}
		}
	}
	
	void FireEffect()
	{
		Gunshot.enableEmission = true;
		Gunshot.Emit(100);
		Gunshot.transform.GetChild( 0 ).particleSystem.enableEmission = true;
		Gunshot.transform.GetChild( 0 ).particleSystem.Emit(100);
		// fireIndeks steps through shootSounds in order; an empty array would make the modulo
		// divide by zero.
		audio.PlayOneShot(shootSounds[fireIndeks++ % shootSounds.Length]);
		Instantiate( GunSmoke, FirePosition.position, FirePosition.rotation );
		Instantiate( GunSmoke1, FirePosition.position, FirePosition.rotation );
		StartCoroutine( damager() );
	}
	
	IEnumerator damager()
	{
		// The damage collider stays enabled for one second per shot.
		damageCone.enabled = true;
		yield return new WaitForSeconds(1);
		damageCone.enabled = false;
	}
	
	void KillMe()
	{
		hp --;
		AudioManager.PlayOdzywki( audio );
		// Death happens once hp is below 1; later hits repeat the stop-and-disable steps, while
		// the dead flag keeps the death clip from restarting.
		if( hp < 1 )
		{
			StopAllCoroutines();
			if( !dead && !animation.IsPlaying( deadAnim.name ) )
			{
				animation.CrossFade( deadAnim.name );
			}
			dead = true;
			cc.enabled = false;
			CancelInvoke( "FireEffect" );
			damageCone.enabled = false;
		}
		// Every hit, fatal or not, turns the hunter toward the target.
		LookAt2D( Los );
	}
}
