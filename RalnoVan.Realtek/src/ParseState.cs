/// <summary>
/// Mutable state with no behaviour of its own: a token, five integers and a parent type.
/// </summary>
class ParseState
{
	public ParseToken Current;
	public int Position;
	public int Depth;
	public int Start;
	public int End;
	public NamedType Parent;
	public int Count;
}
