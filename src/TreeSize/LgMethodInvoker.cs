/*
 * Declares parameterless, one-parameter and value-returning delegate types.
 */
namespace Cysaren.TreeSize
{
    public delegate void MethodInvoker(); 

    public delegate void MethodInvoker<T> (T pParameter);

    public delegate TResult MethodInvoker<TResult, TParameter> (TParameter pParameter);

}
