/// <summary>
/// Book modes; the name is part of the saved keys and card sprite names.
/// </summary>
public enum Mode {
    CLASSIC, CHARM, ENIGMA, KINGDOM, PROLOGUE
}
