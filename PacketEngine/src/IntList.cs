/// <summary>
/// List of integers that expands automatically.
/// </summary>
internal sealed class IntList
{
	private int[] _values;

	private int _count;

	public int Count
	{
		get
		{
			return _count;
		}
	}

	public IntList()
	{
		_values = new int[16];
	}

	/// <summary>
	/// Stores the value at index Count and returns that index. When full, the capacity doubles
	/// first (16, then 32, then 64).
	/// </summary>
	public int Add(int value)
	{
		if (_count == _values.Length)
		{
			var expanded = new int[_count * 2];
			System.Array.Copy(_values, 0, expanded, 0, _count);
			_values = expanded;
		}
		_values[_count] = value;
		return _count++;
	}

	/// <summary>
	/// Copies only the first Count values into a new array, so later Adds don't change the result.
	/// </summary>
	public int[] ToArray()
	{
		var values = new int[_count];
		System.Array.Copy(_values, 0, values, 0, _count);
		return values;
	}

	public int this[int index]
	{
		get
		{
			return _values[index];
		}
	}
}
