namespace Filters.Interfaces
{
	/// <summary>
	/// Applies the filters in force to the packets of the capture.
	/// </summary>
	public interface IPacketsFilterService
	{
	}
}
