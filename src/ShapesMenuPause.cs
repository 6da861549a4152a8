/*
 * Shows the pause panel: a title and three icon buttons to resume, retry or return to the level
 * list. Resuming switches back to the game panel with no transition; retry and menu first set
 * PuzzleInlay's Cleanup flag, then switch to the game panel with a retry transition or to the
 * levels panel with a fade.
 */
using TMPro;
using UnityEngine;

public class ShapesMenuPause : MenuBase {
    public static float PAUSE_BUTTON_SCALE = 0.8f;

    public Button3D pauseButton3D;
    public Button3D retryButton3D;
    public Button3D menuButton3D;

    TextMeshPro meshPause;

    #region Constructors
    public ShapesMenuPause() {

        menuRoot.name = "MenuPause";

        this.meshPause = ToolkitUtils.CreateTextMeshPro(menuRoot.transform, Texting.PAUSE_TITLE);
        this.meshPause.color = Color.white;
        this.meshPause.transform.localScale = 0.5f * Texting.SCALE;

        pauseButton3D = CreateIconButton(ShapesIcons.ICON_PLAY, Action.GAME);
        pauseButton3D.transform.localScale = Button3D.BUTTON_SCALE;
        // Escape triggers the resume button, so the same key that pauses can also resume.
        pauseButton3D.SetKeyTrigger(KeyCode.Escape);

        retryButton3D = CreateIconButton(ShapesIcons.ICON_RETRY, Action.RETRY);
        retryButton3D.transform.localScale = Button3D.BUTTON_SCALE;

        menuButton3D = CreateIconButton(ShapesIcons.ICON_MENU, Action.MENU);
        menuButton3D.transform.localScale = Button3D.BUTTON_SCALE;

        this.UpdateVisibility(0);
    }
    #endregion

    #region Behaviour
    public override void UpdateVisibility(float iv) {
        base.UpdateVisibility(iv);
        this.LerpPos(this.meshPause.transform, -1, 1, new Vector3(1.1f, -0.32f, 0));
        this.LerpPos(this.pauseButton3D.transform, -1, -1, new Vector3(0.8f, 0.8f, 0));
        this.LerpPos(this.retryButton3D.transform, -1, -1, new Vector3(2.1f, 1.6f, 0));
        this.LerpPos(this.menuButton3D.transform, -1, -1, new Vector3(0.8f, 2.3f, 0));
    }
    public override void UpdateAction(Button3D button) {
        Action action = button.Action;
        if (action == Action.GAME)
            MenuRoot.Instance.SwitchPanel(Menu.GAME, MenuRoot.PanelTransitions.NONE);
        else if (action == Action.RETRY) {
            // Cleanup is set before the switch so the current puzzle is flagged before the panel
            // changes.
            PuzzleInlay.Instance.Cleanup = true;
            MenuRoot.Instance.SwitchPanel(Menu.GAME, MenuRoot.PanelTransitions.RETRY);
        } else if (action == Action.MENU) {
            PuzzleInlay.Instance.Cleanup = true;
            MenuRoot.Instance.SwitchPanel(Menu.LEVELS, MenuRoot.PanelTransitions.FADE);
        }
    }
    #endregion
}
