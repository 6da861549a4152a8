/*
 * Runs the in-game overlay: a pause button and a centered score text. The pause button is parented
 * under GameRoot rather than this menu and moved to the game layer. Opening the menu loads and
 * starts the PuzzleInlay game and plays music. Each frame the score text is refreshed, and a pause
 * press clears the piece selection and refreshes the enigma counters before the pause panel opens.
 */
using TMPro;
using UnityEngine;

public class ShapesMenuGame : MenuBase {
        
    public Button3D buttonPause;

    GameObject pointsRoot;
    public TextMeshPro pointsMesh;

    public ShapesMenuGame() {
        menuRoot.name = "MenuGame";

        buttonPause = CreateIconButton("SI_PauseIcon", Action.PAUSE);
        buttonPause.SetKeyTrigger(KeyCode.Escape);
        // Because the button hangs under GameRoot, UpdateVisibility places it relative to
        // GameRoot.Instance.GetLocalTop() instead of relying on the menu root.
        buttonPause.transform.parent = GameRoot.Instance.transform;
        ToolkitUtils.ChangeLayer(buttonPause.gameObject, PuzzleInlay.GAME_LAYER);

        pointsRoot = new GameObject("PointsRoot");
        pointsRoot.transform.parent = menuRoot.transform;
        pointsRoot.transform.localScale = Vector3.one;
        pointsMesh = ToolkitUtils.CreateCenteredTextMeshPro(pointsRoot.transform, "0");
        pointsMesh.transform.localScale = 0.62f * Texting.SCALE;
        pointsMesh.gameObject.SetActive(true);
        pointsMesh.transform.localPosition = Vector3.zero;

        UpdateVisibility(0);
    }
        
    public override void UpdateVisibility(float iv) {
        base.UpdateVisibility(iv);
        // Slides the button down from above as iv rises: the extra Y offset is 7*(1-iv), so iv 0
        // puts it 7 units higher, iv 0.5 puts it 3.5 higher, and iv 1 leaves it at the top anchor
        // plus (4.9, -1.25).
        buttonPause.transform.localPosition = GameRoot.Instance.GetLocalTop() + new Vector3(4.9f, -1.25f, 0) + new Vector3(0, 7 * (1 - iv), 0);
        if (iv == 0) {
            buttonPause.gameObject.SetActive(false);
        } else {
            if (!buttonPause.gameObject.activeSelf) buttonPause.gameObject.SetActive(true);
        }

        LerpPos(pointsRoot.transform, 0, 1, new Vector3(-2.6f, -0.35f, 0));

        PuzzleInlay.Instance.UpdateVisibility(iv);
    }

    public override void LoadMenu() {
        base.LoadMenu();

        UpdatePointsDisplay();
        PuzzleInlay.Instance.LoadGame();
        PuzzleInlay.Instance.StartGame();
        Sounds.PlayMusic(2, 5, true);
    }

    public override void MyUpdate(float dt) {
        base.MyUpdate(dt);

        UpdatePointsDisplay();
    }

    public void UpdatePointsDisplay() {
        // Enigma patterns show no score. Otherwise a negative score such as -3 is drawn red, and 0
        // or more is white.
        if (PuzzleInlay.Instance.ShapePattern != null && PuzzleInlay.Instance.ShapePattern.UseEnigma) {
            pointsMesh.text = string.Empty;
        } else {
            pointsMesh.text = PuzzleInlay.Instance.Score.ToString();
            pointsMesh.color = PuzzleInlay.Instance.Score < 0 ? Color.red : Color.white;
        }
    }

    public override void UpdateAction(Button3D button) {
        if (button.Action == Action.PAUSE) {
            // Clears the selection and refreshes the counters before switching, and the switch
            // uses no transition.
            PuzzleInlay.Instance.touchControl.ClearPieceSelection();
            PuzzleInlay.Instance.UpdateEnigmaCounters();
            MenuRoot.Instance.SwitchPanel(Menu.PAUSE, MenuRoot.PanelTransitions.NONE);
        }
    }
}
