/*
 * Base for wrappers that pass Name, AssemblyQualifiedName and Assembly through to the wrapped
 * NamedType, so setting Assembly changes the inner type, while setting Name throws
 * NotSupportedException.
 */
using System;

abstract class TypeWrapper : NamedType
{
	private NamedType _inner;

	public NamedType Inner
	{
		get { return _inner; }
	}

	public override string Name
	{
		get { return _inner.Name; }
		set { throw new NotSupportedException(StringDecoder.DecodeString("", 63617)); }
	}

	public override string AssemblyQualifiedName
	{
		get { return _inner.AssemblyQualifiedName; }
	}

	public override AssemblyReference Assembly
	{
		get { return _inner.Assembly; }
		set { _inner.Assembly = value; }
	}

	internal TypeWrapper(NamedType inner)
		: base(string.Empty)
	{
		this._inner = inner;
	}
}
