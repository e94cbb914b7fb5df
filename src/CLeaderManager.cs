/*
 * Exposes one static AddScore(boardID, score) call for other code.
 */
using System;
using UnityEngine;

[Serializable]
public static class CLeaderManager
{
	public static void AddScore(string boardID, int score)
	{
	}
}
