/// <summary>
/// Listener a Button3D reports to; InlayRotate implements it to turn the hand pieces.
/// </summary>
public interface IAction {
    void UpdateAction(Button3D button);
}
