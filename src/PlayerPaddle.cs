using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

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
		bool p = true;
		GC = (GameController)(GameObject.FindGameObjectWithTag("GameController").GetComponent("GameController"));
		if (P2 == p)
		{
			Input.multiTouchEnabled = true;
		}
		Flipped = HockeyPrefs.Flip;
	}

	/// <summary>
	/// A finger counts as taken when any player paddle, this one included, holds that id.
	/// </summary>
	public virtual bool TouchRegistered(object fingerId)
	{
		GameObject[] array = GameObject.FindGameObjectsWithTag("Paddle");
		for (int num = 0; num < array.Length; num++)
		{
			PlayerPaddle playerPaddle = (PlayerPaddle)array[num].GetComponent(typeof(PlayerPaddle));
			if ((bool)(UnityEngine.Object)playerPaddle && RuntimeServices.EqualityOperator(playerPaddle.fingerId, fingerId))
			{
				return true;
			}
		}
		return false;
	}

	public virtual void Update()
	{
		bool flag = false;
		Touch touch = default(Touch);
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		int num = Screen.width / 2;
		bool flag2 = true;
		followEnabled = false;
		if (GC.MovementEnabled())
		{
			int num2 = 0;
			Touch[] touches = Input.touches;
			int num3 = touches.Length;
			Touch touch2 = default(Touch);
			while (num2 < num3)
			{
				// The mouse is used as a fallback only on frames with no touches at all.
				flag2 = false;
				if (touches[num2].phase != TouchPhase.Ended && touches[num2].phase != TouchPhase.Canceled)
				{
					if (touches[num2].fingerId == fingerId)
					{
						touch = touches[num2];
						flag = true;
					}
					else if (!TouchRegistered(touches[num2].fingerId))
					{
						float x = touches[num2].position.x;
						// Each player gets half of the screen by x, and flipping swaps the halves.
						// A newly claimed finger is only chosen from the player's own half.
						if ((!Flipped && ((P2 && x > (float)num) || (!P2 && x < (float)num))) || (Flipped && ((P2 && x < (float)num) || (!P2 && x > (float)num))))
						{
							array.Add(touches[num2]);
						}
					}
				}
				num2++;
			}
			Vector2 position = default(Vector2);
			if (flag)
			{
				followEnabled = true;
				position = touch.position;
			}
			else if (array.length > 0)
			{
				// The first unclaimed finger on this side is locked to the paddle and keeps
				// control even if it later crosses the midline.
				touch2 = (Touch)array[0];
				followEnabled = true;
				position = touch2.position;
				fingerId = touch2.fingerId;
				lockTime = Time.time;
			}
			else
			{
				// Without a flip, the mouse controls P1 on the left half and P2 on the right. The
				// flip is ignored for the mouse.
				bool flag3 = flag2 && Input.GetMouseButton(0) && P2 != Input.mousePosition.x < (float)num;
				if (flag3)
				{
					followEnabled = true;
					position = Input.mousePosition;
					lockTime = Time.time;
				}
				else
				{
					followEnabled = false;
					// Releases the finger so the other paddle or a new touch can claim it.
					fingerId = -1;
				}
			}
			if (followEnabled)
			{
				Vector2 vector = Camera.main.ScreenToWorldPoint(position);
				targetDirection = vector - (Vector2)transform.position;
			}
			// Movement only updates while play allows it; when it doesn't, the paddle's velocity
			// is left as it was.
			base.Update();
		}
	}
}
