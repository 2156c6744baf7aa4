/*
 * Spawns a chain of segmentNum prefab segments along x, links each segment's SpringJoint to the
 * next segment's rigidbody, and frees the inner segments to move under physics.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MakeBridgeScript : MonoBehaviour
{
	public Transform segmentPrefab;
	public int segmentNum = 10;
	public float segmentWidth = 1;
	public float segmentHeight = 1;
	public GameObject[] segmentArr;

	public virtual void Update()
	{
	}

	public virtual void init()
	{
		segmentArr = new GameObject[segmentNum];

		int i = 0;
		GameObject curSegmentObj = null;
		SpringJoint curSegmentSj = null;
		for (i = 0; i < segmentNum; i++)
		{
			Transform t = (Transform) Instantiate(segmentPrefab, Vector3.zero, Quaternion.identity);
			t.position = Vector3.zero;
			// Spacing is segmentWidth minus 0.1, so neighbours overlap; with width 1 they sit 0.9
			// apart. The segment has no parent yet, so this is a world position, and the parenting
			// below keeps it.
			t.localPosition = new Vector3(i * (segmentWidth - 0.1f), 0, 0) + transform.position;
			t.localEulerAngles = new Vector3(0, 180, 0);
			t.localScale = new Vector3(segmentWidth, segmentHeight, 1f);
			t.parent = transform;
			segmentArr[i] = t.gameObject;
		}

		for (i = 0; i < (segmentNum - 1); i++)
		{
			curSegmentObj = segmentArr[i];
			curSegmentSj = (SpringJoint) curSegmentObj.GetComponent("SpringJoint");
			curSegmentSj.connectedBody = segmentArr[i + 1].rigidbody;
		}

		// The first and last segments keep the prefab's isKinematic setting.
		for (i = 1; i < (segmentNum - 1); i++)
		{
			segmentArr[i].rigidbody.isKinematic = false;
		}
	}

	public virtual void Main()
	{
		init();
	}
}
