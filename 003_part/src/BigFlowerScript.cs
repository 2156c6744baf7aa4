/*
 * A one-shot flower: the first Player-tagged trigger contact unpauses its sprite animation, spawns
 * a blow effect at the flower and switches that effect's particle emitter on, and open then makes
 * later contacts do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class BigFlowerScript : MonoBehaviour
{
	public animateSprite animationScript;
	public Transform bigFlowerCollisionBlowPrefab;
	public ParticleEmitter emitter;
	public float emitterTime;
	public bool open;

	public virtual void Update()
	{
		float dt = Time.deltaTime;
		// Emission is switched off once more than 0.2 s has passed since emitterTime, which
		// collisionEffects sets.
		if (emitter != null && !(Time.time - emitterTime <= 0.2f))
		{
			emitter.emit = false;
		}
	}

	public virtual void collisionEffects()
	{
		if (emitter != null)
		{
			emitter.emit = false;
		}
		Transform blow = (Transform) Instantiate(bigFlowerCollisionBlowPrefab, transform.position, Quaternion.identity);
		emitter = (ParticleEmitter) blow.gameObject.GetComponent("EllipsoidParticleEmitter");
		emitter.emit = true;
		emitterTime = Time.time;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (open)
		{
			return;
		}
		if (other.gameObject.tag != "Player")
		{
			return;
		}
		animationScript.pauseOff();
		collisionEffects();
		open = true;
	}

	public virtual void Main()
	{
		animationScript = (animateSprite) gameObject.GetComponent("animateSprite");
	}
}
