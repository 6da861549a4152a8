/// <summary>
/// What a Button3D asks its listener to do.
/// </summary>
public enum Action {
    GAME, INFO, TAB, PAGE, MENU, MENU_PREV, MENU_NEXT,
    BACK, OK, EXIT, OPTIONS, MUSIC, SOUND,
    PAUSE, RETRY, NEXT, NEXT_CHEST, ROTATE
}
