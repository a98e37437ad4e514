/*
 * An enemy that waits until the player is within seeDistanse, then chases and throws projectiles
 * at them. Control passes between two coroutines: Check polls every two seconds and, once the
 * player is close, starts Working and ends; Working runs every frame and restarts Check when the
 * player leaves sight, so only one loop runs at a time. ThrowNut runs alongside Working, and its
 * throwing flag pauses the chase while a throw is in progress.
 */
using UnityEngine;
using System.Collections;

class Bandzior : MonoBehaviour
{
	public float		attackDistanse	= 5;
	public float		seeDistanse		= 10;
	public float		runSpeed		= 0.25f;
	public float		attackPause		= 1;
	public float		maxFollowRadius = 20;
	public GameObject	nut;
	public AnimationClip throwAnim;
	public AnimationClip runAnim;
	public AnimationClip idleAnim;
	public bool			stationany;
	
	private Transform Los;
	private CharacterController cc;
	private float		lastattack;
	private bool		throwing;
	private Vector3		startPosition;

	void Start()
	{
		Los = GameLogic.player.transform;
		cc = GetComponent<CharacterController>();
		// The controller stays off while idle so nothing moves the body; Working turns it on
		// unless stationany is set.
		cc.enabled = false;
		StartCoroutine( Check() );
		animation[runAnim.name].layer 	= 10;
		animation[throwAnim.name].layer = 10;
		animation[idleAnim.name].layer 	= 10;
		startPosition = transform.position;
		
	}

	IEnumerator Check()
	{
		while( true )
		{
			if( ( Los.position - transform.position ).magnitude < seeDistanse )
			{
				StartCoroutine( Working() );
				break;
			}
			yield return new WaitForSeconds( 2 );
		}
	}


	IEnumerator Working()
	{
		if( !stationany ) cc.enabled = true;
		while( true )
		{
			if( ( Los.position - transform.position ).magnitude > seeDistanse )
			{
				StartCoroutine( Check() );
				animation.CrossFade( idleAnim.name );
				break;
			}
			// Chase only while out of attack range and while the player is within maxFollowRadius
			// + seeDistanse of spawn; with the defaults (20 + 10), a player 31 units from spawn is
			// no longer chased but is thrown at from where the enemy stands.
			if( ( Los.position - transform.position ).magnitude > attackDistanse && Vector3.Distance( startPosition, Los.position ) < maxFollowRadius + seeDistanse )
			{
				if( !throwing )
				{
					LookAtLos();
					// runSpeed is the step per frame at 60 fps, so 0.25 gives 15 units/s.
					if(!stationany) cc.SimpleMove( transform.forward * runSpeed * 60 );
					if( !animation.IsPlaying( runAnim.name ) )
					{
						animation.CrossFade( runAnim.name );
					}

				}
			}
			else
			{
				LookAtLos();
				
				// ThrowNut stamps lastattack at its start, so with attackPause 1 a new throw can
				// begin one second after the previous one started.
				if( Time.time - lastattack > attackPause )
				{
					StartCoroutine( ThrowNut() );
				}
				// A random wait of up to one second spaces out attack decisions while in range.
				yield return new WaitForSeconds( Random.Range( 0, 1.0f ) );

			}		
			yield return 0;
		}
		cc.enabled = false;
	}

	void LookAtLos()
	{
		Vector3 temp = Los.position;
		temp.y = transform.position.y;
		transform.LookAt( temp );
	}
	
	IEnumerator ThrowNut()
	{
		throwing = true;
		lastattack = Time.time;
		animation.CrossFade( throwAnim.name );
		yield return new WaitForSeconds( 0.5f );
		// The projectile spawns one unit up and half a unit to the right of the enemy, along its
		// local axes.
		GameObject orzech = Instantiate( nut, transform.position + transform.up * 1 + transform.right * 0.5f, Quaternion.identity ) as GameObject;
		orzech.rigidbody.AddForce( Vector3.up * 350 );
		orzech.transform.LookAt( Los );
		// The offset is divided by its own length and multiplied by 30, so the launch speed toward
		// the player is 30 units/s at any distance; a player 15 units away gives offset × 2.
		orzech.rigidbody.velocity = ( Los.position - orzech.transform.position ) * ( 30 / ( Los.position - orzech.transform.position ).magnitude );
		Debug.DrawLine( Los.position, orzech.transform.position, Color.red, 2 );
		// Each projectile is removed after five seconds, hit or not.
		Destroy( orzech, 5 );
		throwing = false;
	}

}
