/*
 * Builds the home panel in its constructor: two title texts, an info line, a sliding row of two
 * book tiles, a settings button whose widget holds music and sound switches, and an exit button.
 * PrepareMenuSet registers this panel and the other panels with MenuRoot. Each frame MyUpdate
 * advances the options widget and eases the book slide toward the current page's tile. While the
 * primary input is held, ProcessInput moves the slide with the drag instead. Pressing a book tile
 * stores the matching Book in Book.currentBook and opens the level panel, which reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LandsMenuHome : MenuBase {

    /// <summary>
    /// Base gap between book tiles; the constructor multiplies it by scaleBook (1.2), so tile i
    /// sits at x = i * 4.8 and page 1 is 4.8 to the right of page 0.
    /// </summary>
    private const float X_DIST = 4f;

	public GameObject titleSign;
    public GameObject subtitleSign;
    public WidgetOptions widgetOptions;
    /// <summary>
    /// Created in BuildOptions, not by the field declaration, so they are null until the
    /// constructor reaches that call.
    /// </summary>
    public SoundToggler musicToggler;
    public SoundToggler soundToggler;
    public TextMeshPro infoMesh;

    // Book's variables
    GameObject booksRoot;
    /// <summary>
    /// Child of booksRoot that holds every book tile; dragging and UpdateBooks move only this
    /// object, so tiles keep their spacing.
    /// </summary>
    GameObject booksSlide;
    /// <summary>
    /// Indexed by page: entry i is the tile shown on page i, and UpdateBooks and ProcessInput read
    /// the entry at CurrentPage.
    /// </summary>
    List<GameObject> bookObjects = new List<GameObject>();
    /// <summary>
    /// Holds a single Book, for page 0; page 1 has a tile in bookObjects but no entry here, so code
    /// indexing this list must check the page first.
    /// </summary>
    private List<Book> bookList = new List<Book>();


    /// <summary>
    /// The build order below matters: widgetOptions is set before BuildOptions adds buttons to it,
    /// and both togglers exist before UpdateMenuData refreshes them.
    /// </summary>
    public LandsMenuHome() {

        menuRoot.name      = "MenuHome";

        // Its index 0 pairs this book with the first tile and with page 0.
        bookList.Add(new BookKingdom());
        titleSign    = IconTextCreator.CreateText("PUZZLE INLAY");
        titleSign.transform.parent   = menuRoot.transform;
        titleSign.transform.localScale      = 0.9f * new Vector3 (1f, 1f, 1f);
        titleSign.transform.localRotation     = Quaternion.Euler (20, 0f, 0f);

        // Title
        subtitleSign    = IconTextCreator.CreateText("NEW LANDS");
        subtitleSign.transform.parent   = menuRoot.transform;
        subtitleSign.transform.localScale      = 0.7f * new Vector3 (1f, 1f, 1f);
        subtitleSign.transform.localRotation     = Quaternion.Euler (20, 0f, 0f);
        // Left to right indicator
        infoMesh = ToolkitUtils.CreateTextMeshPro (menuRoot.transform, string.Empty);
        infoMesh.transform.localScale = 0.55f * Texting.SCALE;
        infoMesh.color = new Color (1f, 1f, 1f, 1f);

        // BOOKS
        booksRoot = new GameObject ("Books");
        booksRoot.transform.parent        = menuRoot.transform;
        booksRoot.transform.localScale    = Vector3.one;
        // Slide for dragging
        booksSlide = new GameObject ("BooksSlide");
        booksSlide.transform.parent       = booksRoot.transform;
        booksSlide.transform.localScale   = Vector3.one;
        booksSlide.transform.localPosition= Vector3.zero;

        float scaleBook = 1.2f;
        // FIRST BOOK
        Button3D bookButton = CreatePrefabButton("Prefabs/Lands/TileCastle", Action.GAME);
        bookButton.BackObject.transform.localScale = 0.5f * Vector3.one;
        bookButton.transform.parent       = booksSlide.transform;
        bookButton.transform.localScale   = 1f * Vector3.one;
        // The second rotation uses the tile's local right axis after the world-up turn, so
        // swapping the two calls gives a different facing.
        bookButton.transform.Rotate (Vector3.up, 225, Space.World);
        bookButton.transform.Rotate (Vector3.right, -45, Space.Self);
        // Extend hitbox
        bookButton.BoxCollider.size = new Vector3 (3f, 3f, 3f);
        // The enlarged box is lifted one unit so the clickable area covers the space above the
        // tile's base.
        bookButton.BoxCollider.center = new Vector3(0f, 1f, 0f);

        List<Vector3> points = new List<Vector3> (GemGeometry.GetGeometry(Shape.TRI).GetFrontVert());
        GameObject gemObj = GemCreator.CreateGemMesh (points, points, new List<Vector3> (GemGeometry.GetGeometry(Shape.TRI).GetBackVert()));
        GemCreator.SetGemMaterial (gemObj, ToolkitUtils.GetResourceMaterial(GemMaterial.GEM_RED));
        gemObj.transform.parent       = bookButton.transform;
        gemObj.transform.localScale   = 0.5f * Vector3.one;
        gemObj.transform.localPosition    = new Vector3 (0f,0f,0f);
        gemObj.transform.localRotation    = Quaternion.identity;
        
        bookObjects.Add (bookButton.gameObject);

        // SECOND BOOK
        bookButton = CreatePrefabButton("Prefabs/Lands/TileConstruction", Action.GAME);
        // Same setup as the first tile; only the prefab differs, so both tiles share the gem,
        // rotation and hitbox values.
        bookButton.BackObject.transform.localScale = 0.5f * Vector3.one;
        bookButton.transform.parent       = booksSlide.transform;
        bookButton.transform.localScale   = 1f * Vector3.one;
        bookButton.transform.Rotate (Vector3.up, 225, Space.World);
        bookButton.transform.Rotate (Vector3.right, -45, Space.Self);
        // Extend hitbox
        bookButton.BoxCollider.size = new Vector3 (3f, 3f, 3f);
        bookButton.BoxCollider.center = new Vector3(0f, 1f, 0f);

        points = new List<Vector3> (GemGeometry.GetGeometry(Shape.TRI).GetFrontVert());
        gemObj = GemCreator.CreateGemMesh (points, points, new List<Vector3> (GemGeometry.GetGeometry(Shape.TRI).GetBackVert()));
        GemCreator.SetGemMaterial (gemObj, ToolkitUtils.GetResourceMaterial(GemMaterial.GEM_RED));
        gemObj.transform.parent       = bookButton.transform;
        gemObj.transform.localScale   = 0.5f * Vector3.one;
        gemObj.transform.localPosition    = new Vector3 (0f,0f,0f);
        gemObj.transform.localRotation    = Quaternion.identity;
        
        bookObjects.Add (bookButton.gameObject);

        // Lays tiles left to right by list index: tile 0 at (0, 0, 2) and tile 1 at (4.8, 0, 2).
        for (int i = 0; i < bookObjects.Count; i++) {
            bookObjects[i].transform.localPosition = new Vector3 (i*scaleBook * X_DIST, 0f, 2f);
        }

        // Create settings sprite icon
        Button3D button = CreateIconButton("SI_SettingsIcon", Action.OPTIONS);
        // Must exist before BuildOptions, which adds the music and sound buttons to this widget.
        widgetOptions = button.gameObject.AddComponent<WidgetOptions>();

        // Build exit button
        BuildExit();

        // Build our options
        BuildOptions();

        // Update options texts
        UpdateMenuData();

        // Music
        Sounds.PlayMusic(0, 2, false);


        // INI PAGES
        MaxPages = 2;
        // Two pages, matching the two book tiles; page 0 is the only one backed by a Book.
        CurrentPage = 0;
        // Places every element once through the LerpPos calls in UpdateVisibility, using 0 as the
        // visibility value.
        UpdateVisibility(0f);

	}

    // Use it to build the menuHome only one time
    public static void PrepareMenuSet()
    {
        // BUILD HOME PANEL
        MenuRoot.AddMenu (Menu.HOME, new LandsMenuHome ());

        // BUILD GAME PANEL
        MenuRoot.AddMenu (Menu.GAME, new LandsMenuGame());

        // BUILD LEVEL SELECT PANEL
		MenuRoot.AddMenu (Menu.LEVELS, new LandsMenuLevels ());

        // The pause, complete, failed and chest panels reuse the Shapes menu classes rather than
        // Lands ones.
        MenuRoot.AddMenu (Menu.PAUSE, new ShapesMenuPause());
        MenuRoot.AddMenu (Menu.COMPLETE, new ShapesMenuComplete());
        MenuRoot.AddMenu (Menu.FAILED, new ShapesMenuFailed());
        MenuRoot.AddMenu (Menu.CHEST, new ShapesMenuChest());
    }

    // We ensure the page is properly sorted everytime the menu is loaded
    public override void LoadMenu() {
        // Refreshes the prev/next state, the options widget and both togglers on every load, not
        // only at construction.
        base.LoadMenu();
        UpdateMenuData();

    }

    /// <summary>
    /// Only page 0 reads bookList, showing the book name and its stats followed by "%"; any page
    /// other than 0 or 1 leaves the previous text in place.
    /// </summary>
    public override void UpdatePage () {
        base.UpdatePage ();

        // Update the info
        if (CurrentPage == 0)
            infoMesh.text = bookList[CurrentPage].BookName + "\n" + DataStorage.GetBookStats (bookList [CurrentPage]) + "%";
        else if (CurrentPage == 1)
            infoMesh.text = "Coming soon!";
    }

    // Update the UI in sync of data
    void UpdateMenuData() {
        // Part of the sync that both the constructor and LoadMenu rely on; the togglers must
        // already exist here.
        UpdatePrevNext ();

        widgetOptions.ResetOptions();
        soundToggler.UpdateToggler();
        musicToggler.UpdateToggler();
    }


    public override void UpdateVisibility(float iv) {
        base.UpdateVisibility(iv);


        // Both title texts use the same anchors; the subtitle's offset is 0.8 lower, which keeps
        // it beneath the title.
        LerpPos(titleSign.transform, 0, 1, new Vector3(0, -1.3f, 0));
        LerpPos(subtitleSign.transform, 0, 1, new Vector3(0, -2.1f, 0));
        // The two numbers before the offset are the screen anchors LerpPos places relative to;
        // -1, -1 puts the options widget in a corner.
        LerpPos(infoMesh.transform, 0, 0, new Vector3(0f, 2.15f, 0f));
        LerpPos(booksRoot.transform, 0, 0, new Vector3(0f, -0.5f, 0f));

        LerpPos(widgetOptions.transform, -1, -1, new Vector3(0.8f, 0.7f, 0));
    }

    public override void MyUpdate(float dt)
	{
        base.MyUpdate(dt);

        // Runs before UpdateBooks, but the two do not depend on each other.
        widgetOptions.UpdateOptions (dt);
        UpdateBooks (dt);

	}
	
	public override void ProcessInput()
	{
        base.ProcessInput();
        if( InputState.PrimPressing) {
            // While dragging, the slide centres the current tile and then adds half the drag: on
            // page 1 (tile x 4.8), a drag x of 1.0 gives slide x = -4.8 + 0.5 = -4.3.
            booksSlide.transform.localPosition = new Vector3 (-bookObjects[CurrentPage].transform.localPosition.x + 0.5f*InputState.NormDrag.x, 0f, 0f);

        }
	}
	
	public override void UpdateAction(Button3D button) {
		// This menu's own options and sound switches are handled below.
		if (button.Action != Action.OPTIONS && button.Action != Action.MUSIC && button.Action != Action.SOUND) base.UpdateAction (button);

        switch (button.Action) {
            case Action.GAME:
                {
                    // A page without a Book in bookList ("Coming soon!") opens nothing.
                    if (CurrentPage >= bookList.Count) break;
                    // LandsMenuLevels.LoadMenu initialises and reads this book, so it must be set
                    // before the panel switch.
                    Book.currentBook = bookList[CurrentPage];
                    MenuRoot.Instance.SwitchPanel(Menu.LEVELS, MenuRoot.PanelTransitions.SHUTTER_LEFT);

                    break;
                }
            case Action.OPTIONS:
                {
                    // Unlike the other actions, OPTIONS skips base.UpdateAction and only opens or
                    // closes the widget.
                    widgetOptions.ToggleOptions();
                    break;
                }
            case Action.MUSIC: {
                    // Both togglers are refreshed after either switch, so both icons always match
                    // the current sound state.
                    Sounds.instance.ToggleMusic();
                    soundToggler.UpdateToggler();
                    musicToggler.UpdateToggler();

                    break;
                }
            case Action.SOUND: {
                    Sounds.instance.ToggleSound();
                    soundToggler.UpdateToggler();
                    musicToggler.UpdateToggler();
                    break;
                }
        }
    }

    // Manage the book pages movement & animation
    void UpdateBooks (float dt) {

        // Only if moving
        if (!InputState.PrimPressing) {
            // Fixed speed in world units per second, unlike the level panel's distance-based
            // easing.
            float speed = 20f;
            // Select the target page
            float deltaX = (bookObjects [CurrentPage].transform.position.x - booksRoot.transform.position.x);
            if (deltaX > 0) {
                float diff = speed * dt; 
                // Clamping to deltaX stops the slide exactly on the tile instead of overshooting
                // and oscillating around it.
                if ( diff > deltaX)
                    diff = deltaX;
                booksSlide.transform.localPosition = booksSlide.transform.localPosition + new Vector3 (-diff, 0f, 0f);
            } else if (deltaX < 0) {
                // Mirror of the branch above for a tile left of the root: diff is negative and
                // clamped so it can't pass deltaX.
                float diff = -speed * dt; 
                if ( diff < deltaX)
                    diff = deltaX;
                booksSlide.transform.localPosition = booksSlide.transform.localPosition + new Vector3 (-diff, 0f, 0f);
            }
        }

    }

    /// <summary>
    /// Creates one icon button each for music and sound. Each gets an extra off icon and is wrapped
    /// in a SoundToggler, and both are added to widgetOptions, so widgetOptions must already be
    /// set.
    /// </summary>
    void BuildOptions() {

        // MUSIC
        Button3D onOffMusicButton = CreateIconButton("SI_MusicIcon", Action.MUSIC);
        // Create Desactivation
        GameObject musicOffIcon = ToolkitUtils.InstantiateResource("Prefabs/Buttons/MusicOff");
        musicOffIcon.transform.parent       = onOffMusicButton.transform;
        musicOffIcon.transform.localPosition    = Vector3.zero;
        // The off icon is turned 180 degrees about its vertical axis relative to the button.
        musicOffIcon.transform.localRotation    = Quaternion.Euler (0f, 180, 0f);
        musicOffIcon.transform.localScale   = 0.9f * Vector3.one;
        // Which object sits at child index 1 depends on the order in which CreateIconButton builds
        // the button's children, so changing that layout changes what this toggler receives.
        musicToggler = new SoundToggler (SoundToggler.SoundType.MUSIC, onOffMusicButton.transform.GetChild(1).gameObject, musicOffIcon);

        // SOUND
        Button3D onOffSoundButton = CreateIconButton("SI_VolumeUpIcon", Action.SOUND);
        // Create Desactivation
        GameObject soundOffIcon = ToolkitUtils.InstantiateResource("Prefabs/Buttons/SoundOff");
        soundOffIcon.transform.parent       = onOffSoundButton.transform;
        soundOffIcon.transform.localPosition    = Vector3.zero;
        soundOffIcon.transform.localRotation    = Quaternion.Euler (0f, 180, 0f);
        soundOffIcon.transform.localScale   = 0.9f * Vector3.one;
        soundToggler = new SoundToggler (SoundToggler.SoundType.SFX, onOffSoundButton.transform.GetChild(1).gameObject, soundOffIcon);

        // Add them
        widgetOptions.AddOption (onOffMusicButton);
        widgetOptions.AddOption (onOffSoundButton);
    }


}
