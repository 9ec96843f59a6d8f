/// <summary>
/// Constant values for game
/// </summary>
struct GameConsts {
	/// <summary>
	/// Caps the highest stage the save data will unlock.
	/// </summary>
	public const int StageCount = 10;
	/// <summary>
	/// Sets the length of new achievement arrays and the pyramid count.
	/// </summary>
	public const int AchievementCountPerStage = 3;
}
