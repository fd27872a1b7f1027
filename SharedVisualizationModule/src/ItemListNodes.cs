/// <summary>
/// The stage of a filter query that a node stands for.
/// </summary>
enum Phase
{
    SSIDFilterValue
}

/// <summary>
/// What the nodes of one query share.
/// </summary>
sealed class NodeContext
{
}

/// <summary>
/// One node of a filter query: a short and a detailed form of its text.
/// </summary>
abstract class ListNode
{
    private readonly NodeContext _context;

    protected ListNode(NodeContext context)
    {
        _context = context;
    }

    public abstract Phase Kind { get; }

    public virtual string Summary
    {
        get { return string.Empty; }
    }

    public virtual string Details
    {
        get { return Summary; }
    }
}

/// <summary>
/// Hidden text of this module; declared with no text, as its content is not to be decoded here.
/// </summary>
static class Labels
{
    internal static readonly string akh = string.Empty;
}
