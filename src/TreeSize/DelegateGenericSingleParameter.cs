/*
 * Delegate for a void callback that takes one argument of type T.
 */
namespace Cysaren.TreeSize
{
	public delegate void DelegateGenericSingleParameter<T>(T pParameter);
}
