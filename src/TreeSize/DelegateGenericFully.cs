/*
 * Delegate for a call taking one TParameter and returning a TResult.
 */
namespace Cysaren.TreeSize
{
	public delegate TResult DelegateGenericFully<TResult, TParameter>(TParameter pParameter);
}
