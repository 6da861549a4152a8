/*
 * Builds the level-selection panel for Book.currentBook, which the home panel sets before
 * switching here. Each LoadMenu initialises the book, sets the page count and rebuilds the grid of
 * level tiles for the book's current page. Unlocked levels get a number, a marker if they have no
 * score, and a Button3D on the tile; locked levels get a lock icon and no button. Dragging offsets
 * the slide, while swipes and the prev/next actions change the book's page and rebuild the grid.
 * UpdateSlide then eases the slide back to x = 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LandsMenuLevels : MenuBase 
{
    /// <summary>
    /// Room the level grid takes on a page; it is split by LevelsPerRow across and RowsPerPage
    /// down to give the cell spacing.
    /// </summary>
    private const float PAGE_WIDTH = 5.2f;
    /// <summary>
    /// With three rows per page, rows are 6 / 3 = 2 apart.
    /// </summary>
    private const float PAGE_HEIGHT = 6f;

    private const float DOT_WIDTH = 0.47f;

    public GameObject openedBook;
    /// <summary>
    /// Holds buttons for unlocked tiles only; PrepareLevels destroys them and clears the list
    /// before each rebuild.
    /// </summary>
    private List<Button3D> levelButtons = new List<Button3D>();
    /// <summary>
    /// ProcessInput suppresses the drag while any of these buttons is under the pointer.
    /// </summary>
    private List<Button3D> tabButtons = new List<Button3D>();
    public GameObject levelsRoot;
    public GameObject levelsSlide;
    public GameObject bookTabs;
    public GameObject page;
    private Button3D buttonMenu;
    /// <summary>
    /// One entry per level on the current page, in PageLevels order, so an index here picks the
    /// matching level in UpdateAction.
    /// </summary>
    public GameObject[] levelsFrames;

    /// <summary>
    /// Scales the whole slide, so page contents appear 1.2 times their local size.
    /// </summary>
    private const float SCALE_BOOK = 1.2f;

    public LandsMenuLevels() {
        menuRoot.name = "MenuLevels";

        // LEVELS ROOT
        levelsRoot = new GameObject ("LevelsRoot");
        levelsRoot.transform.parent        = menuRoot.transform;
        levelsRoot.transform.localScale    = Vector3.one;
        levelsRoot.transform.localPosition = Vector3.zero;
        // SLIDER
        levelsSlide = new GameObject ("LevelsSlide");
        levelsSlide.transform.parent        = levelsRoot.transform;
        levelsSlide.transform.localScale    = SCALE_BOOK * Vector3.one;
        levelsSlide.transform.localPosition = Vector3.zero;

        // The menu button returns to the home panel; SetKeyTrigger also binds it to Escape.
        buttonMenu = CreateIconButton(ShapesIcons.ICON_MENU, Action.MENU);
        buttonMenu.SetKeyTrigger(KeyCode.Escape);
            
        // Initial panel status
        UpdateVisibility(0f);
    }

    // Icon & Level Selection
    public override void MyUpdate(float dt) {
        base.MyUpdate(dt);

        UpdateSlide (dt);
    }

    // Reset Level's color
    public override void LoadMenu() {
        // Sets up the current book before the level grid reads its PageLevels, LevelsPerRow,
        // RowsPerPage and lock state.
        Book.currentBook.InitBook();
        // MaxPage is used as the last page index, so MaxPage 2 gives MaxPages 3.
        MaxPages = Book.currentBook.MaxPage + 1;
        PrepareLevels();

        // Same call the home panel makes in its constructor.
        Sounds.PlayMusic(0, 2, false);
    }

    // We ensure the page is properly sorted everytime the menu is loaded
    public override void SwitchFinish() {
        base.SwitchFinish();
    }

    /// <summary>
    /// Rebuilds the page from scratch on every call (load, page button, swipe or prev/next), so
    /// nothing from the previous page's tiles carries over.
    /// </summary>
    private void PrepareLevels() {
        // Clean
        if (page != null) {
            for (int i = 0; i < levelButtons.Count; i++) {
                // Each button is destroyed before the page that contains it, then the list is
                // cleared so stale buttons are never reused.
                levelButtons [i].DestroyButton ();
            }
            Object.Destroy (page);

            levelButtons.Clear ();
            page = null;
        }


        // Create levels
        if (page == null) {
            // CREATE PAGES
            // The base page on which every level will be placed
            page = new GameObject ("Page");
            page.transform.parent        = levelsSlide.transform;
            // Moves the grid's origin left by half of PAGE_WIDTH (2.6), so the columns spread
            // across the middle of the slide.
            page.transform.localPosition = new Vector3(-2.6f, 0.537f, 0.05f);
            page.transform.localScale    = Vector3.one;

            // REAL PAGE CREATION
            List<ShapePattern> levelsToUse = Book.currentBook.PageLevels;
            // Position of the first cell; every other cell is offset from it by multiples of the
            // spacing.
            Vector3 insidePageOffset = new Vector3 (0.65f, 2f, -0.03f);
            // With 4 levels per row, cells are 5.2 / 4 = 1.3 apart.
            float xPageSpacing = PAGE_WIDTH / Book.currentBook.LevelsPerRow;
            // Example: three rows give cells 6 / 3 = 2 apart vertically.
            float yPageSpacing = PAGE_HEIGHT / Book.currentBook.RowsPerPage;

            // Reallocated on each rebuild with one slot per level on this page.
            levelsFrames = new GameObject[levelsToUse.Count];
            for (int count = 0; count < levelsToUse.Count; count ++) {
                // LEVEL CONTAINERS
                // Create a common parent and position it
                GameObject levelParent = new GameObject ("Level");
                levelParent.transform.parent       = page.transform;
                // The 0.1 scale applies to everything under the level, including the collider
                // added below.
                levelParent.transform.localScale   = 0.1f * Vector3.one;
                // Cells fill row by row. Integer division gives the row: with 4 levels a row, level
                // 5 goes to column 1, row 1, so x = 1.3 and y = -yPageSpacing, both plus the offset.
                levelParent.transform.localPosition = new Vector3 (count % Book.currentBook.LevelsPerRow * xPageSpacing, -count / Book.currentBook.LevelsPerRow * yPageSpacing, 0f) + insidePageOffset;
                // Store the frames in order to select the level
                levelsFrames[count] = levelParent;

                // Base tile
                GameObject parentPlate = ToolkitUtils.InstantiateResource ("Prefabs/Lands/TileSquare");
                parentPlate.transform.parent = levelParent.transform;
                parentPlate.transform.localPosition = new Vector3 (0f, 0f, 0f);
                parentPlate.transform.localScale   = 2.2f * Vector3.one;
                // Tilts only the plate; the icon, stars and text are children of it, so they tilt
                // with it.
                parentPlate.transform.Rotate (Vector3.right, -45, Space.Self);

                GameObject levelIcon = ToolkitUtils.InstantiateResource ("Prefabs/Lands/SM_UI_Level_02");
                levelIcon.transform.parent = parentPlate.transform;
                levelIcon.transform.localRotation = Quaternion.Euler(0, 0, 0);
                levelIcon.transform.localPosition = new Vector3 (0f, 0f, 0.67f);
                levelIcon.transform.localScale   = 0.7f * Vector3.one;

                // Stars
                GameObject[] starsIcon = new GameObject[3];
                // Three stars are created for every level, locked or not, under the level icon.
                for (int i = 0; i < starsIcon.Length; i++) {
                    starsIcon[i] = ToolkitUtils.InstantiateResource ("Prefabs/Lands/SM_UI_Star_01");
                    starsIcon[i].transform.parent      = levelIcon.transform;
                    starsIcon[i].transform.localRotation       = Quaternion.Euler (0f, 0f, 0f);
                    starsIcon[i].transform.localScale  = 1f * Vector3.one;

                }
                // The outer stars sit higher (-3.2) than the middle one (-3.6), giving a slight
                // arc.
                starsIcon [0].transform.localPosition = new Vector3 (-2f, 0f, -3.2f);
                starsIcon [1].transform.localPosition = new Vector3 ( 0f, 0f, -3.6f);
                starsIcon [2].transform.localPosition = new Vector3 ( 2f, 0f, -3.2f);

                // Only unlocked levels get a number and a clickable button; locked ones get
                // neither.
                if (!Book.currentBook.IsLocked(levelsToUse[count])) {
                    // CREATE A BUTTON FOR UNLOCKED LEVELS
                    // Mark levels without a score
                    if (DataStorage.GetLevelScore(levelsToUse[count]) == 0) {
                        // A score of 0 marks a level not yet scored; those get a spinning marker
                        // above the icon.
                        GameObject frameIndicator = ToolkitUtils.InstantiateResource ("Prefabs/Lands/SM_UI_LocationMarker_04");
                        frameIndicator.transform.parent       = levelIcon.transform;
                        frameIndicator.transform.localRotation    = Quaternion.Euler (0f, 0f, 0f);
                        frameIndicator.transform.localPosition    = new Vector3 (0f, 3f, 0f);
                        frameIndicator.transform.localScale   = new Vector3 (1.5f, 1.5f, 1f);
                        // Spins the marker at a rotation speed of 100.
                        AxisRotator lvlIndicatorRot = frameIndicator.AddComponent<AxisRotator> ();
                        lvlIndicatorRot.rotationSpeed = 100f;

                    } else
                        ToolkitUtils.UpdateMaterial (levelIcon, ToolkitUtils.GetResourceMaterial ("PolygonMinis_Fantasy_04"));


                    // Level Name
                    GameObject levelNumber = IconTextCreator.CreateText (Book.currentBook.GetShapeNumber(levelsToUse[count]).ToString());
                    // The text is parented to the icon, so it follows the plate's tilt.
                    levelNumber.transform.parent     = levelIcon.transform;
                    levelNumber.transform.localRotation  = Quaternion.Euler (90f, 0f, 0f);
                    levelNumber.transform.localScale = 1.7f * Vector3.one;
                    levelNumber.transform.localPosition  = new Vector3 (0f, 0.57f, -0.9f);
                    ToolkitUtils.UpdateMaterial (levelNumber, ToolkitUtils.GetResourceMaterial ("SimpleIconsDarker"));

                    // Add clickable button
                    BoxCollider bcol = levelParent.AddComponent<BoxCollider> ();
                    // A 12 x 12 box under the parent's 0.1 scale covers about 1.2 units, roughly
                    // one cell.
                    bcol.size = new Vector3 (12f, 12f, 1f);
                    Button3D button = levelParent.AddComponent<Button3D>();
                    // Registers this menu with the button; UpdateAction handles Action.GAME by
                    // matching the button's object in levelsFrames.
                    button.InitButton (Action.GAME, this);
                    button.Sound = Sound.LEVEL_SELECTION;
                    levelButtons.Add(button);
                } else {
                    // Locked levels use a different material from scored ones and get a lock icon
                    // in place of the number.
                    ToolkitUtils.UpdateMaterial (levelIcon, ToolkitUtils.GetResourceMaterial ("PolygonMinis_Fantasy_03"));
                    GameObject lockedIcon = ToolkitUtils.InstantiateResource ("IconsPrefabs/SI_LockedIcon");
                    lockedIcon.transform.parent      = levelIcon.transform;
                    lockedIcon.transform.localRotation       = Quaternion.Euler (90f, 0f, 0f);
                    lockedIcon.transform.localScale  = 2.5f * Vector3.one;
                    lockedIcon.transform.localPosition   = new Vector3 (0f, 0.75f, 0f);
                    ToolkitUtils.UpdateMaterial (lockedIcon, ToolkitUtils.GetResourceMaterial ("SimpleIconsDarker"));
                }
            }




        }

        // Update the dots
        UpdatePageDisplay();

        // Runs after CurrentPage has been synced from the book, so prev/next reflect the new page.
        UpdatePrevNext ();
    }


    public void UpdatePageDisplay () {
        // The book owns the page number; the menu only mirrors it here.
        CurrentPage = Book.currentBook.Page;
    }

    public override void UpdateVisibility(float iv) {
        base.UpdateVisibility(iv);

        LerpPos(levelsRoot.transform, 0, 0, new Vector3(0f, -0.2f, 0f));
        // Uses the same corner anchors and offset as the home panel's options widget.
        LerpPos(buttonMenu.transform, -1, -1, new Vector3(0.8f, 0.7f, 0f));
	}

    public override void ProcessInput() {
        if (InputState.PrimPressing) {
            bool selectingArrow = false;
            // Touching a tab button cancels the drag for that press.
            for (int i = 0; i < tabButtons.Count; i++) {
                if (InputState.IsSelected (tabButtons [i].gameObject)) {
                    selectingArrow = true;
                    break;
                }
            }
            // Drag & Drop
            if (!selectingArrow)
                levelsSlide.transform.localPosition = new Vector3 (0.4f * InputState.NormDrag.x, 0f, 0f);
        } else if (InputState.primPress == 1) {
            // Switch page
            if (InputState.IsLeftSwipe()) {
                // A left swipe goes to the previous page; the sound plays only when the page
                // actually changed.
                if (PrevAction())
                    Sounds.PlaySound (Sound.SLIDE_PAGE);

            } else if (InputState.IsRightSwipe()) {
                // A right swipe goes to the next page, with the same rule for the sound.
                if (NextAction ())
                    Sounds.PlaySound (Sound.SLIDE_PAGE);
            }
        }
    }

    public override void UpdateAction(Button3D button) {

        switch (button.Action)
        {
        case Action.MENU:
            {
                MenuRoot.Instance.SwitchPanel(Menu.HOME, MenuRoot.PanelTransitions.FADE);
                break;
            }
        case Action.GAME:
            {
                List<ShapePattern> levelsToUse = Book.currentBook.PageLevels;

                // Maps the pressed button back to its level by index, relying on levelsFrames and
                // PageLevels sharing the same order.
                for (int j = 0; j < levelsFrames.Length; j++) {
                    if (button.gameObject == levelsFrames[j].gameObject) {
                        // Opens the game with that level; the loop stops at the first match.
                        GameMaster.Instance.ShowGamePanel(levelsToUse[j]);
                        break;
                    }
                }
                break;
            }
        case Action.PAGE: {
                    // MenuBase's page dots carry their page in Param.
                    Book.currentBook.Page = button.Param;
                    // Rebuilds the grid right away for the page chosen by the dot.
                    PrepareLevels ();
                    break;
                }
        case Action.MENU_PREV:
            {
                // Same as a swipe, but without the page sound.
                PrevAction ();
                break;
            }
        case Action.MENU_NEXT:
            {
                NextAction ();
                break;
            }
        }
    }

    private bool PrevAction () {
        if (Book.currentBook.PreviousPage ()) {
            // Flips the slide to the other side at twice the distance: an offset of +0.3 becomes
            // -0.6. The new page then enters from the opposite side as UpdateSlide eases it back
            // to 0.
            levelsSlide.transform.localPosition = -2 * levelsSlide.transform.localPosition;
            PrepareLevels ();
            return true;
        }
        return false;
    }

    private bool NextAction () {
        if (Book.currentBook.NextPage ()) {
            // Mirror of PrevAction for the next page.
            levelsSlide.transform.localPosition = -2 * levelsSlide.transform.localPosition;
            PrepareLevels ();
            return true;
        }
        return false;
    }


    /// <summary>
    /// Runs only when the input is not pressed, so it never fights the drag in ProcessInput.
    /// </summary>
    void UpdateSlide (float dt) {
        // Only if moving
        if (!InputState.PrimPressing) {
            // Select the target page
            float deltaX = levelsSlide.transform.localPosition.x;
            // Speed grows with distance, so the slide moves 10 times its offset per second and
            // slows as it nears 0; the cap below stops it from passing 0.
            float speed = 10f * Mathf.Abs (deltaX);
            if (deltaX > 0) {
                // Example: deltaX 0.6 and dt 0.02 give speed 6 and diff 0.12, so x moves to 0.48.
                // Each frame removes 10 * dt of the remaining offset.
                float diff = speed * dt; 
                if ( diff > deltaX)
                    diff = deltaX;
                levelsSlide.transform.localPosition = levelsSlide.transform.localPosition + new Vector3 (-diff, 0f, 0f);
            } else if (deltaX < 0) {
                float diff = -speed * dt; 
                // Mirror for a negative offset; the clamp keeps x from passing 0.
                if ( diff < deltaX)
                    diff = deltaX;
                levelsSlide.transform.localPosition = levelsSlide.transform.localPosition + new Vector3 (-diff, 0f, 0f);
            }
        }
    }

}
