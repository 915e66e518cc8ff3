/*
 * Plays a wall or paddle hit sound at the puck's position, at most once every 0.1 seconds. Volume
 * is the speed along the first contact normal divided by 8 and clamped to 0.05–1, so a normal
 * speed of 4 plays at 0.5. Hits on other tags play nothing but still reset LastPlay.
 */
using System;
using UnityEngine;

[Serializable]
public class PuckSoundController : MonoBehaviour
{
	public AudioClip AudioOnWall;

	public AudioClip AudioOnPaddle;

	private float LastPlay;

	public virtual void OnCollisionEnter2D(Collision2D collision)
	{
		if (Time.time - LastPlay >= 0.1f)
		{
			float impact = Mathf.Abs(Vector2.Dot(collision.contacts[0].normal, GetComponent<Rigidbody2D>().velocity));
			float volume = Mathf.Clamp(impact / 8f, 0.05f, 1f);
			LastPlay = Time.time;
			if (collision.collider.CompareTag("Boundary"))
			{
				AudioSource.PlayClipAtPoint(AudioOnWall, transform.position, volume);
			}
			else if (collision.collider.CompareTag("Paddle"))
			{
				AudioSource.PlayClipAtPoint(AudioOnPaddle, transform.position, volume);
			}
		}
	}
}
