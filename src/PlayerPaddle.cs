/*
 * Steers a player paddle toward the finger or mouse controlling it, using PaddleFollow's velocity
 * step. Each frame that GC allows movement, it keeps the touch whose fingerId it holds. Otherwise
 * it claims the first free touch on its half of the screen: P2 takes the right half and P1 the
 * left, swapped if Flip was set at Start. With no touches at all, a held mouse button on its half
 * drives it instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerPaddle : PaddleFollow
{
	public BoxCollider2D PauseMenuPosition;

	private GameController GC;

	public bool P2;

	private int fingerId;

	private bool Flipped;

	private float lockTime;

	public PlayerPaddle()
	{
		fingerId = -1;
	}

	public virtual void Start()
	{
		GC = (GameController)GameObject.FindGameObjectWithTag("GameController").GetComponent("GameController");
		if (P2)
		{
			Input.multiTouchEnabled = true;
		}
		Flipped = HockeyPrefs.Flip;
	}

	/// <summary>
	/// Checks the fingerId of every PlayerPaddle on a "Paddle"-tagged object, this one included, so
	/// a finger held by another paddle is not claimed.
	/// </summary>
	public virtual bool TouchRegistered(int fingerId)
	{
		foreach (GameObject paddle in GameObject.FindGameObjectsWithTag("Paddle"))
		{
			PlayerPaddle playerPaddle = (PlayerPaddle)paddle.GetComponent(typeof(PlayerPaddle));
			if (playerPaddle && playerPaddle.fingerId == fingerId)
			{
				return true;
			}
		}
		return false;
	}

	public virtual void Update()
	{
		bool ownTouchFound = false;
		Touch ownTouch = default(Touch);
		List<Touch> freeTouches = new List<Touch>();
		int midX = Screen.width / 2;
		bool noTouches = true;
		followEnabled = false;
		if (GC.MovementEnabled())
		{
			foreach (Touch touch in Input.touches)
			{
				noTouches = false;
				if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
				{
					if (touch.fingerId == fingerId)
					{
						ownTouch = touch;
						ownTouchFound = true;
					}
					else if (!TouchRegistered(touch.fingerId))
					{
						float x = touch.position.x;
						// On a 1080-wide screen midX is 540, so an unflipped P2 takes a touch at x
						// 800 and P1 one at x 200. A touch at exactly 540 belongs to neither.
						if ((!Flipped && ((P2 && x > midX) || (!P2 && x < midX))) || (Flipped && ((P2 && x < midX) || (!P2 && x > midX))))
						{
							freeTouches.Add(touch);
						}
					}
				}
			}
			Vector2 position = default(Vector2);
			if (ownTouchFound)
			{
				followEnabled = true;
				position = ownTouch.position;
			}
			else if (freeTouches.Count > 0)
			{
				Touch newTouch = freeTouches[0];
				followEnabled = true;
				position = newTouch.position;
				fingerId = newTouch.fingerId;
				lockTime = Time.time;
			}
			else
			{
				// P2 != (x < midX) means P2 needs x >= midX and P1 needs x < midX. The mouse is
				// used only when there are no touches at all, so it cannot fight with a finger.
				if (noTouches && Input.GetMouseButton(0) && P2 != Input.mousePosition.x < midX)
				{
					followEnabled = true;
					position = Input.mousePosition;
					lockTime = Time.time;
				}
				else
				{
					followEnabled = false;
					// Releasing fingerId to -1 leaves the paddle free to claim a new touch on a
					// later frame.
					fingerId = -1;
				}
			}
			if (followEnabled)
			{
				// The target is converted to world space, and the offset from the paddle becomes
				// the direction PaddleFollow scales into a velocity.
				Vector2 target = Camera.main.ScreenToWorldPoint(position);
				targetDirection = target - (Vector2)transform.position;
			}
			base.Update();
		}
	}
}
