/*
 * Shows a level-selection screen built as an opened book: an optional row of tabs along the top
 * and a page of level cards that can be dragged sideways and springs back when released. LoadMenu
 * rebuilds the book prefab and tabs, then restores the stored tab, which also sets the page count
 * and current page. UpdatePage writes the new page to Book.currentBook and rebuilds the cards.
 * Clicking a card's Button3D calls UpdateAction, which looks the card up in levelsFrames to find
 * its level. The book state lives in Book.currentBook and is read on each rebuild.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ShapesMenuLevels : MenuBase {
    /// <summary>
    /// PAGE_WIDTH and PAGE_HEIGHT are divided by the book's levels per row and rows per page to
    /// space the cards on a page.
    /// </summary>
    const float PAGE_WIDTH = 5.2f;
    const float PAGE_HEIGHT = 6.0f;
    const float DOT_WIDTH = 0.47f;

    /// <summary>
    /// Applied to the slide, the book prefab and the tab row, so all three keep the same
    /// proportions.
    /// </summary>
    const float SCALE_BOOK = 1.2f;

    #region Transform Containers
    public GameObject openedBook;
    public GameObject levelsRoot;
    public GameObject levelsSlide;
    public GameObject bookTabs;
    public GameObject page;
    #endregion

    /// <summary>
    /// Holds only unlocked cards' buttons, so PrepareLevels can destroy them before building the
    /// next page.
    /// </summary>
    List<Button3D> levelButtons = new List<Button3D>();
    /// <summary>
    /// tabButtons and tabRenderers are filled together in PrepareTabs, so index i in both refers to
    /// tab i, which SetTab relies on.
    /// </summary>
    List<Button3D> tabButtons = new List<Button3D>();
    List<MeshRenderer> tabRenderers = new List<MeshRenderer>();

    /// <summary>
    /// levelsFrames[i] is the card for PageLevels[i], locked or not, so a clicked card's index maps
    /// straight to its level.
    /// </summary>
    public GameObject[] levelsFrames;
    Material tabOn;
    Material tabOff;

    #region Constructors
    /// <summary>
    /// Builds levelsRoot under menuRoot and levelsSlide under levelsRoot; the book, tabs and pages
    /// are created later in LoadMenu and UpdatePage.
    /// </summary>
    public ShapesMenuLevels() {

        menuRoot.name = "MenuLevels";
        this.BackMenu = Menu.HOME;

        levelsRoot = new GameObject("LevelsRoot");
        levelsRoot.transform.parent = menuRoot.transform;
        levelsRoot.transform.localScale = Vector3.one;
        levelsRoot.transform.localPosition = Vector3.zero;

        levelsSlide = new GameObject("LevelsSlide");
        levelsSlide.transform.parent = levelsRoot.transform;
        levelsSlide.transform.localScale = SCALE_BOOK * Vector3.one;
        levelsSlide.transform.localPosition = Vector3.zero;

        tabOn = ToolkitUtils.GetResourceMaterial("Tab_On");
        tabOff = ToolkitUtils.GetResourceMaterial("Tab_Off");

        UpdateVisibility(0);
    }
    #endregion


    #region Behaviour
    public override void MyUpdate(float dt) {
        base.MyUpdate(dt);
        this.UpdateSlide(dt);
    }

    /// <summary>
    /// InitBook runs first because BuildBook, PrepareTabs and SetTab all read Book.currentBook;
    /// PrepareTabs must come before SetTab so the tab lists are filled.
    /// </summary>
    public override void LoadMenu() {
        Book.currentBook.InitBook();
        BuildBook();
        PrepareTabs();
        // -2 tells SetTab to reuse the stored tab instead of writing a new one.
        SetTab(-2);
        levelsSlide.transform.localPosition = new Vector3(0, 0, 0);
        Sounds.PlayMusic(0, 2, false);
    }

    public override void UpdateVisibility(float iv) {
        base.UpdateVisibility(iv);
        this.LerpPos(levelsRoot.transform, 0, 0, new Vector3(0, -0.2f, 0));
    }

    /// <summary>
    /// While the primary press is held the slide follows the drag, unless the press is on a tab, so
    /// tapping a tab doesn't move the page.
    /// </summary>
    public override void ProcessInput() {
        base.ProcessInput();
        if (InputState.PrimPressing) {
            for (int i = 0; i < this.tabButtons.Count; i++)
                if (InputState.IsSelected(this.tabButtons[i].gameObject))
                    return;

            // Drag is scaled by 0.4, so a normalized drag of 1 moves the slide 0.4 units;
            // UpdateSlide pulls it back once released.
            levelsSlide.transform.localPosition = new Vector3(0.4f * InputState.NormDrag.x, 0, 0);
        }
    }

    public override void UpdateAction(Button3D button) {
        base.UpdateAction(button);

        Action action = button.Action;
        switch (action) {
            case Action.GAME:
                List<ShapePattern> levelsPageLevels = Book.currentBook.PageLevels;
                // Locked cards have no Button3D, so only unlocked cards reach this search.
                for (int i = 0; i < levelsFrames.Length; i++)
                    if (button.gameObject == levelsFrames[i].gameObject) {
                        GameMaster.Instance.ShowGamePanel(levelsPageLevels[i]);
                        break;
                    }
                break;
            case Action.TAB:
                // Reselecting the current tab is ignored, so the page is not reset.
                if (Book.currentBook.Tab != button.Param)
                    SetTab(button.Param);
                break;
        }
    }

    /// <summary>
    /// The page number is stored in the book before PrepareLevels, which reads PageLevels for that
    /// page.
    /// </summary>
    public override void UpdatePage() {
        base.UpdatePage();
        Book.currentBook.Page = CurrentPage;
        PrepareLevels();
        // Flips and doubles the drag offset so the new page enters from the other side: a slide at
        // 0.3 jumps to -0.6, then UpdateSlide springs it back to 0.
        levelsSlide.transform.localPosition = -2f * levelsSlide.transform.localPosition;
    }
    #endregion

    #region Tools
    /// <summary>
    /// A tab index of -2 reads the stored tab; any other value is stored as the new tab. The
    /// selected tab gets tabOn and sits at height 0, the rest get tabOff and drop to -0.2.
    /// </summary>
    private void SetTab(int idx) {
        if (idx == -2)
            idx = Book.currentBook.Tab;
        else
            Book.currentBook.Tab = idx;

        for (int i = 0; i < tabButtons.Count; i++) {
            tabRenderers[i].material = (i != idx) ? tabOff : tabOn;
            tabRenderers[i].transform.parent.localPosition = new Vector3(0, (i != idx) ? -0.2f : 0, 0);
        }

        // Read after the tab is stored; MaxPages is one more than the book's MaxPage.
        MaxPages = Book.currentBook.MaxPage + 1;
        CurrentPage = Book.currentBook.Page;
    }
    /// <summary>
    /// The opened book is destroyed and created again on every LoadMenu, scaled by SCALE_BOOK to
    /// (9.6, 9.6, 4.8).
    /// </summary>
    private void BuildBook() {

        if (openedBook != null) {
            GameObject.Destroy(openedBook);
            openedBook = null;
        }

        if (openedBook == null) {
            openedBook = ToolkitUtils.InstantiateResource("Prefabs/OpenedBook");
            openedBook.transform.parent = levelsRoot.transform;
            openedBook.transform.localScale = SCALE_BOOK * new Vector3(8f, 8f, 4);
            openedBook.transform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// Old tabs are destroyed and both lists cleared before rebuilding, so repeated loads don't
    /// stack tabs. Untabbed books end with empty lists, so SetTab changes no tab.
    /// </summary>
    private void PrepareTabs() {
        if (bookTabs != null) {
            for (int f = 0; f < tabButtons.Count; f++)
                tabButtons[f].DestroyButton();

            GameObject.Destroy(bookTabs);

            tabRenderers.Clear();
            tabButtons.Clear();
            bookTabs = null;
        }

        if (!Book.currentBook.Tabbed)
            return;

        if (bookTabs == null) {
            bookTabs = new GameObject("tabs");
            bookTabs.transform.parent = levelsRoot.transform;
            bookTabs.transform.localPosition = new Vector3(0, 4.2f, 0.25f);
            bookTabs.transform.localScale = SCALE_BOOK * Vector3.one;

            // Spacing between tab centers: 5.2 / 3.125 = 1.664.
            float sep = 5.2f / 3.125f;
            int tabCount = Book.currentBook.TabOrganizers.Count;
            for (int i = 0; i < tabCount; i++) {

                GameObject tabButton = ToolkitUtils.InstantiateResource("Prefabs/BookTab");
                tabButton.transform.parent = bookTabs.transform;
                tabButton.transform.localScale = new Vector3(1f, 1f, 1f);

                // Centers the row: with 3 tabs ox = (-1.5 + 0.5) * 1.664 = -1.664, placing tabs at
                // -1.664, 0 and 1.664.
                float ox = (-0.5f * tabCount + 0.5f) * sep;
                tabButton.transform.localPosition = new Vector3(ox + i * sep, 0, 0);

                BoxCollider collider = tabButton.AddComponent<BoxCollider>();
                collider.size = new Vector3(1.7f, 1.1f, 0.1f);
                collider.center = new Vector3(0, 0.2f, 0);

                Button3D boxButton = tabButton.AddComponent<Button3D>();
                boxButton.InitButton(Action.TAB, this);
                // Param carries the tab index that UpdateAction passes to SetTab.
                boxButton.Param = i;

                tabButtons.Add(boxButton);

                MeshRenderer tabRenderer = tabButton.GetComponentInChildren<MeshRenderer>(true);
                tabRenderers.Add(tabRenderer);

                if (i == -1) {
                    for (int j = 0; j < Book.currentBook.TabOrganizers.Count; j++) {
                        SpriteRenderer sprite = null;
                        string prefix = (DataStorage.GetOrganizerStats(Book.currentBook.TabOrganizers[j]) != 100) ? "tab_off_" : "tab_on_";
                        sprite = ToolkitUtils.CreateSpriteRenderer(tabRenderer.transform.parent, prefix + Book.currentBook.TabOrganizers[j].shapeType);
                        sprite.transform.localPosition = new Vector3((-1 + j) * 0.35f, 0.2f, -0.02f - j * 0.001f);
                        sprite.transform.localScale = 0.2f * new Vector3(1, 1, 1);
                    }
                } else {
                    SpriteRenderer sprite = null;
                    // An organizer whose stats equal 100 gets the tab_on_ icon for its shape type;
                    // any other value gets tab_off_.
                    string prefix = (DataStorage.GetOrganizerStats(Book.currentBook.TabOrganizers[i]) != 100) ? "tab_off_" : "tab_on_";
                    sprite = ToolkitUtils.CreateSpriteRenderer(tabRenderer.transform.parent, prefix + Book.currentBook.TabOrganizers[i].shapeType);
                    sprite.transform.localPosition = new Vector3(0, 0.2f, -0.02f);
                    sprite.transform.localScale = 0.25f * new Vector3(1, 1, 1);
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the page from PageLevels on every page turn. Cards are filled row by row: card f
    /// sits in column f % LevelsPerRow and line f / LevelsPerRow.
    /// </summary>
    private void PrepareLevels() {
        // Destroys the previous page and its buttons first, since each page turn builds a fresh
        // one.
        if (page != null) {
            for (int f = 0; f < levelButtons.Count; f++)
                levelButtons[f].DestroyButton();

            GameObject.Destroy(page);
            levelButtons.Clear();
            page = null;
        }

        if (page == null) {
            page = new GameObject("Page");
            page.transform.parent = levelsSlide.transform;
            page.transform.localPosition = new Vector3(-2.6f, 0.137f, 0.05f);
            page.transform.localScale = Vector3.one;

            List<ShapePattern> pageLevels = Book.currentBook.PageLevels;

            // With 4 levels per row, 0.65 is half a column, so card centers land at -1.95, -0.65,
            // 0.65 and 1.95 after the page's -2.6 shift.
            Vector3 offset = new Vector3(0.65f, 2f, -0.03f);

            // With 4 levels per row, dx = 5.2 / 4 = 1.3.
            float dx = PAGE_WIDTH / Book.currentBook.LevelsPerRow;
            float dy = PAGE_HEIGHT / Book.currentBook.RowsPerPage;

            levelsFrames = new GameObject[pageLevels.Count];

            float shapeScale = 5f;

            for (int f = 0; f < pageLevels.Count; f++) {

                GameObject levelCard = new GameObject("Level");
                levelCard.transform.parent = page.transform;
                levelCard.transform.localScale = 0.1f * Vector3.one;
                // Integer division gives the row: with 4 per row, card 5 sits in column 1, row 1,
                // at (1.3, -dy) plus offset.
                levelCard.transform.localPosition = new Vector3((f % Book.currentBook.LevelsPerRow) * dx, -(f / Book.currentBook.LevelsPerRow) * dy, 0) + offset;

                levelsFrames[f] = levelCard;

                if (!Book.currentBook.IsLocked(pageLevels[f])) {
                    var levelText = ToolkitUtils.CreateTextMeshPro(levelCard.transform, Texting.LEVEL + " " + Book.currentBook.GetShapeNumber(pageLevels[f]));
                    levelText.transform.localPosition = new Vector3(0, -4.07f, -0.5f);
                    levelText.transform.localScale = 2.0f * Texting.SCALE;
                    levelText.color = new Color(0.2f, 0.2f, 0.2f);

                    // Golden levels use card_front2, others card_front1.
                    SpriteRenderer cardSprite = ToolkitUtils.CreateSpriteRenderer(levelCard.transform, "Cards/" + ((!DataStorage.IsLevelGolden(pageLevels[f])) ? "card_front1" : "card_front2"));
                    cardSprite.transform.localPosition = new Vector3(0, 0, 0.1f);
                    cardSprite.transform.localScale = shapeScale * new Vector3(1, 1, 1);

                    List<Vector3> backpoly = pageLevels[f].geometry.GetBackPoly(pageLevels[f].RotationTable);
                    Vector3 offpoly = GemMath.GetBorderOffset(backpoly);

                    int starCount = Book.currentBook.Counting.GetStars(pageLevels[f], DataStorage.GetLevelScore(pageLevels[f]));
                    // A count of zero stars is passed to CreatePrizeMesh as 5.
                    if (starCount == 0)
                        starCount = 5;

                    GameObject shape = GemCreator.CreatePrizeMesh(backpoly, starCount);

                    shape.transform.parent = levelCard.transform;
                    shape.transform.localScale = Vector3.one;
                    shape.transform.localPosition = offpoly + new Vector3(0, 3, 0);

                    // The collider is in card units; with the card's 0.1 scale it covers 1.2 by
                    // 1.7 units.
                    BoxCollider collider = levelCard.AddComponent<BoxCollider>();
                    collider.size = new Vector3(12f, 17.0f, 1f);
                    Button3D boxButton = levelCard.AddComponent<Button3D>();
                    boxButton.InitButton(Action.GAME, this);
                    boxButton.Sound = Sound.LEVEL_SELECTION;

                    levelButtons.Add(boxButton);

                    var scoreText = ToolkitUtils.CreateCenteredTextMeshPro(levelCard.transform, DataStorage.GetLevelScore(pageLevels[f]).ToString());
                    scoreText.transform.localPosition = new Vector3(0, -6.8f, -0.5f);
                    scoreText.transform.localScale = 2.5f * Texting.SCALE;
                    scoreText.color = Color.white;
                }
                else {
                    SpriteRenderer cardSprite = null;
                    // Locked cards only show a sprite named from the level's Mode and Shape, at
                    // 0.9 times the card scale, and get no collider or button.
                    cardSprite = ToolkitUtils.CreateSpriteRenderer(levelCard.transform, "Cards/card_" + pageLevels[f].Mode + "_" + pageLevels[f].Shape);
                    cardSprite.transform.localPosition = new Vector3(0, 0, 0.1f);
                    cardSprite.transform.localScale = 0.9f * shapeScale * new Vector3(1, 1, 1);
                }

            }

        }
    }
    /// <summary>
    /// Moves the slide toward 0 at a speed of 10 times its distance, clamped so it never passes 0.
    /// With x = 0.5 and dt = 0.02, v = 5 * 0.02 = 0.1 and x becomes 0.4.
    /// </summary>
    private void UpdateSlide(float dt) {
        // Springs back only while no press is held, so the slide stays under the finger during a
        // drag.
        if (!InputState.PrimPressing) {
            float x = levelsSlide.transform.localPosition.x;
            float slideSpeed = 10f * Mathf.Abs(x);

            if (x > 0) {
                float v = slideSpeed * dt;
                if (v > x)
                    v = x;
                levelsSlide.transform.localPosition = levelsSlide.transform.localPosition + new Vector3(-v, 0, 0);
            }
            else if (x < 0) {
                // v is negative here, so subtracting it raises x toward 0; the clamp keeps it from
                // passing 0, e.g. x = -0.5 becomes -0.4.
                float v = -slideSpeed * dt;
                if (v < x)
                    v = x;
                levelsSlide.transform.localPosition = levelsSlide.transform.localPosition + new Vector3(-v, 0, 0);
            }
        }
    }
    #endregion
}
