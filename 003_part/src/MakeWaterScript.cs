/*
 * Builds a water surface mesh from the object's scale and keeps its top edge moving: a slow idle
 * sway when calm, and a fading ripple after splash. FixedUpdate runs waveStep while splashing and
 * calmWaveStep otherwise, and when a ripple ends, calmSplash resets point and angle. Unless
 * offBackLayer is set, build also spawns a background copy that is handed the same Mesh each step.
 * staticWater turns the animation off and builds very few segments.
 */
using System;
using UnityEngine;

[Serializable]
public class MakeWaterScript : MonoBehaviour
{
	public bool staticWater;
	public bool offBackLayer;
	public float height = 4f;
	public float width = 10f;
	public float segmentRate = 2f;
	public Mesh mesh;
	public Vector3[] vertices;
	public float angle;
	public bool isSplashing;
	public float waveTime = 2f;
	public float t0;
	public Vector3 point;
	public float angleSign = 1f;
	public Transform waterBgPrefab;
	public Mesh waterBgMesh;
	public MeshFilter meshBgFilter;

	public virtual void Start()
	{
		calmSplash();
	}

	public virtual void buildBgWater()
	{
		Transform newBg = (Transform) Instantiate(waterBgPrefab, transform.position, transform.rotation);
		GameObject newBgGo;
		MeshFilter thisMeshFilter;
		float zPos = 7.6f;
		Vector3 bgPos = newBg.position;
		bgPos.z = zPos;
		newBg.position = bgPos;
		newBgGo = newBg.gameObject;
		meshBgFilter = (MeshFilter) newBgGo.GetComponent(typeof(MeshFilter));
		thisMeshFilter = (MeshFilter) GetComponent(typeof(MeshFilter));
		// The background shows this same Mesh object, so the wave changes appear on it too.
		meshBgFilter.mesh = mesh;
	}

	public virtual void FixedUpdate()
	{
		if (staticWater)
		{
			return;
		}
		if (isSplashing)
		{
			waveStep();
			// waveStep clears isSplashing when waveTime runs out.
			if (!isSplashing)
			{
				calmSplash();
			}
		}
		else
		{
			calmWaveStep();
		}
		if (!offBackLayer)
		{
			// meshBgFilter is assigned only in buildBgWater, which build also skips when
			// offBackLayer is set.
			meshBgFilter.mesh = mesh;
		}
	}

	public virtual void calmSplash()
	{
		if (isSplashing)
		{
			isSplashing = false;
			mesh.vertices = vertices;
		}
		point = vertices[0];
		angle = 0;
	}

	public virtual void calmWaveStep()
	{
		Vector3[] wave = new Vector3[vertices.Length];
		angle += angleSign * Time.deltaTime * 1000;
		// angle swings between about -360 and 360. At 1000 per second and a 0.02 s step it moves
		// 20 per call and reverses on reaching either bound, so it may overshoot by up to one
		// step.
		if (angle >= 360 || !(angle > -360))
		{
			angleSign *= -1f;
		}
		for (int i = 0; i < vertices.Length; i++)
		{
			wave[i] = vertices[i];
		}
		for (int i = 0; i < vertices.Length; i++)
		{
			if (i % 2 == 0)
			{
				wave[i] = calmWaveVertex(i);
			}
		}
		mesh.vertices = wave;
	}

	public virtual Vector3 calmWaveVertex(int id)
	{
		float maxAbs = 1;
		Vector3 vertex = vertices[id];
		vertex.x = vertex.x * -1f;
		vertex = vertex + transform.position;
		Vector3 midVert = vertices[vertices.Length / 2];
		float dist = Mathf.Abs((vertex - midVert).magnitude);
		float res = 1;
		// angle/360 sets a sway amplitude of up to 0.1; for example, angle 180 gives
		// 0.05*sin(0.5*dist + time), so the sway also travels over time.
		res *= 0.1f * angle / 360 * Mathf.Sin(0.5f * dist + Time.time);
		res *= maxAbs;
		return vertices[id] + new Vector3(0, res, 0);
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
		// Same ripple as a splash step: angle rises by 300 per second and only the even, top-edge
		// vertices are moved.
		Vector3[] wave = new Vector3[vertices.Length];
		angle += Time.deltaTime * 300;
		for (int i_1 = 0; i_1 < vertices.Length; i_1++)
		{
			wave[i_1] = vertices[i_1];
		}
		for (int i_2 = 0; i_2 < vertices.Length; i_2++)
		{
			if (i_2 % 2 == 0)
			{
				wave[i_2] = waveVertex(i_2);
			}
		}
		mesh.vertices = wave;
	}

	public virtual Vector3 waveVertex(int id)
	{
		float maxAbs = 1;
		float maxDist = 20;
		Vector3 vertex = vertices[id];
		vertex.x = vertex.x * -1f;
		vertex = vertex + transform.position;
		float dist = Mathf.Abs((vertex - point).magnitude);
		float res = 0;
		// Here maxDist is 20 and full amplitude is 1, applied within 60 units; with half the time
		// left and dist 0, the lift is at most 0.5.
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
		if (staticWater)
		{
			// At a rate of 0.01, a width of 10 gives ceil(0.1) = 1 segment, which is 4 vertices.
			segmentRate = 0.01f;
		}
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
		// u runs from 0 to 1 across the full width, and here the top edge gets v 0 and the bottom
		// edge v 1.
		segmentSize /= width;
		for (i = 0; i < uvMapping.Length; i++)
		{
			if (i % 2 == 0)
			{
				uvMapping[i] = new Vector2(0 + i / 2 * segmentSize, 0);
			}
			else
			{
				uvMapping[i] = new Vector2(0 + i / 2 * segmentSize, 1);
			}
		}
		mesh.uv = uvMapping;
		Quaternion rotation = transform.rotation;
		rotation.eulerAngles = new Vector3(0, 180, 0);
		transform.rotation = rotation;
		collider = (BoxCollider) transform.gameObject.GetComponent("BoxCollider");
		Vector3 size = collider.size;
		// The collider size is set directly to the baked width and height, not scaled.
		size.x = width;
		size.y = height;
		size.z = 15;
		collider.size = size;
		collider.isTrigger = true;
		if (!offBackLayer)
		{
			buildBgWater();
		}
	}

	public virtual void Main()
	{
		build();
	}
}
