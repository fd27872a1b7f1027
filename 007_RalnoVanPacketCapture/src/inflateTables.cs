using System;

// The inflater's tables. The owner forbids decoding the program's hidden resources here, so these
// are declared for the inflater to compile, and every member refuses.

/// <summary>
/// The literal/length and distance trees of one block.
/// </summary>
internal sealed class ab
{
    internal HuffmanNode jd
    {
        get { throw new NotSupportedException(); }
    }

    internal HuffmanNode je
    {
        get { throw new NotSupportedException(); }
    }
}

/// <summary>
/// The inflater's constant tables and tree builders.
/// </summary>
internal static class v
{
    internal static ab id
    {
        get { throw new NotSupportedException(); }
    }

    internal static int[] ie
    {
        get { throw new NotSupportedException(); }
    }

    internal static int[] ii
    {
        get { throw new NotSupportedException(); }
    }

    internal static int[] ij
    {
        get { throw new NotSupportedException(); }
    }

    internal static ab ik(HuffmanEntry[] lengthCodes, HuffmanEntry[] distanceCodes)
    {
        throw new NotSupportedException();
    }

    internal static void ik(int symbol, out int value, out int extraBits)
    {
        throw new NotSupportedException();
    }

    internal static HuffmanEntry[] ik(int[] codeLengths)
    {
        throw new NotSupportedException();
    }

    internal static void ik(HuffmanEntry[] codes)
    {
        throw new NotSupportedException();
    }

    internal static HuffmanNode la(HuffmanEntry[] codes)
    {
        throw new NotSupportedException();
    }
}

internal partial class SingleInstanceGuard
{
    /// <summary>
    /// True when no other instance holds the named mutex.
    /// </summary>
    public bool TryAcquire(string name)
    {
        bool createdNew;
        s_mutex = new System.Threading.Mutex(true, name, out createdNew);
        return createdNew;
    }

    public void Dispose()
    {
        if (s_mutex != null)
        {
            s_mutex.Dispose();
            s_mutex = null;
        }
    }
}
