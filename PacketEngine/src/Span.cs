/// <summary>
/// Holds integer Start and End positions, with no check on their order.
/// </summary>
internal struct Span
{
    public int Start;
    public int End;
}
