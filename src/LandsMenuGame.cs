/*
 * In-game HUD made of a pause button bound to Escape and a score label, both placed through
 * UpdateVisibility. Menu events drive the puzzle singleton: loading the menu loads the game,
 * finishing the panel switch starts it, and each update shows the current score.
 */
using UnityEngine;

public class LandsMenuGame : MenuBase
{
    public Button3D buttonPause;

    private GameObject pointsRoot;
    public TMPro.TextMeshPro pointsMesh;

    public LandsMenuGame()
    {
        menuRoot.name = "MenuGame";

        buttonPause = CreateIconButton("SI_PauseIcon", Action.PAUSE);
        buttonPause.SetKeyTrigger(KeyCode.Escape);

        pointsRoot = new GameObject("PointsRoot");
        pointsRoot.transform.parent = menuRoot.transform;
        pointsRoot.transform.localScale = Vector3.one;


        pointsMesh = ToolkitUtils.CreateCenteredTextMeshPro(pointsRoot.transform, "0");
        pointsMesh.transform.localScale = 0.62f * Texting.SCALE;
        pointsMesh.gameObject.SetActive(true);
        pointsMesh.transform.localPosition = Vector3.zero;

        // This already calls into PuzzleInlay.Instance, so that instance must exist before the
        // menu is built.
        UpdateVisibility(0);

    }

    public override void UpdateVisibility(float iv)
    {
        base.UpdateVisibility(iv);

        LerpPos(buttonPause.transform, -1, -1, new Vector3(0.8f, 0.7f, 0));

        LerpPos(pointsRoot.transform, 0, 1, new Vector3(-2.6f, -0.35f, 0));

        PuzzleInlay.Instance.UpdateVisibility(iv);
    }

    public override void SwitchFinish()
    {
        base.SwitchFinish();

        PuzzleInlay.Instance.StartGame();
        PuzzleInlay.Instance.UpdateVisibility(1);
    }

    public override void LoadMenu()
    {
        base.LoadMenu();

        UpdatePointsDisplay();       

        PuzzleInlay.Instance.LoadGame();
        Sounds.PlayMusic(2, 5, true);
    }

    public override void MyUpdate(float dt)
    {
        base.MyUpdate(dt);

        UpdatePointsDisplay();
    }

    public void UpdatePointsDisplay()
    {
        pointsMesh.text = PuzzleInlay.Instance.Score.ToString();
        // The score turns red below zero and is refreshed on every MyUpdate.
        pointsMesh.color = PuzzleInlay.Instance.Score < 0 ? Color.red : Color.white;
    }

    public override void UpdateAction(Button3D button)
    {
        if (button.Action == Action.PAUSE)
        {
            // Clears any piece selection before the pause panel opens.
            PuzzleInlay.Instance.touchControl.ClearPieceSelection();
            MenuRoot.Instance.SwitchPanel(Menu.PAUSE, MenuRoot.PanelTransitions.NONE);
        }
    }


}
