/*
 * Sort order; Descending is 0, so default(SortDirection) is Descending.
 */
namespace Cysaren.TreeSize
{
	public enum SortDirection
	{
		Descending = 0,
		Ascending = 1
	}
}
