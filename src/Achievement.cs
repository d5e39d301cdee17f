/*
 * Serializable record of one achievement: its ID, kind and an integer parameter.
 */
using System;

[Serializable]
public class Achievement {
	public string ID = null;
	public AchievementType Type;
	public int Parameter = 0;
}
