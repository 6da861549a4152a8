/// <summary>
/// Indices into GemMaterial.GemColorMaterials; slot 0 stays yellow.
/// </summary>
public class GemColor {
    public const int TOPAZ = 0;
}
