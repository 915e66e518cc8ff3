/*
 * Three serializable states for a score: normal, growing or shrinking.
 */
using System;

[Serializable]
enum ScoreStates {
	NORMAL,
	GROWING,
	SHRINKING
}
