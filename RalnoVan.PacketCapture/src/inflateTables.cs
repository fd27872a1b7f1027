using System;

// The inflater's tables. The owner forbids decoding the program's hidden resources here, so these
// are declared for the inflater to compile, and every member refuses.

/// <summary>
/// The literal/length and distance trees of one block.
/// </summary>
internal sealed class HuffmanTrees
{
    internal HuffmanNode LiteralLengthTree
    {
        get { throw new NotSupportedException(); }
    }

    internal HuffmanNode DistanceTree
    {
        get { throw new NotSupportedException(); }
    }
}

/// <summary>
/// The inflater's constant tables and tree builders.
/// </summary>
internal static class InflaterTables
{
    internal static HuffmanTrees FixedTrees
    {
        get { throw new NotSupportedException(); }
    }

    internal static int[] CodeLengthOrder
    {
        get { throw new NotSupportedException(); }
    }

    internal static int[] DistanceBases
    {
        get { throw new NotSupportedException(); }
    }

    internal static int[] DistanceExtraBits
    {
        get { throw new NotSupportedException(); }
    }

    internal static HuffmanTrees BuildTrees(HuffmanEntry[] lengthCodes, HuffmanEntry[] distanceCodes)
    {
        throw new NotSupportedException();
    }

    internal static void LengthBase(int symbol, out int value, out int extraBits)
    {
        throw new NotSupportedException();
    }

    internal static HuffmanEntry[] CanonicalCodes(int[] codeLengths)
    {
        throw new NotSupportedException();
    }

    internal static void AssignCodes(HuffmanEntry[] codes)
    {
        throw new NotSupportedException();
    }

    internal static HuffmanNode BuildTree(HuffmanEntry[] codes)
    {
        throw new NotSupportedException();
    }
}
