/*
 * Delegate for a void callback with no arguments, used by ISortedList.InstanceChanged.
 */
namespace Cysaren.TreeSize
{
	public delegate void DelegateParameterless();
}
