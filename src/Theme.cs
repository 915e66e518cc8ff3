/*
 * Holds one visual theme's assets as inspector-set fields: table, puck, goal and border sprites,
 * trail and particle effects, paddle sprites and per-player goal sprites. It also has a score
 * colour that defaults to white.
 */
using System;
using UnityEngine;

[Serializable]
public class Theme : MonoBehaviour
{
	public Sprite TableTop;

	public Sprite Puck;

	public Sprite Goals;

	public Sprite Borders;

	public TrailRenderer Trail;

	public ParticleSystem EffectTrail;

	public ParticleSystem Sparks;

	public TrailRenderer PaddleTrail;

	public TrailRenderer P2PaddleTrail;

	public bool ColorPaddleTrails;

	public Color ScoreColor;

	public Sprite PaddleSprite;

	public Sprite P1GoalColor;

	public Sprite P2GoalColor;

	public Sprite P1GoalCoverColor;

	public Sprite P2GoalCoverColor;

	public Theme()
	{
		ScoreColor = Color.white;
	}
}
