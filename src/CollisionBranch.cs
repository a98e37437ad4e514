/*
 * Serializable start/stop ID pair with a physic material; the copy constructor copies those three
 * fields, leaving the non-serialized isSelected at false.
 */
using UnityEngine;

[System.Serializable]
public class CollisionBranch {
	
    [System.NonSerialized]
    public bool isSelected;
	
    public PhysicMaterial physicMaterial;

    public  int startID;
    public  int stopID;
	
    public  CollisionBranch (CollisionBranch src) {
        physicMaterial = src.physicMaterial;
        startID = src.startID;
        stopID = src.stopID;
    }

    public CollisionBranch (int start, int stop) {
        startID = start;
        stopID = stop;
    }
}
