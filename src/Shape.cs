/// <summary>
/// Cell shape of a board. The values index the GemMaterial rows and their names end the
/// resource names, so TRI, SQR and HEX keep this order.
/// </summary>
public enum Shape {
    TRI, SQR, HEX
}
