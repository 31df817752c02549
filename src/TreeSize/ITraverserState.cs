/*
 * Flags whether an object is being traversed at the moment.
 */
namespace Cysaren.TreeSize
{
    public interface ITraverserState
    {
		bool IsCurrentlyTraversing
		{
			get;
			set;
		}
    }
}
