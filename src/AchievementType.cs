/// <summary>
/// What an achievement's Parameter is measured against.
/// </summary>
public enum AchievementType
{
	COIN,
	STAGE_CLEAR,
	STRENGTH_PLAYER,
	STRENGTH_SKILL,
	STRENGTH_PARTY,
	STRENGTH_GIMMICK,
}
