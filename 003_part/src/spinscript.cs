/*
 * Exposes an inspector-set side flag through isLeft; Main does nothing.
 */
using System;

[System.Serializable]
public partial class spinscript : UnityEngine.MonoBehaviour
{
	public bool left;

	public virtual bool isLeft()
	{
		return this.left;
	}
	
	public virtual void Main()
	{
	}
}
