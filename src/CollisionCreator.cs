/*
 * Lets an editor lay out a graph of nodes (positions) and branches (pairs of node indices), and
 * draws it with gizmos. Generate bakes the graph into collision walls. It first splits the
 * branches by PhysicMaterial into child objects, each with its own CollisionCreator. Each child
 * copies its branches' end points into its own local space, and GenerateMesh then extrudes every
 * branch upward by `height` into a vertical quad on a MeshCollider. Branches hold node indices
 * rather than references, so removing a node must renumber them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollisionCreator: MonoBehaviour {
	/// <summary>
	/// Each branch's startID and stopID index into listOfNodes, so the order of the nodes matters.
	/// </summary>
	public List<CollisionBranch> listOfBranches = new List<CollisionBranch>();
	public List<CollisionNode> listOfNodes = new List<CollisionNode>();
	public int height = 5;


	/// <summary>
	/// Each branch index must be valid here, or the list indexing throws.
	/// </summary>
	void OnDrawGizmos() {
		foreach (CollisionNode node in listOfNodes) {
			if (node.isSelected) {
				Gizmos.color = Color.red;
			} else {
				Gizmos.color = Color.white;
			}
			Gizmos.DrawSphere(node.position, 0.1f);
		}

		foreach (CollisionBranch branch in listOfBranches) {
			Vector3 start = listOfNodes[branch.startID].position;
			Vector3 end = listOfNodes[branch.stopID].position;
			if (branch.isSelected) {
				Gizmos.color = Color.red;
			} else {
				Gizmos.color = Color.white;
			}
			DrawLine(start, end);
		}
	}

	/// <summary>
	/// Every branch index above the removed one drops by one, so branches keep pointing at the same
	/// nodes. For example, removing index 2 turns a branch 3→5 into 2→4. A branch that uses the
	/// removed node only produces an error log, and the removal still happens.
	/// </summary>
	public void RemoveNode(int index) {
		foreach (CollisionBranch branch in listOfBranches) {
			if (branch.startID == index || branch.stopID == index) {
				Debug.LogError("CollisionCreator::RemoveNode - proba usuniecia node, ktory jest w uzyciu :" + branch);
			}
			if (branch.startID > index) {
				branch.startID --;
			} if (branch.stopID > index) {
				branch.stopID --;
			}
		}
		listOfNodes.RemoveAt(index);
	}

	public void RemoveNode(CollisionNode node) {
		// CollisionNode does not override Equals, so IndexOf matches by reference.
		int index = listOfNodes.IndexOf( node);
		RemoveNode(index);
	}

	public void RemoveBranch(CollisionBranch b) {
		listOfBranches.Remove(b);
	}

	public Vector3 GetCenter(CollisionBranch b) {
		Vector3 start = listOfNodes[b.startID].position;
		Vector3 stop = listOfNodes[b.stopID].position;
		return (start + stop) * 0.5f;
	}

	public Bounds GetBounds(CollisionBranch b) {
		// A zero-size box at the midpoint grows to enclose both ends, which become opposite
		// corners.
		Bounds bounds = new Bounds(GetCenter(b), Vector3.zero);
		bounds.Encapsulate(listOfNodes[b.startID].position);
		bounds.Encapsulate(listOfNodes[b.stopID].position);
		return bounds;
	}

	public void Generate(bool debug, bool addMeshRenderer) {
		// GetComponentsInChildren also returns this component, hence the check below. Every other
		// child object carrying one is treated as earlier output and destroyed.
		CollisionCreator[] components = GetComponentsInChildren<CollisionCreator>();
		foreach (CollisionCreator component in components) {
			if (component.gameObject != this.gameObject) {
				DestroyImmediate(component.gameObject);
			}
		}

		Dictionary<PhysicMaterial, CollisionCreator> meshesPerMaterial = new Dictionary<PhysicMaterial, CollisionCreator>();
		CollisionCreator parentMesh = null;

		foreach (CollisionBranch originalBranch in listOfBranches) {
			PhysicMaterial material = originalBranch.physicMaterial;
			CollisionCreator cubeCollider = null;
			// Branches with no material share one child, parentMesh. Each non-null material gets
			// its own child through the dictionary.
			if (material == null || !meshesPerMaterial.ContainsKey(material)) {
				if (material == null && parentMesh != null) {
					cubeCollider = parentMesh;
				} else {
					GameObject target = new GameObject("CollisionCreator_physicMaterial_" + ((material != null)? material.name : "(null)"));
					if (!debug) {
						target.hideFlags = HideFlags.HideInHierarchy;
					}
					target.transform.parent = this.transform;
					target.transform.localScale = Vector3.one;
					target.transform.localPosition = Vector3.zero;
					target.transform.localRotation = Quaternion.identity;
					target.layer = LayerMask.NameToLayer(GameplayTags.Layer_CollisionCreator);
					cubeCollider = target.AddComponent<CollisionCreator>();
					cubeCollider.height = height;
					if (material == null) {
						parentMesh = cubeCollider;
					} else {
						meshesPerMaterial[material] = cubeCollider;
					}
				}
			} else {
				cubeCollider = meshesPerMaterial[material];
			}

			CollisionBranch branch = new CollisionBranch(originalBranch);
			CollisionNode startNode = listOfNodes[originalBranch.startID];
			CollisionNode stopNode = listOfNodes[originalBranch.stopID];
			// The child sits at zero local position with unit scale and identity rotation, so its
			// mesh vertices land at the same world positions the gizmos show.
			CollisionNode node1 = new CollisionNode(cubeCollider.transform.InverseTransformPoint(startNode.position));
			CollisionNode node2 = new CollisionNode(cubeCollider.transform.InverseTransformPoint(stopNode.position));
			
			// Each branch appends two fresh nodes, so a node shared by several branches is
			// duplicated. For example, a child already holding 4 nodes gives the new branch
			// startID 4 and stopID 5.
			int lastID = cubeCollider.listOfNodes.Count;
			cubeCollider.listOfNodes.Add(node1);
			cubeCollider.listOfNodes.Add(node2);
			branch.startID = lastID ++;
			branch.stopID = lastID ++;
			cubeCollider.listOfBranches.Add(branch);
		}
		

		// Meshes are built only after all branches have been distributed, because each child
		// meshes its whole list at once.
		if (parentMesh != null) {
			parentMesh.GenerateMesh(debug, addMeshRenderer);
		}

		foreach (var pair in meshesPerMaterial) {
			pair.Value.GenerateMesh(debug, addMeshRenderer);
		}
	}

	/// <summary>
	/// Generates the mesh.
	/// </summary>
	public void GenerateMesh(bool debug, bool addMeshRenderer) {
		// An existing collider and mesh are reused, and the mesh is cleared so repeated calls
		// replace the geometry rather than add to it.
		MeshCollider meshCollider = GetComponent<MeshCollider>();
		if (meshCollider == null) {
			meshCollider = gameObject.AddComponent<MeshCollider>();
		}
		
		Mesh mesh = meshCollider.sharedMesh;
		if (mesh == null) {
			mesh = new Mesh();
		}
		mesh.Clear();
		
		List<Vector3> newVertices = new List<Vector3>();
		List<int> newTriangles = new List<int>();
		
		Vector2[] uv = new Vector2[] {
			new Vector2(0, 0),
			new Vector2(1, 0),
			new Vector2(0, 1),
			new Vector2(1, 1)
		};
		List<Vector2> newUvs = new List<Vector2>();
		
		// Node i yields two vertices: index 2i at its position, and 2i+1 raised by height.
		foreach (CollisionNode node in listOfNodes) {
			newVertices.Add(node.position);
			newVertices.Add(node.position + Vector3.up * height);
		}
		
		// Each branch becomes a vertical quad of two triangles. For example, startID 4 and stopID
		// 5 use vertices 8 to 11 and give triangles (8,9,10) and (10,9,11).
		foreach (CollisionBranch branch in listOfBranches) {
			int node1 = branch.startID;
			int node2 = branch.stopID;
			
			newTriangles.Add(node1 * 2);
			newTriangles.Add(node1 * 2 + 1);
			newTriangles.Add(node2 * 2);
			newTriangles.Add(node2 * 2);
			newTriangles.Add(node1 * 2 + 1);
			newTriangles.Add(node2 * 2 + 1);
		}
		
		mesh.vertices = newVertices.ToArray();
		mesh.triangles = newTriangles.ToArray();
		mesh.uv = newUvs.ToArray();
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();
		
		meshCollider.sharedMesh = mesh;
		meshCollider.convex = true;
		meshCollider.convex = false;
		// Generate gives each child branches of only one material, so the first branch stands for
		// all of them.
		meshCollider.sharedMaterial = listOfBranches[0].physicMaterial;
		if (addMeshRenderer) {
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter == null) {
				filter = gameObject.AddComponent<MeshFilter>();
			}
			filter.sharedMesh = mesh;
			MeshRenderer renderer = GetComponent<MeshRenderer>();
			if (renderer == null) {
				renderer = gameObject.AddComponent<MeshRenderer>();
			}
			renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
		}
	}

	
	private void DrawLine (Vector3 p1, Vector3 p2) {
		Gizmos.DrawLine(p1, p2);
		Vector3 mid = Vector3.Lerp(p1, p2, 0.5f);
		// Crossing up with the direction gives a horizontal vector to the right of the line. For a
		// vertical or zero-length branch it is zero, and the tick collapses to a point.
		Vector3 right = Vector3.Cross(Vector3.up, Vector3.Normalize(p2 - p1));
		right.Normalize();
		Gizmos.DrawLine(mid, mid + right * 0.3f);
	}
}

[System.Serializable]
public class CollisionNode {
	/// <summary>
	/// Not serialized, so selection state is not saved with the scene.
	/// </summary>
	[System.NonSerialized]
	public bool isSelected = false;
	public Vector3 position;

	public CollisionNode(Vector3 pos) {
		this.position = pos;
	}
}
