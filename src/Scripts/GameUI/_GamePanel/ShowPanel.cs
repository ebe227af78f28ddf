/// <summary>
/// Holds the static CurrentPanel that GameUIManager sets when showing panels and reads to route
/// Escape.
/// </summary>
public class ShowPanel {

	public enum Panel
	{
		None,
		MainPanel,
		SetPanel,
		HelpPanel,
		LevelPanel,
		PlayerCountryPanel,
		EnemyCountryPanel,
		QuitPanel,
		GamePanel,
		PausePanel,
		RevivePanel,
		OtherPanel
	}

	static public Panel CurrentPanel;

	public ShowPanel()
	{
		MyLogUtils.log_stack ("called  ====   ShowPanel..ctor");
	}
}
