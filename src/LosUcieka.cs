/*
 * Runs an escape sequence along the nodes of sciezka. An invisible TargetU transform advances
 * along the nodes at speed, a smoothed copy of it places the camera ahead of the runner looking
 * back, and the player steers toward one of three lanes around the target. Each frame speed is
 * tuned from the player's distance to the chosen lane point, and running is enabled only while the
 * car auto is close. Triggers briefly change walkSpeed, and passing the last node loads the next
 * level.
 */
using UnityEngine;
using System.Collections;

public class LosUcieka : MonoBehaviour {
	public Path sciezka;
    public float camdist = 8;
    private ThirdPController controller;
    private Transform target;
    private Transform targetLerp;
    private IEnumerator nodes;
    private Vector3 currentPoint;
    private PathPosition side;
    private Transform cameraPos;
    private Vector3 cel;
    private bool end;
    private float energyrec;
    public Transform auto;
    AudioManager audioManager;


    float speed = 8;
    public float basespeed = 8;
    public float AppleRush = 0.5f;
    public float ObstacleSlow = 1.0f;
    public float canrunDist = 8;


    void Awake()
    {
        // Detaches from the parent so the runner moves in world space.
        transform.parent = null;
        target = new GameObject("TargetU").transform;
    }



	void Start () {
        GameLogic.player = gameObject;
        
        controller = GetComponent<ThirdPController>();
        // v stays 1 for the whole run and is set to 0 after the last node.
        controller.v = 1;

        side = PathPosition.Center;

        // Takes the first node at once, so sciezka.nodes needs at least one point.
        nodes = sciezka.nodes.GetEnumerator();
        nodes.MoveNext();
        currentPoint = (Vector3)nodes.Current;

        targetLerp = new GameObject("TargetLerp").transform;
     



        target.position = GameLogic.player.transform.position;
        target.LookAt(currentPoint);
        targetLerp.LookAt(currentPoint);
        

		cameraPos = Camera.main.transform;
		// Puts the player 2 units behind the target so the run starts with the target leading.
		transform.position = target.position - target.forward * 2;

        StartCoroutine("speedUP");

        GameObject.Find("Main Camera").GetComponent<TiltShift>().focalPoint = 8;
      

        // Running stays off until speedUP enables it.
        controller.canRun = false;
	}

    bool BIEGNIJ = false;
	void Update () {

        if (BIEGNIJ)
        {
            // Forces the sprint input every frame once speedUP has set BIEGNIJ.
            InputManager.bsprint = true;
        }

        if (!controller.IsJumping())
        {
            controller.dym.emit = true;
        }
        else
        {
            controller.dym.emit = false;       

        }

        // end is set further down, so the level load is called from the next frame on.
        if (end == true)
        {
            GameLogic.LoadNextLevel();
        }

        // Within 1 unit of the current node the target turns to the next one; when the nodes run
        // out the controller input stops and end is set.
        if (Vector3.Distance(currentPoint, target.position) < 1)
		{
			if(!nodes.MoveNext())
			{
				controller.v = 0;
                end = true;
			}
			else currentPoint = (Vector3)nodes.Current;
			target.LookAt(currentPoint);
		}
        
        target.position += target.forward * speed * Time.deltaTime;

		targetLerp.position = target.position;
		// Slerping 10% per frame smooths the camera's turns at corners while its position stays
		// locked to the target.
		targetLerp.rotation = Quaternion.Slerp(targetLerp.rotation, target.rotation, 0.1f);

		// The camera sits camdist ahead of the target and 3 up, looking back at a point 2 above
		// it.
		cameraPos.position = targetLerp.position + targetLerp.forward * camdist + Vector3.up * 3.0f;
		cameraPos.LookAt(target.position + Vector3.up * 2);

        // Lanes step by one per press: from Center left goes to Left, from Right to Center, and at
        // Left it stays.
        if (InputManager.left)
        {
            side = side == PathPosition.Right ? PathPosition.Center : PathPosition.Left;
        }else if(InputManager.right)
        {
            side = side == PathPosition.Left ? PathPosition.Center : PathPosition.Right;
        }

        switch (side)
        {
            case PathPosition.Left:
                // Left adds target.right because the camera faces back along the path, so that
                // side appears on the left of the screen.
                cel = target.position + target.right * sciezka.szerokosc;
                break;
            case PathPosition.Right:
                cel = target.position - target.right * sciezka.szerokosc;
                break;
            case PathPosition.Center:
                cel = target.position;
                break;
        }

        LookAt2d(cel);
        if (controller._characterState == ThirdPController.CharacterState.Running)
        {
            basespeed = controller.runSpeed;
        }
        else
        {
            basespeed = controller.walkSpeed;
            // Running unlocks only while the car is within canrunDist; the horn plays once when it
            // first unlocks.
            if (Vector3.Distance(auto.position, transform.position) > canrunDist)
            {
                controller.canRun = false;
            }
            else
            {
                if (controller.canRun == false)
                    AudioManager.PlayKlakson();
                controller.canRun = true;
            }
        }
        // The target's pace adjusts so the player keeps up: with walkSpeed 8, a lane point 3 units
        // away slows the target to 6, one 0.5 away speeds it to 10.
        if (Dist2d(transform.position, cel) > 2)
        {
            speed = basespeed - 2;
        }
        else if (Dist2d(transform.position, cel) < 1)
        {
            speed = basespeed + 2;
        }
        else
        {
            speed = basespeed;
        }

	}

    /// <summary>
    /// Distance ignoring height, by copying two's y into one.
    /// </summary>
    float Dist2d(Vector3 one, Vector3 two)
    {
        one.y = two.y;
        return Vector3.Distance(one, two);
    }

    /// <summary>
    /// Turns only around the vertical axis.
    /// </summary>
    void LookAt2d(Vector3 pos)
    {
        pos.y = transform.position.y;
        transform.LookAt(pos);
    }
    IEnumerator speedUP()
    {

        yield return new WaitForSeconds(1f);
        // After 1 s the walk speed rises by 3, running is allowed, and sprint is then forced every
        // frame.
        controller.walkSpeed += 3;
        controller.canRun = true;
        BIEGNIJ = true;

    }

    /// <summary>
    /// Apples add AppleRush and obstacles subtract ObstacleSlow from walkSpeed for 3 s; each Invoke
    /// undoes its own change, so overlapping pickups stack and unwind in turn.
    /// </summary>
    void OnTriggerEnter(Collider colider)
    {
        if (colider.name == "jablko")
        {
            controller.walkSpeed += AppleRush;
            Invoke("Slow", 3);

        }

        if (colider.GetComponent<InteractionObj>().type == InteractionObj.ObjType.UciekanieObj)
        {
            controller.walkSpeed -= ObstacleSlow;
            Invoke("Speed", 3);

        }
    }


    void Slow()
    {
        controller.walkSpeed -= AppleRush;
    }

    void Speed()
    {
        controller.walkSpeed += ObstacleSlow;
    }

	enum PathPosition{
		Left,
		Center,
		Right
	}
}
