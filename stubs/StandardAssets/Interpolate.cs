// Stand-in for the Standard Assets Interpolate helper: Catmull-Rom points through the nodes'
// positions, `slices` points a segment, back to the start when `loop`.
using System.Collections.Generic;
using UnityEngine;

public static class Interpolate
{
	public static IEnumerable<Vector3> NewCatmullRom(Transform[] nodes, int slices, bool loop)
	{
		if (nodes.Length < 2) yield break;
		int n = nodes.Length, last = loop ? n : n - 1;
		yield return nodes[0].position;
		for (int i = 0; i < last; i++)
		{
			Vector3 p0 = Node(nodes, i - 1, loop), p1 = Node(nodes, i, loop), p2 = Node(nodes, i + 1, loop), p3 = Node(nodes, i + 2, loop);
			for (int s = 1; s <= slices; s++)
			{
				float t = (float)s / slices, t2 = t * t, t3 = t2 * t;
				yield return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3);
			}
		}
	}

	// The node at i; past the ends the end node is repeated, or the path wraps when it loops.
	static Vector3 Node(Transform[] nodes, int i, bool loop)
	{
		int n = nodes.Length;
		return nodes[loop ? (i % n + n) % n : Mathf.Clamp(i, 0, n - 1)].position;
	}
}
