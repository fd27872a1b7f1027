/*
 * A named item carrying an assembly reference, a rank and a kind; the base kind is Plain,
 * subclasses override Kind, and the Is properties are derived from it.
 */
using System.Reflection;

class NamedType : NamedItem
{
	private AssemblyReference _assembly;
	private string _assemblyQualifiedName;

	public int Rank;

	public virtual TypeKind Kind
	{
		get { return TypeKind.Plain; }
	}

	public bool IsPlain
	{
		get { return Kind == TypeKind.Plain; }
	}

	public bool IsGenericKind
	{
		get { return Kind == TypeKind.Generic; }
	}

	public bool IsArrayKind
	{
		get { return Kind == TypeKind.Array; }
	}

	public virtual AssemblyReference Assembly
	{
		get { return _assembly; }
		set { _assembly = value; }
	}

    public virtual string AssemblyQualifiedName
    {
		get
		{
			if (_assemblyQualifiedName == null)
				_assemblyQualifiedName = string.Format("{0}, {1}", base.Name, Assembly.FullName);
			return _assemblyQualifiedName;
		}
    }

	public NamedType(string name)
		: base(name)
	{
	}
}
