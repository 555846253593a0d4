namespace S
{
	/// <summary>
	/// Part categories. Values run from 0 without gaps, and the DECAL values come last in a row:
	/// DecalTuningElement takes a decal's texture id as its offset from the first DECAL value.
	/// 221 is no category (the "none chosen" mark of UpgradesNotifier and InstallButton).
	/// </summary>
	public enum TuningCat
	{
		NONE = 0,
		engine = 1,
		turbo = 2,
		BREAKING_CONTROLLER = 3,
		Paint = 4,
		COLOR_DARK_GREY = 5,
		ET_BUMPER = 6,
		RIM_DEFAULT = 7,
		SPOILER_DEFAULT = 8,
		TIRE_DEFAULT = 9,
		COLOR_RED = 10,
		COLOR_WHITE = 11,
		ET_BUMPER_SPORT = 12,
		DECAL_1 = 13,
		DECAL_2 = 14,
		DECAL_3 = 15,
		DECAL_4 = 16
	}
}
