/// <summary>
/// PlayerPrefs keys. LEVEL_VERSION is a prefix: LevelScript appends the section, "_" and the
/// level's index.
/// </summary>
public class Constant {
	public const string SECTION_ID = "section_id";
	public const string LEVEL_VERSION = "level_version";
	public const string BUY_SECTION_2 = "buy_section_2";
	public const string BUY_SECTION_3 = "buy_section_3";
	public const string BUY_SECTION_4 = "buy_section_4";
	public const string INTRO_SCENE_PLAYED = "intro_scene_played";
}
