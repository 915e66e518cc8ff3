/*
 * Serializable game phases: dropping, playing, goal, game over and paused.
 */
using System;

[Serializable]
public enum States {
	DROPPING,
	PLAYING,
	GOAL,
	GAMEOVER,
	PAUSED
}
