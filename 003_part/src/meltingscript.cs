/*
 * Declares a component whose Update and Main have empty bodies.
 */
using System;
using UnityEngine;

[System.Serializable]
public class meltingscript : MonoBehaviour
{
	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
