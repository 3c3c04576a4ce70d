/// <summary>
/// The game's scenes; each names its scene for 16:9 and 4:3 screens.
/// </summary>
public enum SceneType
{
	[Scene("1.MainMenu", "1.MainMenu")]
	MainMenu,
	[Scene("2.ModeSelect", "2.ModeSelect")]
	ModeSelect,
	[Scene("3.LevelSelect", "3.LevelSelect")]
	LevelSelect,
	[Scene("4.Countdown", "4.Countdown")]
	Countdown,
	[Scene("5.GameScene", "5.GameScene")]
	Gameplay,
	[Scene("6.WinScene", "6.WinScene")]
	WinScene,
}
