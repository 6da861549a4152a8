/// <summary>
/// Contract for an object whose display changes with the single float value iv.
/// </summary>
public interface IVisibility {
    void UpdateVisibility(float iv);
}
