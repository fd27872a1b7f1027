/*
 * Declares a binary tree node with a black flag and ushort weight, a two-node holder, and a
 * producer contract exposing a blocking packet queue.
 */
using System.Collections.Concurrent;
using PacketData.Model;

internal sealed class TreeNode
{
    internal bool IsBlack;
    internal ushort Weight;
    internal TreeNode Left;
    internal TreeNode Right;

    public TreeNode()
    {
    }
}

internal sealed class NodePair
{
    internal TreeNode First;
    internal TreeNode Second;

    public NodePair()
    {
    }
}

internal interface IPacketProducer
{
    BlockingCollection<PacketDescriptor> PacketQueue { get; }
    bool IsRunning { get; }
    void Run();
}
