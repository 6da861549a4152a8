/*
 * Shows a rules sign: a background prefab holding five prebuilt pages, each registered in
 * pagesDictionary under an Info key. Before the panel opens, SetInfoPages chooses which pages
 * appear and in what order. LoadMenu then resets page positions, records the previous menu as
 * OkMenu and sets the page count, and UpdatePage shows only the current page. MyUpdate runs a
 * one-second loop on the rotation and tap sprites gathered while building the pages. When no press
 * is held, it also slides a dragged page back to world x 0.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ShapesMenuInfo : MenuBase {

    GameObject infoBack;
    GameObject currentPageObj;
    GameObject[] infoPages;

    /// <summary>
    /// Seconds into the current one-second animation cycle, kept below 1.
    /// </summary>
    float animationIv;
    /// <summary>
    /// Base angle of the rotation sprites in degrees, stepping by 60 each cycle and wrapping at
    /// 360.
    /// </summary>
    float currentRotation;
    /// <summary>
    /// Holds every built page keyed by Info. Each Prepare method adds a distinct key, since Add
    /// throws on a duplicate.
    /// </summary>
    Dictionary<Info, GameObject> pagesDictionary = new Dictionary<Info, GameObject>();
    /// <summary>
    /// The sprites that turn (rotations) and the sprites that blink (taps) in MyUpdate, filled by
    /// the three pages that show the rotation demo.
    /// </summary>
    List<GameObject> rotations = new List<GameObject>();
    List<GameObject> taps = new List<GameObject>();

    public ShapesMenuInfo() {
        menuRoot.name = "MenuInfo";

        infoBack = ToolkitUtils.InstantiateResource("Prefabs/InformationSign");
        infoBack.transform.SetParent(menuRoot.transform);
        infoBack.transform.localPosition = Vector3.zero;

        PreparePage11();
        PreparePage12();
        PrepareColor21();
        PrepareColor22();
        PrepareEnigma31();
        
        UpdateVisibility(0);
    }

    public override void UpdateVisibility(float iv) {
        base.UpdateVisibility(iv);

        LerpPos(infoBack.transform, 0, 0, new Vector3(0, 6, 5));
    }

    public override void LoadMenu() {
        base.LoadMenu();
        // Records the panel that was showing before this one as OkMenu.
        OkMenu = MenuRoot.Instance.PreviousMenu;

        // Puts every page back at x 0, z -1, undoing any drag offset left from the last visit.
        foreach (var pairValue in pagesDictionary) {
            pairValue.Value.transform.localPosition = new Vector3(0, 0, -1);
        }

        // Relies on SetInfoPages having run. With two pages, MaxPages is 2 and the view starts on
        // the first.
        MaxPages = infoPages.Length;
        CurrentPage = 0;
    }

    public override void ProcessInput() {
        base.ProcessInput();

        if (InputState.PrimPressing) {
            // The current page follows half the normalized drag, keeping z -1 like its resting
            // position.
            currentPageObj.transform.localPosition = new Vector3(0.5f * InputState.NormDrag.x, 0, -1);
        }
    }

    public override void MyUpdate(float dt) {
        base.MyUpdate(dt);

        // Each full second adds 60 degrees and keeps only the fractional time. A dt that jumps
        // past 1 still adds just one step: for example, 0.9 + 0.3 leaves 0.2 and adds 60.
        animationIv += dt;
        if (animationIv >= 1) {
            currentRotation += 60;
            currentRotation %= 360;
            animationIv %= 1;
        }

        // During the first half-second the angle sweeps linearly from currentRotation to
        // currentRotation+60 with the taps hidden; the second half holds at +60 with the taps
        // shown. For example, currentRotation 120 at animationIv 0.25 gives -150 degrees. The hold
        // is -180, which is exactly where the next cycle, now based on 180, starts.
        if (animationIv < 0.5f) {
            for (int i = 0; i < rotations.Count; i++) rotations[i].transform.localRotation = Quaternion.Euler(0, 0, -(currentRotation +60 * animationIv / 0.5f));
            for (int i = 0; i < taps.Count; i++) taps[i].gameObject.SetActive(false);
        } else {
            for (int i = 0; i < rotations.Count; i++) rotations[i].transform.localRotation = Quaternion.Euler(0, 0, -(currentRotation + 60));
            for (int i = 0; i < taps.Count; i++) taps[i].gameObject.SetActive(true);
        }
            
        if (!InputState.PrimPressing) {
            const float SLIDE_SPEED = 20;

            // d is the page's world x, so the page is pulled toward world x 0 at up to 20 units
            // per second. Each step is clamped at d, so for example d 0.1 with dt 0.02 moves 0.1
            // rather than 0.4.
            float d = currentPageObj.transform.position.x;
            if (d > 0) {
                float dX = SLIDE_SPEED * dt;
                if (dX > d) dX = d;
                currentPageObj.transform.localPosition += new Vector3(-dX, 0, 0);
            } else if (d < 0) {
                float dX = -SLIDE_SPEED * dt;
                if (dX < d) dX = d;
                currentPageObj.transform.localPosition += new Vector3(-dX, 0, 0);
            }
        }
    }

    public override void UpdatePage() {
        base.UpdatePage();

        // Hides every built page, including ones not listed in infoPages, then shows only the
        // selected one.
        currentPageObj = infoPages[CurrentPage];

        foreach(var pair in pagesDictionary) {
            pair.Value.SetActive(false);
        }

        currentPageObj.SetActive(true);
    }
        
    public void SetInfoPages(Info[] pages) {
        // Maps each Info key to its prebuilt page in the given order. A key with no page makes the
        // dictionary indexer throw KeyNotFoundException.
        infoPages = new GameObject[pages.Length];
        for (int i = 0; i < pages.Length; i++) {
            infoPages[i] = pagesDictionary[pages[i]];
        }
    }

    void PreparePage11() {
        // Each page is parented to the sign at z -1 and scaled 0.7, and all offsets below are in
        // the page's local space.
        GameObject page = new GameObject("Info1");
        page.transform.SetParent(infoBack.transform);
        page.transform.localPosition = new Vector3(0, 0, -1);
        page.transform.localScale = (0.7f) * Vector3.one;

        // shift moves the top block as a group. At (0.4, -0.4) it puts the fill text at (-1.64,
        // -3.56), the same spot the charm and enigma pages use directly.
        Vector3 shift = new Vector3(0.4f, -0.4f, 0);

        TextMeshPro tm;
        tm = ToolkitUtils.CreateTextMeshPro(page.transform, Texting.INFO_FILL);
        tm.transform.localPosition = new Vector3(-2.04f, -3.16f, 0) + shift;
        tm.transform.localScale = (0.6f + 0.1f) * Texting.SCALE;

        SpriteRenderer sr;
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_piramid");
        sr.transform.localPosition = new Vector3(2.5f, -3.8f, 0) + shift;

        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_arrow");
        sr.transform.localPosition = new Vector3(0.5f, -3.9f, 0) + shift;

        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_dragging");
        sr.transform.localPosition = new Vector3(-1.55f, -5.7f, 0) + shift;

        tm = ToolkitUtils.CreateTextMeshPro(page.transform, Texting.INFO_ROTATE);
        tm.alignment = TextAlignmentOptions.Center;
        tm.transform.localPosition = new Vector3(0, -7 - 1.4f, 0);
        tm.transform.localScale = (0.6f + 0.1f) * Texting.SCALE;

        // shift2 drops the rotation demo by 1.6, so the rotation sprite lands at y -10.19, the tap
        // at -10.96 and the hand at -11.9. The tap and hand are stepped forward in z, to -0.5 and
        // -1.
        Vector3 shift2 = new Vector3(0, -1.6f, 0);
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_rotation");
        sr.transform.localPosition = new Vector3(-0.01f, -8.59f, 0) + shift2;
        // Registered for the spin in MyUpdate, while the tap sprite below is registered for
        // blinking.
        rotations.Add(sr.gameObject);
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_tap");
        sr.transform.localPosition = new Vector3(0, -9.36f, -0.5f) + shift2;
        taps.Add(sr.gameObject);
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_righthand");
        sr.transform.localPosition = new Vector3(0.31f, -10.3f, -1f) + shift2;

        pagesDictionary.Add(Info.TRADITIONAL_PLACE, page);
    }

    void PreparePage12() {
        GameObject page = new GameObject("Info2");
        page.transform.SetParent(infoBack.transform);
        page.transform.localPosition = new Vector3(0, 0, -1);
        page.transform.localScale = (0.7f) * Vector3.one;

        // Only the picture uses shift, landing at y -7.77 at 0.8 scale; the text lines are placed
        // directly.
        Vector3 shift = new Vector3(0, -7f, 0);

        SpriteRenderer sr;
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_12");
        sr.transform.localPosition = shift + new Vector3(0, -0.77f, 0);
        sr.transform.localScale = 0.8f * Vector3.one;

        TextMeshPro tm;
        // A literal -5 label drawn in dark red.
        tm = ToolkitUtils.CreateTextMeshPro(page.transform, (-5).ToString());
        tm.color = new Color(0.5f, 0, 0);
        tm.transform.localPosition = new Vector3(3, -10.8f, 0);
        tm.transform.localScale = (0.6f + 0.1f) * Texting.SCALE;

        tm = ToolkitUtils.CreateTextMeshPro(page.transform, Texting.INFO_HAMMER);
        tm.color = Color.white;
        tm.transform.localPosition = new Vector3(-2.83f, -3f, 0);
        tm.transform.localScale = (0.6f +0.1f) * Texting.SCALE;
        
        tm = ToolkitUtils.CreateTextMeshPro(page.transform, Texting.INFO_CHEST);
        tm.color = Color.white;
        tm.transform.localPosition = new Vector3(0, -7.12f, 0);
        tm.transform.localScale = (0.6f +0.1f) * Texting.SCALE;
        
        tm = ToolkitUtils.CreateTextMeshPro(page.transform, Texting.INFO_FURNACE);
        tm.color = Color.white;
        tm.transform.localPosition = new Vector3(0.18f, -10.54f, 0);
        tm.transform.localScale = (0.6f +0.1f) * Texting.SCALE;

        pagesDictionary.Add(Info.TRADITIONAL_TOOLS, page);
    }

    void PrepareColor21() {
        // Same layout as the first traditional page but without shift, since its fill-text
        // position already includes that offset.
        GameObject page = new GameObject("Info1");
        page.transform.SetParent(infoBack.transform);
        page.transform.localPosition = new Vector3(0, 0, -1);
        page.transform.localScale = 0.7f * Vector3.one;

        TextMeshPro tm;
        tm = ToolkitUtils.CreateTextMeshPro(page.transform, Texting.INFO_FILL);
        tm.transform.localPosition = new Vector3(-1.64f, -3.56f, 0);
        tm.transform.localScale = (0.6f + 0.1f) * Texting.SCALE;

        SpriteRenderer sr;
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_211");
        sr.transform.localPosition = new Vector3(0.32f, -5.6f, 0);

        tm = ToolkitUtils.CreateTextMeshPro(page.transform, Texting.INFO_ROTATE);
        tm.alignment = TextAlignmentOptions.Center;
        tm.transform.localPosition = new Vector3(0, -7 - 1.4f, 0);
        tm.transform.localScale = (0.6f + 0.1f) * Texting.SCALE;

        Vector3 shift2 = new Vector3(0, -1.6f, 0);
        // Uses a different rotation sprite, with the same offsets and the same rotation and tap
        // registration.
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_rotation2");
        sr.transform.localPosition = new Vector3(-0.01f, -8.59f, 0) + shift2;
        rotations.Add(sr.gameObject);
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_tap");
        sr.transform.localPosition = new Vector3(0, -9.36f, -0.5f) + shift2;
        taps.Add(sr.gameObject);
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_righthand");
        sr.transform.localPosition = new Vector3(0.31f, -10.3f, -1f) + shift2;

        pagesDictionary.Add(Info.CHARM_PLACE, page);
    }

    void PrepareColor22() {
        GameObject page = new GameObject("Info2");
        page.transform.SetParent(infoBack.transform);
        page.transform.localPosition = new Vector3(0, 0, -1);
        page.transform.localScale = 0.7f * Vector3.one;

        Vector3 shift = new Vector3(0, -7f, 0);

        SpriteRenderer sr;
        // The picture is placed as on the traditional tools page, at y -7.77, while the text lines
        // sit slightly higher than on that page.
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_22");
        sr.transform.localPosition = shift + new Vector3(0, -0.77f, 0);
        sr.transform.localScale = 0.8f * Vector3.one;

        TextMeshPro tm;
        tm = ToolkitUtils.CreateTextMeshPro(page.transform, (-5).ToString());
        tm.color = new Color(0.5f, 0, 0);
        tm.transform.localPosition = new Vector3(3, -10.6f, 0);
        tm.transform.localScale = (0.6f + 0.1f) * Texting.SCALE;

        tm = ToolkitUtils.CreateTextMeshPro(page.transform, Texting.INFO_POTION);
        tm.color = Color.white;
        tm.transform.localPosition = new Vector3(-2.83f, -2.7f, 0);
        tm.transform.localScale = (0.6f + 0.1f) * Texting.SCALE;
        
        tm = ToolkitUtils.CreateTextMeshPro(page.transform, Texting.INFO_CHEST);
        tm.color = Color.white;
        tm.transform.localPosition = new Vector3(0, -6.8f, 0);
        tm.transform.localScale = (0.6f + 0.1f) * Texting.SCALE;
        
        tm = ToolkitUtils.CreateTextMeshPro(page.transform, Texting.INFO_FURNACE);
        tm.color = Color.white;
        tm.transform.localPosition = new Vector3(0.18f, -10.2f, 0);
        tm.transform.localScale = (0.6f + 0.1f) * Texting.SCALE;

        pagesDictionary.Add(Info.CHARM_TOOLS, page);
    }

    void PrepareEnigma31() {
        // Enigma page: fill text, a light green centered enigma note at 0.5 scale, a picture, and
        // the rotation demo, whose rotate text sits 0.2 lower than on the other pages.
        GameObject page = new GameObject("Info3");
        page.transform.SetParent(infoBack.transform);
        page.transform.localPosition = new Vector3(0, 0, -1);
        page.transform.localScale = 0.7f * Vector3.one;

        TextMeshPro tm;
        tm = ToolkitUtils.CreateTextMeshPro(page.transform, Texting.INFO_FILL);
        tm.transform.localPosition = new Vector3(-1.64f, -3.56f, 0);
        tm.transform.localScale = (0.6f + 0.1f) * Texting.SCALE;

        tm = ToolkitUtils.CreateTextMeshPro(page.transform, Texting.INFO_ENIGMA);
        tm.alignment = TextAlignmentOptions.Center;
        tm.color = new Color(0.5f, 1f, 0.5f);
        tm.transform.localPosition = new Vector3(2.3f, -6.2f, 0);
        tm.transform.localScale = (0.5f) * Texting.SCALE;

        SpriteRenderer sr;
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_311");
        sr.transform.localPosition = new Vector3(0.32f, -5.6f, 0);

        tm = ToolkitUtils.CreateTextMeshPro(page.transform, Texting.INFO_ROTATE);
        tm.alignment = TextAlignmentOptions.Center;
        tm.transform.localPosition = new Vector3(0, -7 - 1.6f, 0);
        tm.transform.localScale = (0.6f + 0.1f) * Texting.SCALE;

        Vector3 shift2 = new Vector3(0, -1.6f, 0);
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_rotation");
        sr.transform.localPosition = new Vector3(-0.01f, -8.59f, 0) + shift2;
        rotations.Add(sr.gameObject);
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_tap");
        sr.transform.localPosition = new Vector3(0, -9.36f, -0.5f) + shift2;
        taps.Add(sr.gameObject);
        sr = ToolkitUtils.CreateSpriteRenderer(page.transform, "Info/info_righthand");
        sr.transform.localPosition = new Vector3(0.31f, -10.3f, -1f) + shift2;

        // Its rotation and tap sprites share the same lists as the other demo pages, so all three
        // animate in step with one angle.
        pagesDictionary.Add(Info.ENIGMA_PLACE, page);
    }
}
