/*
 * Drives one cut scene step. It moves the main camera along one Path's nodes and a newly created
 * target object along another, each at its own speed, and keeps the camera looking at the target.
 * Init must run before Move, which CutScene calls every frame while this step is current. Init
 * also shows the step's text in the UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Frame : MonoBehaviour {

	public Transform cameraPath;
	public Transform targetPath;
	public float camSpeed = 1;
	public float targetSpeed = 1;
	
	public string KeyTextToShow;
	
	public AvatarM avatar;
	
	IEnumerator<Vector3> camNodes;
	IEnumerator<Vector3> targetNodes;
	
	GameObject camera;
	GameObject target;
	
	int lastcam;
	int lasttar;
	
	public void Init()
	{
		camera = Camera.main.gameObject;
		Path path = cameraPath.GetComponent<Path>();
		camNodes = path.nodes.GetEnumerator();
		// MoveNext puts the enumerator on the first interpolated node, which MoveObject then reads
		// as Current.
		camNodes.MoveNext();
		camera.transform.position = path.path[0].position;
		
		path = targetPath.GetComponent<Path>();
		targetNodes = path.nodes.GetEnumerator();
		targetNodes.MoveNext();
		target = new GameObject("target");
		target.transform.position = path.path[0].position;
		
		camera.transform.LookAt(target.transform);
		
	

		Debug.Log(TextManager.GetText(KeyTextToShow)+" "+KeyTextToShow);
		
		if(KeyTextToShow != string.Empty)
		{
			UI.instance.Showtext(TextManager.GetText(KeyTextToShow), avatar);
		}
		else
		{
			UI.instance.Showtext(string.Empty, avatar);	
		}
	}
	
	public void Move()
	{	
		// MoveObject returns 1 once a node sequence runs out, and after that the object is no
		// longer advanced.
		if(lastcam==0)
		lastcam=MoveObject(camera.transform, camNodes, camSpeed);
		if(lasttar==0)
		lasttar=MoveObject(target.transform, targetNodes, targetSpeed);
		
		camera.transform.LookAt(target.transform);
	}
	
	/// <summary>
	/// Walks along the nodes by speed times deltaTime, passing every node that fits and lerping
	/// into the next. Example: with maxMove 1, a node 0.4 away is passed; if the next is 1.0
	/// further, the total of 1.4 exceeds 1, so toLast is 0.6 and the object ends 0.6 of the way
	/// along that segment.
	/// </summary>
	int MoveObject(Transform thistransform, IEnumerator<Vector3> nodes, float speed)
	{		
		
		float maxMove = speed*Time.deltaTime;
		Vector3 start = thistransform.position;
		float distance=0;
		float nodedistance = 0;
		while(true)
		{
			nodedistance = Vector3.Distance(start, nodes.Current);
			distance+=nodedistance;
			if(distance<=maxMove)
			{
				start = nodes.Current;
				if(!nodes.MoveNext())
				{
					return 1;
				}
			}
			else
			{
				break;
			}
		}
		
		float toLast = maxMove - (distance-nodedistance);
		Vector3 newpos = Vector3.Lerp(start, nodes.Current, toLast/nodedistance);
		thistransform.position = newpos;
		
		return 0;
	}
}
