/*
 * Names four game phases: Begin, Play, Pause and GameOver.
 */
using UnityEngine;

[System.Serializable]
public enum GameState
{
    Begin,
	Play,
	Pause,
	GameOver
}
