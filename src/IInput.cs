/// <summary>
/// Contract for an object that handles its input in one ProcessInput call.
/// </summary>
public interface IInput {
    void ProcessInput();
}
