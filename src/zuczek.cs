/*
 * An enemy that stays idle until the player is near. It then patrols a list of points and charges
 * the player when they are seen, with damage dealt on contact. Start builds the patrol, registers
 * the object as punchable and launches Check. Check polls every four seconds and hands control to
 * Working once the player is within activeDistanse. Working moves the enemy along the patrol,
 * starts attackSequence and returns to Check when the player leaves range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class zuczek : MonoBehaviour
{
    public int hp = 3;
    Transform Los;
    [SerializeField]
    bool dead = false;
    Vector3 origin;
    CharacterController cc;
    float lastattack = 0;
    bool working;
    public List<Vector3> patrol = new List<Vector3>();
    public float walkSpeed;
    Vector3 startPosition;
    Vector3 currentTarget;
    int indeks;
    float pauseTimer;
    float attackTimer;
    float lastShoot;
    public AnimationClip idleAnim;
    public AnimationClip shootAnim;
    public Animation ani;
    public float seeDistanse = 10f;
    public float activeDistanse = 60f;
    public bool randomPatrol;
    public int randomPatrolRange = 20;
    bool attacking;
    float period;
    Vector3 oldPos = Vector3.zero;
    Vector3 newPos = Vector3.zero;
    // Use this for initialization
    

    void Start()
    {
        // origin never changes after this; the see-distance test in Working measures the player
        // from here, not from the current position.
        origin = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
        Los = GameLogic.player.transform;
        cc = GetComponent<CharacterController>();
        ani.Play(idleAnim.name);
        startPosition = transform.position;
        GameLogic.instance.punchAble.Add(gameObject);
        if (randomPatrol)
        {
            // Three random points within randomPatrolRange on x and z are added after any
            // inspector points; their y of 0 is replaced by the current height once a point
            // becomes the target.
            for (int i = 0; i < 3; i++)
            {
                Vector3 pos = new Vector3(gameObject.transform.position.x + Random.Range(-randomPatrolRange, randomPatrolRange), 0, gameObject.transform.position.z + Random.Range(-randomPatrolRange, randomPatrolRange));
                patrol.Add(pos);
            }

        }
        // When randomPatrol is off, patrol must already hold at least one point, or this index
        // fails.
        currentTarget = patrol[indeks];
        currentTarget = new Vector3(currentTarget.x, transform.position.y, currentTarget.z);

        StartCoroutine(Check());
    }
    void LookAt2D(Transform t)
    {
        Vector3 targetPosition = t.position;
        targetPosition.y = transform.position.y;
        transform.LookAt(targetPosition);
    }

    IEnumerator Check()
    {
        while (!dead)
        {
            if ((Los.position - transform.position).magnitude < activeDistanse)
            {
                LookAt2D(Los);
                StartCoroutine(Working());
                // Breaking out ends Check, so only one Working loop runs; Working restarts Check
                // when the player leaves.
                break;
            }

            yield return new WaitForSeconds(4);
        }


    }
    IEnumerator attackSequence()
    {
        attacking = true;
        cc.SimpleMove(Vector3.zero);
        LookAt2D(Los);


        AudioManager.PlayOdzywki(audio);
        yield return new WaitForSeconds(0.5f);
        AudioManager.PlayOdzywki(audio);
        ani.CrossFade(shootAnim.name);
        ani[shootAnim.name].speed = 3;
        do
        {
            // The charge lasts until period, set to 1.2 s by Working, runs out.
            period -= Time.smoothDeltaTime;
            // walkSpeed is the step per frame at 60 fps, so the charge moves four times the patrol
            // step.
            cc.SimpleMove(transform.forward * walkSpeed * 4f * 60);
            yield return null;
            if ((Los.position - transform.position).magnitude < 2f)
            {
                Los.GetComponent<HealthEnergy>().ModiffyHealth(-1f);
                // Zeroing period ends the charge, so one charge deals at most one point of damage.
                period = 0;
            }
        } while (period > 0);
        yield return new WaitForSeconds(0.2f);




        attacking = false;
    }
    IEnumerator Working()
    {
        cc.enabled = true;
        while (true)
        {

            yield return 0;

            // An angle under 100 degrees counts as in front; the attacking flag keeps a second
            // charge from starting mid-charge.
            if (Vector3.Angle(transform.forward, Los.position - transform.position) < 100 && Vector3.Distance(Los.position, origin) < seeDistanse && !attacking)
            {
                period = 1.2f;
                StartCoroutine("attackSequence");
            }

            if (period <= 0)
            {
                if ((Los.position - transform.position).magnitude < activeDistanse && pauseTimer <= 0)
                {
                    ani[shootAnim.name].speed = 1;
                    transform.LookAt(currentTarget);


                    cc.SimpleMove(transform.forward * walkSpeed * 60);


                    if (!ani.IsPlaying(shootAnim.name))
                    {
                        ani.CrossFade(shootAnim.name);
                    }

                    currentTarget = new Vector3(currentTarget.x, transform.position.y, currentTarget.z);

                    // A point counts as reached within 0.5 units, or when speed drops below 1,
                    // which also moves on when the enemy is blocked.
                    if (Vector3.Distance(currentTarget, transform.position) < 0.5f || cc.velocity.magnitude < 1f)
                    {
                        // Modulo wraps the index, so three points run 0, 1, 2, 0.
                        indeks = (indeks + 1) % patrol.Count;
                        currentTarget = patrol[indeks];
                        currentTarget = new Vector3(currentTarget.x, transform.position.y, currentTarget.z);
                        pauseTimer = 3;
                    }

                }
                else if (pauseTimer > 0)
                {

                    // The enemy idles here until the 3 s pause runs out.
                    pauseTimer -= Time.deltaTime;

                    if (!ani.IsPlaying(idleAnim.name))
                    {
                        ani.CrossFade(idleAnim.name);



                    }
                }
            }

            if ((Los.position - transform.position).magnitude > activeDistanse)
            {
                Debug.Log("stop");
                // Sampling the idle clip at 0.1 s and then stopping leaves the model frozen in
                // that pose while inactive.
                ani[idleAnim.name].time = 0.1f;
                ani[idleAnim.name].enabled = true;
                ani.Sample();
                ani[idleAnim.name].enabled = false;
                ani.Stop();

                attacking = false;
                period = 0;
                // This also ends the current Working loop and any charge, leaving Check as the
                // only coroutine.
                StopAllCoroutines();
                StartCoroutine(Check());
            }
        }
    }

    void KillMe()
    {

        hp--;
        AudioManager.PlayOdzywki(audio);
        // The dead check keeps the freeze from repeating on later hits.
        if (hp < 1 && dead == false)
        {
            StopAllCoroutines();
            ani[idleAnim.name].time = 0.1f;
            ani[idleAnim.name].enabled = true;
            ani.Sample();
            ani[idleAnim.name].enabled = false;
            ani.Play(idleAnim.name);

            dead = true;
            cc.enabled = false;

        }
        LookAt2D(Los);
    }
}
