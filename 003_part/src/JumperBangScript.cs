/*
 * Builds a flat strip mesh whose size comes from the object's scale, and plays a short ripple on
 * it. build bakes the scale into the vertices and then resets x and y scale to 1. splash records a
 * point and start time, and while splashing each FixedUpdate lifts the top vertices through
 * waveVertex until waveTime has passed, when the rest vertices are restored.
 */
using System;
using UnityEngine;

[Serializable]
public class JumperBangScript : MonoBehaviour
{
	public float height = 4f;
	public float width = 10f;
	public float segmentRate = 5;
	public Mesh mesh;
	public Vector3[] vertices;
	public float angle;
	public bool isSplashing;
	public float waveTime = 1f;
	public float t0;
	public Vector3 point;

	public virtual void FixedUpdate()
	{
		if (isSplashing)
		{
			waveStep();
		}
	}

	public virtual void splash(Vector3 newPoint)
	{
		if (isSplashing)
		{
			isSplashing = false;
			mesh.vertices = vertices;
		}
		t0 = Time.time;
		point = newPoint;
		angle = 0;
		isSplashing = true;
	}

	public virtual void waveStep()
	{
		if (!(Time.time - t0 <= waveTime))
		{
			isSplashing = false;
			mesh.vertices = vertices;
			return;
		}
		float minDist = Mathf.Abs(vertices[0].x - point.x);
		int minIndz = 0;
		int i;
		float dist;
		for (i = 0; i < vertices.Length; i += 2)
		{
			dist = Mathf.Abs(vertices[i].x - point.x);
			if (!(dist >= minDist))
			{
				minDist = dist;
				minIndz = i;
			}
		}
		Vector3[] wave = new Vector3[vertices.Length];
		// angle grows by 300 per second and scales the sine argument in waveVertex; it restarts at
		// 0 on each splash.
		angle += Time.deltaTime * 300;
		for (int i_1 = 0; i_1 < vertices.Length; i_1++)
		{
			wave[i_1] = vertices[i_1];
		}
		for (int i_2 = 0; i_2 < vertices.Length; i_2++)
		{
			// Even indices are the top edge, so only the top bends and the bottom edge stays put.
			if (i_2 % 2 == 0)
			{
				wave[i_2] = waveVertex(i_2);
			}
		}
		mesh.vertices = wave;
	}

	public virtual Vector3 waveVertex(int id)
	{
		float maxAbs = 0.8f;
		float maxDist = 30;
		Vector3 vertex = vertices[id];
		// x is negated to match the 180 degree y rotation set in build, then the position is added
		// so the vertex can be compared with the world-space splash point.
		vertex.x = vertex.x * -1f;
		vertex = vertex + transform.position;
		float dist = Mathf.Abs((vertex - point).magnitude);
		float res = 0;
		// Offset = remaining time fraction * sin(0.05*angle*(30-dist)/30) * 0.8 * (30-dist)/30,
		// applied only within 90 units. Example: half the time left, dist 0 and angle 30 give
		// 0.5*sin(1.5)*0.8, about 0.40 upward.
		if (!(dist >= 3 * maxDist))
		{
			res = (waveTime - (Time.time - t0)) / waveTime;
			res *= Mathf.Sin(0.05f * angle * (maxDist - dist) / maxDist);
			res *= maxAbs;
			res *= (maxDist - dist) / maxDist;
		}
		return vertices[id] + new Vector3(0, res, 0);
	}

	public virtual void build()
	{
		width = transform.lossyScale.x;
		height = transform.lossyScale.y;
		MeshFilter meshFilter;
		int segmentNum;
		float xPos;
		float y0;
		float segmentSize;
		int i;
		int segmentVerticesNum;
		int[] triangles;
		Vector2[] uvMapping;
		BoxCollider collider;
		Vector3 scale = transform.localScale;
		scale.x = 1;
		transform.localScale = scale;
		scale = transform.localScale;
		scale.y = 1;
		transform.localScale = scale;
		mesh = new Mesh();
		meshFilter = (MeshFilter) GetComponent(typeof(MeshFilter));
		meshFilter.mesh = mesh;
		// Example: width 2 and segmentRate 5 give 10 segments, 22 vertices and segmentSize 0.2,
		// with pairs running from x = +1 down to -1, top vertex first.
		segmentNum = (int) Mathf.Ceil(width * segmentRate);
		vertices = new Vector3[(segmentNum + 1) * 2];
		xPos = width / 2f;
		y0 = height / 2f;
		segmentSize = width / segmentNum;
		i = 0;
		for (i = 0; i < segmentNum + 1; i++)
		{
			vertices[i * 2 + 0] = new Vector3(xPos - i * segmentSize, y0, 0);
			vertices[i * 2 + 1] = new Vector3(xPos - i * segmentSize, y0 - height, 0);
		}
		segmentVerticesNum = segmentNum * 2;
		triangles = new int[segmentVerticesNum * 3];
		for (i = 0; i < segmentVerticesNum / 2; i++)
		{
			// Each segment is two triangles over vertices 2i to 2i+3.
			triangles[0 + i * 6] = 2 + i * 2;
			triangles[1 + i * 6] = 1 + i * 2;
			triangles[2 + i * 6] = 0 + i * 2;
			triangles[3 + i * 6] = 1 + i * 2;
			triangles[4 + i * 6] = 2 + i * 2;
			triangles[5 + i * 6] = 3 + i * 2;
		}
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		uvMapping = new Vector2[vertices.Length];
		// width*height/width equals height, so u advances by segmentSize/height per pair; with
		// height 4 the example gives steps of 0.05, with top v 1 and bottom v 0.
		segmentSize /= width * height / width;
		for (i = 0; i < uvMapping.Length; i++)
		{
			if (i % 2 == 0)
			{
				uvMapping[i] = new Vector2(0 + i / 2 * segmentSize, 1);
			}
			else
			{
				uvMapping[i] = new Vector2(0 + i / 2 * segmentSize, 0);
			}
		}
		mesh.uv = uvMapping;
		Vector3 newAngles = new Vector3(0, 180, transform.rotation.eulerAngles.z);
		Quaternion rotation = transform.rotation;
		rotation.eulerAngles = newAngles;
		transform.rotation = rotation;
		collider = (BoxCollider) transform.gameObject.GetComponent("BoxCollider");
		// The collider's size and centre are scaled by the baked width and height, because the
		// scale itself was reset to 1.
		Vector3 size = collider.size;
		size.x = size.x * width;
		size.y = size.y * height;
		size.z = 5;
		collider.size = size;
		Vector3 center = collider.center;
		center.y = center.y * height;
		collider.center = center;
		collider.isTrigger = true;
	}

	public virtual void Main()
	{
		build();
	}
}
