/// <summary>
/// Four modes without explicit values, so numbered 0 to 3 in order.
/// </summary>
public enum HUDType
{
    Rise,
    Jump,
    Erasure,
    Scale,
}
