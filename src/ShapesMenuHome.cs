/*
 * Builds the home screen: a title, a subtitle and a horizontally paged row of three book buttons
 * (classic, charm and enigma), each with a gem, a stats label and an info button. The selected
 * page is restored from DataStorage.BookId at construction and written back on every page change.
 * While a press is held the row follows the drag, and once released MyUpdate slides it toward the
 * current page's book. A book press sets Book.currentBook and opens the levels menu. An info press
 * hands that book's info pages to the info menu before fading to it. The static PrepareMenuSet
 * constructs and registers each menu panel.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ShapesMenuHome : MenuBase {
    public GameObject titleSign;
    public GameObject subtitleSign;
    GameObject booksRoot;
    GameObject booksSlide;
    List<GameObject> bookObjects = new List<GameObject>();
    List<TextMeshPro> booksTexts = new List<TextMeshPro>();
    List<Mode> bookModes = new List<Mode>();
        
    public ShapesMenuHome() {
        menuRoot.name = "MenuHome";

        BuildTitle();
        BuildBooks();
        BuildExit();
        BuildOptions();

        UpdateMenuData();
            
        Sounds.PlayMusic(0, 2, false);
            
        // BuildBooks has filled bookModes by now, so the three books give pages 0 to 2. The stored
        // BookId must fall in that range because it indexes bookObjects on the next line.
        MaxPages = bookModes.Count;
        CurrentPage = DataStorage.BookId;
        // Books sit at local x = 5*i, so page 2 starts the slide at x -10, putting that book over
        // booksRoot with no animation.
        booksSlide.transform.localPosition = new Vector3(-bookObjects[CurrentPage].transform.localPosition.x, 0, 0);

        UpdateVisibility(0);
    }
        
    /// <summary>
    /// Creates one instance of each panel and registers it under its Menu key. The shown
    /// constructors build their scene objects here, and the home one also starts music.
    /// </summary>
    public static void PrepareMenuSet() {
        MenuRoot.AddMenu(Menu.HOME, new ShapesMenuHome());
        MenuRoot.AddMenu(Menu.GAME, new ShapesMenuGame());
        MenuRoot.AddMenu(Menu.LEVELS, new ShapesMenuLevels());
        MenuRoot.AddMenu(Menu.PAUSE, new ShapesMenuPause());
        MenuRoot.AddMenu(Menu.INFO, new ShapesMenuInfo());
        MenuRoot.AddMenu(Menu.COMPLETE, new ShapesMenuComplete());
        MenuRoot.AddMenu(Menu.FAILED, new ShapesMenuFailed());
        MenuRoot.AddMenu(Menu.CHEST, new ShapesMenuChest());
    }
        
    public override void UpdateVisibility(float iv) {
        base.UpdateVisibility(iv);
            
        LerpPos(titleSign.transform, 0, 1, new Vector3(0, -1.3f, 0));
        LerpPos(subtitleSign.transform, 0, 1, new Vector3(0, -2f, 0));

        LerpPos(booksRoot.transform, 0, 0, new Vector3(0, -0.5f, 0));
    }
        
    public override void ProcessInput() {
        base.ProcessInput();

        if (InputState.PrimPressing) {
            // While pressed, the row sits at the page's target plus half the normalized drag. For
            // example, page 1 with NormDrag.x 2 gives -5 + 1 = -4.
            booksSlide.transform.localPosition = new Vector3(-bookObjects[CurrentPage].transform.localPosition.x + 0.5f * InputState.NormDrag.x, 0, 0);
        }
    }

    public override void MyUpdate(float dt) {
        base.MyUpdate(dt);

        UpdateBooksSlide(dt);
    }

    public override void UpdateAction(Button3D button) {
        base.UpdateAction(button);

        switch (button.Action) {
            case Action.GAME:
                // Param holds the Mode cast to int in BuildBook, and a PROLOGUE press does
                // nothing.
                Mode mode = (Mode)button.Param;
                if (mode != Mode.PROLOGUE) {
                    Book.currentBook = Book.books[mode];
                    MenuRoot.Instance.SwitchPanel(Menu.LEVELS, MenuRoot.PanelTransitions.DEFAULT);
                }

                break;
            case Action.INFO:
                Mode infoMode = (Mode)button.Param;

                // The info pages are handed over before SwitchPanel because
                // ShapesMenuInfo.LoadMenu reads their count when the panel loads.
                DataStorage.UpdateInfoShow(infoMode);
                ShapesMenuInfo info = MenuRoot.GetMenu(Menu.INFO) as ShapesMenuInfo;
                info.SetInfoPages(Book.books[(Mode)button.Param].InfoPages);

                MenuRoot.Instance.SwitchPanel(Menu.INFO, MenuRoot.PanelTransitions.FADE);

                break;
        }
    }
        
    public override void LoadMenu() {
        base.LoadMenu();
    
        UpdateMenuData();
        // Snaps the row to the current book each time the menu is shown, discarding any drag
        // offset left behind.
        booksSlide.transform.localPosition = new Vector3(-bookObjects[CurrentPage].transform.localPosition.x, 0, 0);
    }

    public override void UpdatePage() {
        base.UpdatePage();
            
        // Stores the page, so a later construction of this menu opens at the same book.
        DataStorage.BookId = CurrentPage;
    }
        
    void UpdateMenuData() {
        UpdatePrevNext();
        for (int i = 0; i < bookObjects.Count; i++) {
            Mode mode = bookModes[i];
            if (mode == Mode.PROLOGUE) {
                booksTexts[i].text = "Under\nConstruction!";
            } else {
                // The label is the book name, a newline, and the stats value followed by a percent
                // sign.
                booksTexts[i].text = Book.books[mode].BookName + "\n" + DataStorage.GetBookStats(Book.books[mode]) + "%";
            }

        }
    }

    void UpdateBooksSlide(float dt) {
        // Skipped while a press is held, leaving the row where the drag put it.
        if (!InputState.PrimPressing) {
            const float SLIDE_SPEED = 30;

            // d is the world-space x gap between the current book and booksRoot. The slide moves
            // opposite to it by at most 30*dt per frame and is clamped at d, so it never
            // overshoots. For example, dt 0.02 gives a step of 0.6, but with d 0.4 the step is cut
            // to 0.4 and the book lands exactly.
            float d = bookObjects[CurrentPage].transform.position.x - booksRoot.transform.position.x;
            if (d > 0) {
                float dX = SLIDE_SPEED * dt;
                if (dX > d) dX = d;
                booksSlide.transform.localPosition += new Vector3(-dX, 0, 0);
            } else if (d < 0) {
                float dX = -SLIDE_SPEED * dt;
                if (dX < d) dX = d;
                booksSlide.transform.localPosition += new Vector3(-dX, 0, 0);
            }
        }
    }
        
    void BuildTitle() {
        titleSign = IconTextCreator.CreateText("PUZZLE INLAY");
        titleSign.transform.parent = menuRoot.transform;
        titleSign.transform.localScale = 0.9f * new Vector3(1, 1, 1);
        titleSign.transform.localRotation = Quaternion.Euler(20, 0, 0);

        subtitleSign = IconTextCreator.CreateText("BOOK OF SHAPES");
        subtitleSign.transform.parent = menuRoot.transform;
        subtitleSign.transform.localScale = 0.5f * new Vector3(1, 1, 1);
        subtitleSign.transform.localRotation = Quaternion.Euler(20, 0, 0);
    }

    void BuildBooks() {
        booksRoot = new GameObject("Books");
        booksRoot.transform.parent = menuRoot.transform;
        booksRoot.transform.localScale = Vector3.one;

        booksSlide = new GameObject("BooksSlide");
        booksSlide.transform.parent = booksRoot.transform;
        booksSlide.transform.localScale = Vector3.one;
        booksSlide.transform.localPosition = Vector3.zero;

        BuildBook(Mode.CLASSIC);
        BuildBook(Mode.CHARM);
        BuildBook(Mode.ENIGMA);

        for (int i = 0; i < bookObjects.Count; i++) {
            // Books are spaced 5 units apart along x at z 2, so the slide target for page i is x
            // -5*i.
            bookObjects[i].transform.localPosition = new Vector3(5*i, 0, 2);
        }
    }
        
    void BuildBook(Mode mode) {
        GameObject bookObj = ToolkitUtils.CreateGameObject("Book" + mode, booksSlide.transform);

        string meshName = "NONE";
        Material gemMaterial = ToolkitUtils.GetResourceMaterial(GemMaterial.GEM_RED);
        if (mode == Mode.CLASSIC) {
            meshName = "Prefabs/Books/SM_Prop_Book_01";
        } else if (mode == Mode.CHARM) {
            meshName = "Prefabs/Books/SM_Prop_Book_02";
                
            gemMaterial = GemMaterial.Instance.GetGemColorMaterial(GemColor.TOPAZ);
        } else if (mode == Mode.ENIGMA) {
            meshName = "Prefabs/Books/SM_Prop_Book_03";

            // Copies the red resource material before recoloring it, so the shared resource keeps
            // its own color.
            gemMaterial = new Material(gemMaterial);
            gemMaterial.color = GemMaterial.VIOLET;
        }

        // The book mesh itself is the GAME button, and its Param carries the mode. The collider
        // size is set to 3x4x1.
        Button3D bookButton = CreateStandardButton(null, meshName, Action.GAME);
        bookButton.Param = (int)mode;
        bookButton.transform.parent = bookObj.transform;
        bookButton.transform.localRotation = Quaternion.Euler(13, 13, 0);
        bookButton.transform.localScale = 0.9f * Vector3.one;
        bookButton.BoxCollider.size = new Vector3(3,4,1);

        List<Vector3> vertices = new List<Vector3>(GemGeometry.GetGeometry(Shape.TRI).GetFrontVert());
        GameObject gem = GemCreator.CreateGemMesh(vertices, vertices, new List<Vector3>(GemGeometry.GetGeometry(Shape.TRI).GetBackVert()));
        GemCreator.SetGemMaterial(gem, gemMaterial);
        gem.transform.parent = bookButton.transform;
        gem.transform.localScale = new Vector3(1.2f, 1.2f, 1);
        gem.transform.localPosition = new Vector3(0, 0, 0);
        gem.transform.localRotation = Quaternion.identity;

        TextMeshPro textMesh = ToolkitUtils.CreateTextMeshPro(bookObj.transform, "");
        textMesh.transform.localScale = (0.55f) * Texting.SCALE;
        textMesh.transform.localPosition= new Vector3(0, 2.5f, 0);
        textMesh.color = new Color(1, 1, 1, 1);


        // The info button sits below the book at y -2.6 and carries the same mode as its Param.
        if (mode != Mode.PROLOGUE) {
            Button3D infoButton = CreateStandardButton("IconsPrefabs/SI_Symbol_QuestionMark", "Prefabs/Buttons/ButtonScroll", Action.INFO);
            infoButton.Param = (int)mode;

            infoButton.IconObject.transform.localPosition = new Vector3(-0.1f, -0.4f, 0);
            infoButton.IconObject.transform.localScale = Button3D.ICON_SCALE;

            infoButton.gameObject.transform.parent = bookObj.transform;
            infoButton.transform.localPosition = new Vector3(0, -2.6f, 0);
        }

        // The three lists are appended together, so index i refers to the same book in each.
        // UpdateMenuData and the page positioning depend on this.
        bookModes.Add(mode);
        bookObjects.Add(bookObj);
        booksTexts.Add(textMesh);
    }
}
