/*
 * Writes the puzzle count for the current theme into the board's child label, as a two-digit
 * number over 72, once on Start.
 */
using UnityEngine;

public class PuzzleBoard : MonoBehaviour {
	
	#region UI object 
	private UILabel dialogBox;
	private int maximumThemeLevel = 3;
	#endregion
	
	#region UI Rendering
	private void Start()
	{
		Initialization();
		SetTotalPuzzleInTheme();
	}
	
	private void Initialization()
	{
		if(dialogBox == null)
			dialogBox = transform.GetComponentInChildren<UILabel >();
	}
	#endregion
	
	#region Puzzle
	public void SetTotalPuzzleInTheme()
	{
		GameContext _context = GameContext.GetInstance;
		SaveDataManager data = SaveDataManager.GetInstance;
		
		// Level 0 is replaced by the played theme, and that value is written back into the
		// context.
		if(_context.ThemeLevel == 0)
			_context.ThemeLevel = _context.PlayedThemeLevel;
		
		// The "00" format pads to at least two digits: 5 gives "05/72" and 12 gives "12/72".
		dialogBox.text = data.GetPuzzlesInTheme(_context.ThemeLevel).ToString("00");
		dialogBox.text += "/72";
	}
	#endregion
}
