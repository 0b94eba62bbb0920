public class LevelSelector {

	/// <summary>
	/// Index of the level chosen in the level select, read by GameController. 0 at launch.
	/// </summary>
	public static int SELECTED_LEVEL = 0;
}
