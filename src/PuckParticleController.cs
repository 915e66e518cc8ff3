/*
 * Reacts to the puck's collisions. It can draw the first contact's normal as a green debug line
 * for two seconds, and for anything not tagged "PPaddle" it emits ten particles at the contact
 * point, aimed along the normal. Emission is skipped when no particle system is assigned or its
 * emission is off.
 */
using System;
using UnityEngine;

[Serializable]
public class PuckParticleController : MonoBehaviour
{
	public ParticleSystem _particleSystem;

	public bool ShowContacts;

	public virtual void OnCollisionEnter2D(Collision2D collision)
	{
		ContactPoint2D contactPoint2D = default(ContactPoint2D);
		if (ShowContacts)
		{
			contactPoint2D = collision.contacts[0];
			Debug.DrawLine(contactPoint2D.point, contactPoint2D.point + contactPoint2D.normal, Color.green, 2f, false);
		}
		if (_particleSystem == null || !_particleSystem.enableEmission)
		{
			return;
		}
		if (collision.collider.tag != "PPaddle")
		{
			contactPoint2D = collision.contacts[0];
			_particleSystem.transform.position = contactPoint2D.point;
			_particleSystem.transform.LookAt(contactPoint2D.point + contactPoint2D.normal);
			_particleSystem.Emit(10);
		}
	}

	public virtual void OnCollisionExit2D(Collision2D collision)
	{
	}
}
