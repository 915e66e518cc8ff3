/*
 * Handles the puck entering this goal. On a puck hit it starts GC.OnGoal as a coroutine with this
 * goal's ScoreIndex, turns on two lights and sets State to "Goal" with a timestamp. While in that
 * state, Update spins the lights in opposite directions and turns them off once GoalLightTime
 * seconds have passed.
 */
using System;
using UnityEngine;

[Serializable]
public class Goal : MonoBehaviour
{
	private GameController GC;

	public int ScoreIndex;

	public SpriteRenderer LightTop;

	public SpriteRenderer LightBottom;

	private float ScoreRotateSpeed;

	private string State;

	private float StateTime;

	private float GoalLightTime;

	public Goal()
	{
		ScoreRotateSpeed = 300f;
		GoalLightTime = 1f;
	}

	public virtual void Start()
	{
		GC = (GameController)(GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(GameController)));
		State = "Waiting";
	}

	public virtual void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.collider.tag == "Puck")
		{
			StartCoroutine(GC.OnGoal(ScoreIndex));
			StateTime = Time.time;
			State = "Goal";
			LightTop.enabled = true;
			LightBottom.enabled = true;
		}
		else
		{
			Physics2D.IgnoreCollision(GetComponent<Collider2D>(), collision.collider);
		}
	}

	public virtual void Update()
	{
		if (State == "Goal")
		{
			float turn = Time.deltaTime * ScoreRotateSpeed;
			LightTop.transform.Rotate(0f, 0f, -turn);
			LightBottom.transform.Rotate(0f, 0f, turn);
			// With the default GoalLightTime of 1, a goal at time 10.0 keeps the lights spinning
			// until the first frame after 11.0.
			if (Time.time - StateTime > GoalLightTime)
			{
				State = "Waiting";
				LightTop.enabled = false;
				LightBottom.enabled = false;
			}
		}
	}
}
