/*
 * Builds a smoothed curve through a list of Transforms, by default this object's children, and
 * exposes it as nodes for Frame and LosUcieka2 to walk with an enumerator. In the editor it
 * redraws the curve as gizmos, and with LosUcieka set it also draws lane edges szerokosc to each
 * side.
 */
using UnityEngine;
using System.Collections.Generic;

public class Path : MonoBehaviour { 
 public Transform[] path;
 public int Smoothness = 20;
 public bool loop;
 public float szerokosc=2;
 public bool AddNodesManually=false;
 public IEnumerable<Vector3> nodes;
 
 public bool LosUcieka;
 
 
 void Awake()	{	 
	  
	  if(!AddNodesManually)
	 	MakePath();

	  // Set in Awake, so readers must call GetEnumerator after that point and with path already
	  // filled.
	  nodes = Interpolate.NewCatmullRom(path, Smoothness, loop);
 }
 
 void MakePath()
 {
 	Transform[] children = gameObject.GetComponentsInChildren<Transform>();
	// GetComponentsInChildren includes this object's own Transform and all deeper descendants;
	// copying from index 1 leaves out the parent itself.
	path = new Transform[children.Length-1];

	for(int i=0; i<children.Length-1; i++)
	{
		path[i]=children[i+1];
	}
 } 
		
 void OnDrawGizmos() {
		
	Gizmos.color = Color.magenta;
	if(!AddNodesManually)
	 	MakePath();
	DrawPath(path,Smoothness,loop);
 }
	
	
 void DrawPath(Transform[] path, int smooth, bool loop){
	float szer=1;
	// Needs at least two nodes to draw anything.
	if(path != null && path.Length >= 2){
		if(!this.LosUcieka){ // wylaczenie rysowania path if LosUcieka
			for(int i = 0; i < path.Length; i++){
				Gizmos.DrawWireSphere(path[i].position, 0.15f);
			}
		}
		IEnumerable<Vector3> points = Interpolate.NewCatmullRom(path, smooth, loop);
		Vector3 first = path[0].position;
		Vector3 start = first;
		int segments=0;
		Vector3 perpendicular;
		foreach (Vector3 end in points) {
			Gizmos.DrawLine(start, end);
				segments++;
				if(LosUcieka){
					//START
					
					Vector3 curPoint = start; //first po to by zmieniac ostatni pkt
					Vector3 nextPoint = end;
					Vector3 difference=nextPoint-curPoint;
					// Crossing the segment with the up axis gives a horizontal side direction. It
					// is used for a 1-unit tick at each segment start and for both edge lines.
					perpendicular = Vector3.Cross(difference,Vector3.up).normalized; //prostopadly
					Gizmos.DrawLine(start-(perpendicular*szer/2),start+(perpendicular*szer/2));
					
					Gizmos.DrawLine(start-(perpendicular*szerokosc),end-(perpendicular*szerokosc));
					Gizmos.DrawLine(start+(perpendicular*szerokosc),end+(perpendicular*szerokosc));
					//END
				}
			start = end;
			// For a loop, drawing stops when the curve comes back within 0.0001 of the first node,
			// after more than one segment.
			if(loop && Vector3.Distance(first, end) < 0.0001f && segments > 1){
				break;
			}
		}
	}
 }
}
