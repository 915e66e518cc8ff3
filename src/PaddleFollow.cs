/*
 * Moves a Rigidbody2D toward targetDirection, which subclasses set together with followEnabled.
 * The velocity is targetDirection times moveSpeed, capped at moveClamp; an offset of 2 units gives
 * 100 and is clamped to 60. When following is off, the body is stopped.
 */
using System;
using UnityEngine;

[Serializable]
public class PaddleFollow : MonoBehaviour
{
	public float moveSpeed;

	public float moveClamp;

	protected Vector2 targetDirection;

	protected bool followEnabled;

	public PaddleFollow()
	{
		moveSpeed = 50f;
		moveClamp = 60f;
	}

	public virtual void Update()
	{
		Vector2 velocity = default(Vector2);
		if (followEnabled)
		{
			velocity = Vector2.ClampMagnitude(targetDirection * moveSpeed, moveClamp);
			GetComponent<Rigidbody2D>().velocity = velocity;
		}
		else
		{
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		}
	}
}
