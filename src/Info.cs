/// <summary>
/// Help pages shown by ShapesMenuInfo.
/// </summary>
public enum Info {
    TRADITIONAL_PLACE, TRADITIONAL_TOOLS,
    CHARM_PLACE, CHARM_TOOLS,
    ENIGMA_PLACE
}
