/// <summary>
/// Two values, PickAxe and FillPotion; the enum holds nothing else.
/// </summary>
public enum Tool {
    PickAxe, FillPotion
}
