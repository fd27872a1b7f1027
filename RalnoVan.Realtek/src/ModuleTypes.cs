/// <summary>
/// PointerType and ByRefType wrap a NamedType, report the pointer or by-ref kind, and take every
/// other member through TypeWrapper from the wrapped type. Each adds its own decoded suffix to the
/// inner name for Name.
/// </summary>
sealed class PointerType : TypeWrapper
{
    public PointerType(NamedType inner) : base(inner) { }

    public override TypeKind Kind
    {
        get { return TypeKind.Pointer; }
    }

    public override string Name
    {
        get { return string.Concat(base.Name, StringDecoder.DecodeString("", 61384)); }
    }

    public override string AssemblyQualifiedName
    {
        // Built from base.Name, which is the inner name without the suffix Name adds, followed by
        // a second decoded string and the assembly's full name.
        get { return string.Concat(base.Name, StringDecoder.DecodeString("", 57877), Assembly.FullName); }
    }
}

sealed class ByRefType : TypeWrapper
{
    public ByRefType(NamedType inner) : base(inner) { }

    public override TypeKind Kind
    {
        get { return TypeKind.ByRef; }
    }

    public override string Name
    {
        get { return string.Concat(base.Name, StringDecoder.DecodeString("", 59540)); }
    }

    public override string AssemblyQualifiedName
    {
        get { return string.Concat(base.Name, StringDecoder.DecodeString("", 60054), Assembly.FullName); }
    }
}
