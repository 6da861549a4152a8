/// <summary>
/// Per-frame step: dt is elapsed seconds, as ShapePainter and the tools add it to timers.
/// </summary>
public interface IUpdate {
    void MyUpdate(float dt);
}
