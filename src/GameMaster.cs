/*
 * Runs the app's frame loop as a scene singleton: while appLoader reports loading or fading,
 * Update only steps GameLoadingDelay, which does one numbered setup stage per frame. Stages create
 * data, materials, the sound lists and cameras, then the game root and chosen game, then the menu
 * root, then load clips and open the home menu, and finally enable input. Once loading ends, each
 * frame reads typed codes, caps the frame time, routes input and advances the menu, puzzle and
 * music.
 */
using UnityEngine;

public class GameMaster : MonoBehaviour
{
    public static GameMaster Instance { get; set; }

    public enum GameType {
        SHAPES, LANDS
    }
    public GameType game = GameType.SHAPES;

    public const float MIN_ASPECT = 0.75f;

    public Camera MenuCamera { get; set; }
    public Camera GameCamera { get; set; }

    public AppLoader appLoader;
    public Sounds sounds;
    public AdController adController;

    public static Vector3 CAMERA_ZERO_POS = new Vector3(0, 0, -40);

    /// <summary>
    /// Every assignment, even of an unchanged value, calls InputState.ResetState.
    /// </summary>
    public bool InputEnabled {
        get { return _inputEnabled; }
        set {
            _inputEnabled = value;
            InputState.ResetState();
        }
    }
    private bool _inputEnabled;

    private void Start() {
        Debug.Log("HELLO INLAY");
        Instance = this;
        UniqueId = 0;
        Application.targetFrameRate = 60;

        RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f);
    }

    private static int uniqueId;

    private string codeString = "s";

    /// <summary>
    /// Reading increments first, so each read returns a new number: after Start sets 0, reads give
    /// 1, 2, 3.
    /// </summary>
    public static int UniqueId {
        get {
            uniqueId++;
            return uniqueId;
        }
        set {
            uniqueId = value;
        }
    }

    /// <summary>
    /// The prefab's root Camera becomes MenuCamera and its first child's Camera becomes GameCamera;
    /// inactive cameras also get the aspect update. This runs in stage 0 because
    /// GameRoot.BuildGameRoot in stage 1 reads MenuCamera.
    /// </summary>
    public Camera Create3DCamera() {
        GameObject camHolder = ToolkitUtils.InstantiateResource("Camera/CameraMenu");
        camHolder.transform.position = CAMERA_ZERO_POS;

        MenuCamera = camHolder.GetComponent<Camera>();
        // GetChild(0) throws when the camera prefab has no children rather than returning null, so
        // the fallback to MenuCamera is never taken.
        GameCamera = camHolder.transform.GetChild(0) != null ? camHolder.transform.GetChild(0).GetComponent<Camera>() : MenuCamera;

        Camera[] cameras = camHolder.GetComponentsInChildren<Camera>(true);
        foreach (Camera cam in cameras) ToolkitUtils.UpdateCameraAspect(cam, MIN_ASPECT);

        Light light = ToolkitUtils.InstantiateResource("Camera/Light").GetComponent<Light>();
        light.transform.position = MenuCamera.transform.position;
        light.transform.rotation = Quaternion.Euler(30, 45, 0);

        return MenuCamera;
    }

    /// <summary>
    /// Returns true whenever Update should skip the rest of the frame, and false only when
    /// appLoader is neither loading nor fading. A frame where MissTick is true does no stage work;
    /// otherwise the current stage's case runs and StageLoaded is called, and stages without a case
    /// go straight to StageLoaded.
    /// </summary>
    bool GameLoadingDelay() {
        if (!appLoader.IsLoading()) {
            if (appLoader.IsFading()) {
                appLoader.FadeBackUpdate();
                return true;
            } else return false;
        }

        appLoader.UpdateRotation();
        
        if (appLoader.MissTick()) return true;

        int stage = appLoader.GetCurrentStage();
        switch (stage) {
            case 0: {
                DataStorage.InitData();
                new GemMaterial().InitInstance();

                sounds.InitInstance();
                string[] sfx = { 
                    "Builder_Game_Switch_Tiny_10", //0 block create
                    "magic_spell_book_page_flips_13_2", //1 pool fill,
                    "magic_spell_book_page_flips_13_2", //2 kingdom fill,
                    "Builder_Game_Switch_Tiny_10", //3 block removed
                    "Builder_Game_Footstep_Run_Stone_5_2", //4 puzzle fill
                    "App Menu Tap 2_2", //5 menu button
                    "Builder_Game_Wood_Tile_Slide_2_4", //6 translate block
                    "chimes_magic_bell_ding_5_2", //7 rotate block
                    "pick_axe_stone_small_hit_mine_impact_01_2", //8 game complete
                    "Sack Pickup 2_2", //9 game destroy;
                    "Sack Pickup 2_3", // 10 win steam
                    "Paper Scroll 1_2", // 11 lose steam
                    "fire_large_flames_magic_loop_01_2", // 12 steam
                    "Island Level Complete 1_2", // 13 room
                    "Island Level Complete 2_2", // 14 campfire
                    "Island Loss 1_2", // 15 potion
                    "Builder_Game_Treasure_Chest_Open_2_2", // 16 vault open
                    "Builder_Game_Trinket_Small_B_1_2", // 17 vault free puzzle
                    "footstep_wood_walk_14_2", // 18 vault free move
                    "Builder_Game_Stone_Break_Small_3_2"   //19 vault free end
                };
                // Array order is the Sound enum's numbering, so PlaySound(Sound.MENU_PRESS) plays
                // entry 5; inserting an entry shifts the clip of every later enum value.
                for (int i = 0; i < sfx.Length; i++) sfx[i] = "Sounds/Sfx/" + sfx[i];

                string[] music = new string[]{
                    "Sounds/MusicMenu/day-by-day",
                    "Sounds/MusicMenu/exhale",
                    "Sounds/MusicGame/moonlight-dance",
                    "Sounds/MusicGame/peaceful-now",
                    "Sounds/MusicGame/venus-isle",
                };
                Sounds.instance.SetSoundsToLoad(sfx, music);
                Create3DCamera();
                break;
            }
            case 1: {
                GameRoot root = ToolkitUtils.CreateScriptedObject<GameRoot>(null, "GameRoot").BuildGameRoot();
                root.InitInstance();
                if (game == GameType.SHAPES) new PuzzleInlay();
                else if (game == GameType.LANDS) new LandsGame();
                break;
            }
            case 2: {
                MenuRoot main = ToolkitUtils.CreateScriptedObject<MenuRoot>(null, "MenuRoot").BuildMenuWidget();
                main.InitInstance();
                if (game == GameType.SHAPES) ShapesMenuHome.PrepareMenuSet();
                else if (game == GameType.LANDS) LandsMenuHome.PrepareMenuSet();
                break;
            }
            case 3: {
                // While clips remain, this returns before StageLoaded, so stage 3 repeats: 5 music
                // plus 20 effect clips take 25 frames, and the home menu is set on the following
                // frame.
                if (Sounds.instance.LoadSounds()) return true;
                MenuRoot.Instance.CurrentMenu = MenuRoot.GetMenu(Menu.HOME);
                break;
            }
            case 5: {
                appLoader.SetLoaded();
                // Setting InputEnabled also clears InputState, so input starts fresh.
                InputEnabled = true;
                break;
            }
        }
        appLoader.StageLoaded();
        return true;
    }

    void Update() {  
        if (GameLoadingDelay()) return;

        // GameCodes runs before the zero-dt check, so typed keys are read even when time is
        // stopped.
        GameCodes();
        float dt = Time.deltaTime;
        // A 0.1 s hitch advances everything by only 0.04 s; a zero dt, as with a time scale of 0,
        // skips input and all updates.
        if (dt > 0.04f) dt = 0.04f;
        if (dt == 0) return;

        ProcessInput(dt);

        MenuRoot.Instance.MyUpdate(dt);
        if (!MenuRoot.Instance.WidgetFade.IsLoadingState()) PuzzleInlay.Instance.MyUpdate(dt);

        Sounds.instance.UpdateMusic(dt);
    }

    /// <summary>
    /// 3D buttons take input first, then the current menu, and the puzzle's touch control runs only
    /// if no button was selected and the game menu is showing.
    /// </summary>
    void ProcessInput(float dt) {
        if (!InputEnabled) return;
        InputState.UpdateInputState(dt);

        for (int i = 0; i < Button3D.Buttons.Count; i++) Button3D.Buttons[i].ProcessInput();
        if (MenuRoot.Instance.CurrentMenu != null) MenuRoot.Instance.CurrentMenu.ProcessInput();
        
        if (InputState.selectedButton == null && MenuRoot.Instance.IsCurrentMenu(Menu.GAME)) {
            PuzzleInlay.Instance.touchControl.ProcessInput();
        }
    }

    public void ShowGamePanel(ShapePattern level) {
        PuzzleInlay.Instance.SetLevel(level);

        bool showInfo = DataStorage.UpdateInfoShow(Book.currentBook.Mode);

        if (showInfo && Book.currentBook.InfoPages != null) {
            PuzzleInlay.Instance.touchControl.ClearPieceSelection();
            ShapesMenuInfo infoMenu = MenuRoot.GetMenu(Menu.INFO) as ShapesMenuInfo;
            infoMenu.SetInfoPages(Book.currentBook.InfoPages);
            MenuRoot.Instance.SwitchPanel(Menu.INFO, MenuRoot.PanelTransitions.FADE);
            MenuRoot.Instance.PreviousMenu = Menu.GAME;
        } else MenuRoot.Instance.SwitchPanel(Menu.GAME, MenuRoot.PanelTransitions.REV_FADE);
    }

    /// <summary>
    /// The buffer keeps the last 10 typed characters; the leading "s" makes the first trim happen
    /// after ten keystrokes. Typing resetscore gives "sresetscore" (11 characters), trimmed to
    /// "resetscore", a match. Checks run only when new input pushes the length past 10, so a
    /// matched code fires once, not every frame.
    /// </summary>
    private void GameCodes() {
        codeString += Input.inputString;

        if (codeString.Length > 10) {
            codeString = codeString.Substring(codeString.Length - 10);

            if (codeString.Equals("resetscore")) {
                Debug.Log("CODE: " + codeString);
                // This clears every saved preference, including the sound switches that
                // Sounds.LoadData reads.
                PlayerPrefs.DeleteAll();
            }
            else if (codeString.Equals("unlockgame")) {
                Debug.Log("CODE: " + codeString);
                DataStorage.UnlockAll();
            }
        }
    }
}
