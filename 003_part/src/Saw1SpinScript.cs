/*
 * Declares empty FixedUpdate and Main, so attaching it adds no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class Saw1SpinScript : MonoBehaviour
{
	public virtual void FixedUpdate()
	{
	}

	public virtual void Main()
	{
	}
}
