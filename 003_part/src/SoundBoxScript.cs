/*
 * Empty component: Update and Main do nothing.
 */
using UnityEngine;

using UnityScript.Lang;

[System.Serializable]
public class SoundBoxScript : MonoBehaviour
{
	public virtual void Update ()
	{
	}

	public virtual void Main ()
	{
	}
}
