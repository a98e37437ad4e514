/*
 * A ranged enemy that chases the player and throws physics projectiles from the hand transform
 * prawareka. Check polls every two seconds until the player is within seeDistanse and starts
 * Working. Working chases or throws each frame and returns control to Check when the player
 * leaves. The object registers itself in GameLogic.instance.punchAble. Each KillMe call removes
 * one hp, and below 1 it stops all coroutines and plays the death clip once.
 */
using UnityEngine;
using System.Collections;

class Pijak : MonoBehaviour
{
	public float		attackDistanse	= 5;
	public float		seeDistanse		= 10;
	public float		runSpeed		= 0.25f;
	public float		attackPause		= 1;
	public float		maxFollowRadius = 20;
	public int			hp 				= 2;
	public GameObject	nut;
	public AnimationClip throwAnim;
	public AnimationClip runAnim;
	public AnimationClip idleAnim;
	public Transform	prawareka;
	
	
	Transform			Los;
	CharacterController cc;
	float				lastattack;
	bool				throwing;
	Vector3				startPosition;
	bool				dead;

	void Start()
	{
		Los = GameLogic.player.transform;
		cc = GetComponent<CharacterController>();
		cc.enabled = false;
		StartCoroutine( Check() );
		animation[runAnim.name].layer 	= 10;
		animation[throwAnim.name].layer = 10;
		animation[idleAnim.name].layer 	= 10;
		startPosition = transform.position;
		GameLogic.instance.punchAble.Add( gameObject );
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
		cc.enabled = true;
		while( true )
		{
			if( ( Los.position - transform.position ).magnitude > seeDistanse )
			{
				StartCoroutine( Check() );
				animation.CrossFade( idleAnim.name );
				break;
			}
			// Chase only outside attackDistanse and while the player is within maxFollowRadius +
			// seeDistanse (30 by default) of spawn; otherwise stand and throw.
			if( ( Los.position - transform.position ).magnitude > attackDistanse && Vector3.Distance( startPosition, Los.position ) < maxFollowRadius + seeDistanse )
			{
				// The enemy holds still while a throw is in progress.
				if( !throwing )
				{
					LookAtLos();
					cc.SimpleMove( transform.forward * runSpeed * 60 );
					if( !animation.IsPlaying( runAnim.name ) )
					{
						// The sound plays only when the run clip starts, not every frame.
						AudioManager.PlayOdzywki( audio );
						animation.CrossFade( runAnim.name );
					}
				}
			}
			else
			{
				LookAtLos();
				// ThrowNut stamps lastattack at its start, so throws begin at most once per
				// attackPause seconds.
				if( Time.time - lastattack > attackPause )
				{
					StartCoroutine( ThrowNut() );
				}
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
		AudioManager.PlayOdzywki( audio );
		yield return new WaitForSeconds( 0.8f );
		GameObject orzech = Instantiate( nut, prawareka.position, prawareka.rotation ) as GameObject;
		// The force grows with distance, with 2.5 units of lift added before scaling by 130; a
		// player 10 units away on level ground gives 130 × √106.25 ≈ 1340.
		orzech.rigidbody.AddForce( ( Los.position - orzech.transform.position + Vector3.up * 2.5f ) * 130 );
		orzech.rigidbody.AddTorque( 20, 20, 20 );
		Debug.DrawLine( Los.position, orzech.transform.position, Color.red, 2 );
		// Each projectile is removed after five seconds.
		Destroy( orzech, 5 );
		throwing = false;
	}

	void playSoundTrzask()
	{
		AudioManager.PlayTrzaskSzklo( audio );
	}
	
	void KillMe()
	{
		AudioManager.PlayOdzywki( audio );
		hp --;
		if( hp < 1 )
		{
			StopAllCoroutines();
			// The dead flag keeps the death clip from restarting on later hits.
			if( !dead )
			{
				animation.CrossFade( "Pijak_Death" );
			}
			dead = true;
			cc.enabled = false;
		}
	}

}
