/*
 * Moves moveObject along a Catmull-Rom curve through a ring of marker transforms while this object
 * spins, and traces the path into a LineRenderer. Start lays out the cubes and markers, Update
 * advances a timer that picks four consecutive markers and a blend factor, and GetSplineValue
 * evaluates the curve.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplineSolverCubesAndLights : MonoBehaviour
{

	public float speed = 1;
	public float timeSpeed = 1;
	public Transform moveObject;
	public List<Transform> transforms;
	public List<Transform> cubes;
	public float timer;
	public float timerNode;
	public int nodeIndex;
	float period;
	LineRenderer lineRenderer;
	int frameCount;
	public bool callOnValidate;
	
	void OnValidate()
	{
		if (callOnValidate)
		{
			Start();
		}
	}

	void Start ()
	{
		lineRenderer = moveObject.GetComponent<LineRenderer>();
		frameCount = 0;
		// Each entry advances the first argument by 360 / transforms.Count, so with 8 markers it
		// runs 0, 45, 90 and on. The second argument alternates between 4.5 and 5.5, with cube and
		// marker always on opposite offsets. transforms needs at least as many entries as cubes.
		float highPNodesCount = 0;
		bool highP = false;
		for (int i = 0; i < cubes.Count; i++)
		{
			var cube = cubes[i];
			var marker = transforms[i];
			cube.position = Geometry.createVector3(highPNodesCount * 360 / transforms.Count, 5 + (highP?-0.5f:0.5f)) + Vector3.forward * cube.position.z;
			marker.position = Geometry.createVector3(highPNodesCount * 360 / transforms.Count, 5 + (highP?0.5f:-0.5f)) + Vector3.forward * marker.position.z;
			highP = !highP;
			highPNodesCount++;
			cube.localScale = new Vector3(0.2f,0.2f,1);
		}
	}

	void Update ()
	{
		timer += Time.deltaTime * timeSpeed;
		nodeIndex = Mathf.RoundToInt(timer * speed) + 1;
		// The 0.5 shift matches the rounding in nodeIndex. At timer*speed 2.3 the index is 3 and t
		// is 0.8; at 2.6 the index jumps to 4 and t wraps to 0.1. As a result, t runs from 0 to 1
		// between index changes.
		timerNode = (timer * speed)%1;
		if (timerNode > 0.5f)
		{
			timerNode -= 0.5f;
		}
		else
		{
			timerNode += 0.5f;
		}
		int index0 = (nodeIndex    ) % transforms.Count;
		int index1 = (nodeIndex + 1) % transforms.Count;
		int index2 = (nodeIndex + 2) % transforms.Count;
		int index3 = (nodeIndex + 3) % transforms.Count;
		moveObject.position = GetSplineValue(transforms[index0].position, transforms[index1].position, transforms[index2].position, transforms[index3].position, timerNode);

		// The trail gains one vertex per frame only until nodeIndex reaches transforms.Count + 2,
		// after which it stays fixed.
		if (nodeIndex < transforms.Count + 2)
		{
			frameCount++;
			lineRenderer.SetVertexCount(frameCount);
			lineRenderer.SetPosition(frameCount - 1, moveObject.position);
		}
		// With 8 cubes, timer*speed 4 gives -2*360*4/8, a full -360 degrees turn.
		transform.eulerAngles = -Vector3.forward * 2 * 360 * (timer * speed) / cubes.Count;
	}

	Vector3 GetSplineValue(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		// Starting from the current position keeps z unchanged, since only x and y are recomputed.
		// A t of 0 yields p1 and a t of 1 yields p2.
		Vector3 pos = moveObject.position;
		pos.x = 0.5f * ( ( 2.0f * p1.x ) + ( -p0.x + p2.x ) * t + ( 2.0f * p0.x - 5.0f * p1.x + 4 * p2.x - p3.x ) * t * t + ( -p0.x + 3.0f * p1.x - 3.0f * p2.x + p3.x ) * t * t * t);
		pos.y = 0.5f * ( ( 2.0f * p1.y ) + ( -p0.y + p2.y ) * t + ( 2.0f * p0.y - 5.0f * p1.y + 4 * p2.y - p3.y ) * t * t + ( -p0.y + 3.0f * p1.y - 3.0f * p2.y + p3.y ) * t * t * t);
		return pos;
	}
}
