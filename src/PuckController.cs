/*
 * Caps the puck's speed. Whenever its squared speed exceeds 25 squared (625), Update scales the
 * velocity by 0.8, so a speed of 30 drops to 24 in one frame. Comparing squared values avoids a
 * square root.
 */
using System;
using UnityEngine;

[Serializable]
public class PuckController : MonoBehaviour
{
	public TrailRenderer TrailRenderer;

	private float MaxVelocity;

	private float MaxVelocitySq;

	public PuckController()
	{
		MaxVelocity = 25f;
		MaxVelocitySq = MaxVelocity * MaxVelocity;
	}

	public virtual void Update()
	{
		if (GetComponent<Rigidbody2D>().velocity.sqrMagnitude > MaxVelocitySq)
		{
			GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity * 0.8f;
		}
	}
}
