/// <summary>
/// Static strings naming three icons and giving resource paths for three arrow button prefabs.
/// </summary>
public class ShapesIcons 
{
    public static string ICON_PLAY = "SI_PlayIcon01",
        ICON_RETRY  = "SI_RetryIcon",
        ICON_MENU = "SI_MenuIcon",

    ICON_NEXT = "Prefabs/Buttons/SI_ArrowRight",
    ICON_PREV = "Prefabs/Buttons/SI_ArrowRotated",
    ICON_BACK = "Prefabs/Buttons/SI_ArrowBack";
}
