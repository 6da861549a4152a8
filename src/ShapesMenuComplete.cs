/*
 * Level-complete panel. LoadMenu records score, stars, gold and stats, then chooses between a
 * single chest button and the next, retry and menu buttons. It also decides whether an ad is due.
 * SwitchFinish reads the chest and ad flags that LoadMenu set: it either delays the ad and
 * unblocks the buttons when the ad is done, or postpones the ad so the chest menu can play it
 * afterwards. UpdateAction turns each button's action into a panel switch.
 */
using UnityEngine;
using TMPro;

public class ShapesMenuComplete : MenuBase
{
    private Button3D buttonNext;
	private Button3D buttonNextChest;
    private Button3D buttonRepeat;
    private Button3D buttonMenu;

    private TextMeshPro levelCompleteSign;
    private TextMeshPro pointsMesh;
    private TextMeshPro bestMesh;

	/// <summary>
	/// Set in LoadMenu: true only when a tool was in play, the score is gold and DataStorage
	/// reports a chest bonus for that tool.
	/// </summary>
	private bool chest;
	private bool ad;

    public ShapesMenuComplete() : base() 
    {
        menuRoot.name = "MenuComplete";

		// Escape is bound to both this button and buttonMenu, but LoadMenu activates only one of
		// them at a time.
		buttonNextChest = CreateIconButton (ShapesIcons.ICON_PLAY, Action.NEXT_CHEST);
		buttonNextChest.SetKeyTrigger (KeyCode.Escape);

        buttonNext = CreateIconButton(ShapesIcons.ICON_PLAY, Action.NEXT);
        buttonRepeat = CreateIconButton(ShapesIcons.ICON_RETRY, Action.RETRY);
        buttonMenu = CreateIconButton(ShapesIcons.ICON_MENU, Action.MENU);
		buttonMenu.SetKeyTrigger (KeyCode.Escape);

		// Text
		levelCompleteSign = ToolkitUtils.CreateCenteredTextMeshPro(menuRoot.transform, "LEVEL COMPLETED!");
		levelCompleteSign.transform.SetParent (menuRoot.transform);
		levelCompleteSign.transform.localScale = 0.7f * Texting.SCALE;

		pointsMesh = ToolkitUtils.CreateCenteredTextMeshPro(menuRoot.transform, "POINTS");
		pointsMesh.transform.localPosition = new Vector3 (0f, 0.3f, -0.2f);
		pointsMesh.transform.localScale = 1.0f * Texting.SCALE;
		pointsMesh.color = Color.white;

		bestMesh = ToolkitUtils.CreateTextMeshPro(menuRoot.transform, "BEST");
		bestMesh.transform.localPosition = new Vector3 (0f, -0.2f, -0.2f);
		bestMesh.transform.localScale = 0.5f * Texting.SCALE;

        UpdateVisibility(0);
    }

    public override void UpdateVisibility(float iv)
    {
        base.UpdateVisibility(iv);

        LerpPos(levelCompleteSign.transform, 0, 1, new Vector3(0f, -1f, 0));
        LerpPos(pointsMesh.transform, 0, -1, new Vector3(0f, 3f, 0));
		LerpPos(bestMesh.transform, 0, -1, new Vector3(0f, 2.2f, 0));
        LerpPos(buttonMenu.transform, 0, -1, new Vector3(-1.8f, 1.0f, 0));
        LerpPos(buttonRepeat.transform, 0, -1, new Vector3(0f, 1.0f, 0));
        LerpPos(buttonNext.transform, 0, -1, new Vector3(1.8f, 1.0f, 0));
		// Shares buttonRepeat's position; the two are never active together.
		LerpPos(buttonNextChest.transform, 0, -1, new Vector3(0f, 1.0f, 0));
    }

	public override void SwitchFinish()
	{
		base.SwitchFinish ();

		// FINISH LEVEL
		PuzzleInlay.Instance.FinishLevel();

		if (ad)
		{
			if (!chest) 
			{ 
				// Buttons stay blocked from LoadMenu until the delayed ad calls UnblockButtons.
				GameMaster.Instance.adController.DelayAd(2f, UnblockButtons);
			} 
			else 
			{ 
				GameMaster.Instance.adController.PostponeAd = true; 
			}
		}
	}

    public override void LoadMenu()
    {
        base.LoadMenu();

		// SCORE SHOWING
		pointsMesh.text = "" + PuzzleInlay.Instance.Score;

		// Read before UpdateLevelScore, so the text below shows the best from before this run.
		int previousBest = DataStorage.GetLevelScore (PuzzleInlay.Instance.ShapePattern);
		bool newHighScore = DataStorage.UpdateLevelScore (PuzzleInlay.Instance.ShapePattern, PuzzleInlay.Instance.Score);
		// Gold needs both a gold score and no tool used in this level; otherwise the plain
		// completion sound plays.
		if (!PuzzleInlay.Instance.ToolUsed && Book.currentBook.Counting.IsGold (PuzzleInlay.Instance.InlayShape, PuzzleInlay.Instance.Score)) 
		{ 
			DataStorage.SetLevelGolden (PuzzleInlay.Instance.ShapePattern); 
			Sounds.PlaySound (Sound.LEVEL_COMPLETE_GOLD);
		} 
		else 
		{ 
			Sounds.PlaySound (Sound.LEVEL_COMPLETE); 
		}

		// Record game info
		DataStorage.UpdateLevelStars (PuzzleInlay.Instance.ShapePattern, Book.currentBook.Counting.GetStars(PuzzleInlay.Instance.InlayShape, PuzzleInlay.Instance.Score));
		DataStorage.UpdateOrganizerStats (Book.currentBook.GetShapeOrganizer (PuzzleInlay.Instance.ShapePattern));
		DataStorage.UpdateBookStats (Book.currentBook);


		// When a new high score is set, the old best is not shown.
		bestMesh.text = newHighScore ? Texting.COMPLETE_NEW_HIGHSCORE : Texting.COMPLETE_BEST + previousBest;

		if (PuzzleInlay.Instance.InlayTool != null)
		{
			chest = Book.currentBook.Counting.IsGold(PuzzleInlay.Instance.InlayShape, PuzzleInlay.Instance.Score) 
				&& DataStorage.GetChestBonus (PuzzleInlay.Instance.InlayTool.Tool);
		}
		else { chest = false; }
		
		ad = GameMaster.Instance.adController.CheckPlayAd ();
		// When a chest is due, the ad is postponed rather than shown, so the buttons stay usable
		// right away.
		if (ad && !chest) { BlockButtons (); } else { UnblockButtons (); }

		buttonNextChest.gameObject.SetActive (chest);
		buttonNext.gameObject.SetActive (!chest);
		buttonRepeat.gameObject.SetActive (!chest);
		buttonMenu.gameObject.SetActive (!chest);
	}

    public override void UpdateAction(Button3D button)
    {
        Action action = button.Action;

		// Cleanup is flagged before any switch, for every action, including ones that match no
		// branch.
		PuzzleInlay.Instance.Cleanup = true;
        if (action == Action.MENU) { MenuRoot.Instance.SwitchPanel(Menu.LEVELS, MenuRoot.PanelTransitions.FADE); }
        else if (action == Action.RETRY) { MenuRoot.Instance.SwitchPanel(Menu.GAME, MenuRoot.PanelTransitions.SWITCH_OFF); }
        else if (action == Action.NEXT) 
		{
			// On a null result the level list is shown instead of a game panel.
			ShapePattern shapePattern = Book.currentBook.NextShape (PuzzleInlay.Instance.ShapePattern);
			if(shapePattern == null) { MenuRoot.Instance.SwitchPanel (Menu.LEVELS, MenuRoot.PanelTransitions.FADE); }
			else { GameMaster.Instance.ShowGamePanel (shapePattern); }
        }
		else if (action == Action.NEXT_CHEST) { MenuRoot.Instance.SwitchPanel (Menu.CHEST, MenuRoot.PanelTransitions.FADE); }
    }

	void UnblockButtons()
	{
		buttonNextChest.Block = false;
		buttonNext.Block = false;
		buttonRepeat.Block = false;
		buttonMenu.Block = false;
	}

	void BlockButtons()
	{
		buttonNextChest.Block = true;
		buttonNext.Block = true;
		buttonRepeat.Block = true;
		buttonMenu.Block = true;
	}
}
