/// <summary>
/// Something known by a name; derived types may compute or refuse the name.
/// </summary>
class NamedItem
{
	private string _name;

	public virtual string Name
	{
		get { return _name; }
		set { _name = value; }
	}

	public NamedItem(string name)
	{
		this._name = name;
	}
}

/// <summary>
/// The assembly a named type lives in.
/// </summary>
class AssemblyReference
{
	public string FullName;
}

enum TypeKind
{
	Plain,
	Generic,
	Array,
	Pointer,
	ByRef
}

/// <summary>
/// One token of a type name being parsed.
/// </summary>
enum ParseToken
{
	None,
	Name,
	Comma,
	OpenBracket,
	CloseBracket,
	Star,
	Ampersand,
	End
}

/// <summary>
/// Marks this assembly, so that a request for it by name resolves to it.
/// </summary>
sealed class AssemblyAnchor
{
}
