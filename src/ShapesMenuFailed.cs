/*
 * Level-failed panel showing the score in red with retry and menu buttons. LoadMenu shows the
 * score and plays the failure sound. SwitchFinish calls FinishLevel after the base handling.
 * UpdateAction flags cleanup and switches to the game or the level list.
 */
using UnityEngine;
using TMPro;

public class ShapesMenuFailed : MenuBase
{
    private Button3D buttonRepeat;
    private Button3D buttonMenu;

    private TextMeshPro levelFailedSign;
    private TextMeshPro pointsMesh;

    public ShapesMenuFailed() : base() 
    {
        menuRoot.name = "MenuFailed";

        buttonRepeat = CreateIconButton(ShapesIcons.ICON_RETRY, Action.RETRY);
        buttonMenu = CreateIconButton(ShapesIcons.ICON_MENU, Action.MENU);
		// Escape acts as the menu button.
		buttonMenu.SetKeyTrigger (KeyCode.Escape);

        // Text
		levelFailedSign = ToolkitUtils.CreateCenteredTextMeshPro(menuRoot.transform, "LEVEL FAILED!");
		levelFailedSign.transform.SetParent (menuRoot.transform);
		levelFailedSign.transform.localScale = 0.7f * Texting.SCALE;
		levelFailedSign.color = Color.red;

		pointsMesh = ToolkitUtils.CreateCenteredTextMeshPro(menuRoot.transform, "POINTS");
		pointsMesh.transform.localPosition = new Vector3 (0f, 0.3f, -0.2f);
		pointsMesh.transform.localScale = 1.0f * Texting.SCALE;
		pointsMesh.color = Color.red;

        UpdateVisibility(0);
    }

    public override void UpdateVisibility(float iv)
    {
        base.UpdateVisibility(iv);

        LerpPos(levelFailedSign.transform, 0, 1, new Vector3(0f, -1f, 0));
		LerpPos(pointsMesh.transform, 0, -1, new Vector3(0f, 2.5f, 0));

        // The two buttons sit 0.9 either side of centre, closer than the three-button layout of
        // the completion panel.
        LerpPos(buttonMenu.transform, 0, -1, new Vector3(-0.9f, 1.0f, 0));
		LerpPos(buttonRepeat.transform, 0, -1, new Vector3(0.9f, 1.0f, 0));
    }

	public override void SwitchFinish()
	{
		base.SwitchFinish ();

		// FINISH LEVEL
		PuzzleInlay.Instance.FinishLevel();
	}

	public override void MyUpdate (float dt)
	{
		base.MyUpdate (dt);
	}

    public override void LoadMenu()
    {
        base.LoadMenu();

		// SCORE SHOWING
		pointsMesh.text = "" + PuzzleInlay.Instance.Score;

		Sounds.PlaySound (Sound.LEVEL_FAILED);
    }

    public override void UpdateAction(Button3D button)
    {
        Action action = button.Action;
		// Cleanup is flagged before either switch, as in the completion panel.
		PuzzleInlay.Instance.Cleanup = true;
        if (action == Action.MENU) { MenuRoot.Instance.SwitchPanel(Menu.LEVELS, MenuRoot.PanelTransitions.FADE); }
        else if (action == Action.RETRY) { MenuRoot.Instance.SwitchPanel(Menu.GAME, MenuRoot.PanelTransitions.SWITCH_OFF); }
    }
}
