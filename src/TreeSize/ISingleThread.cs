/*
 * Contract for a worker that can be started, aborted, or aborted while waiting.
 */
namespace Cysaren.TreeSize
{
	public interface ISingleThread
	{
		void Start();

		void Abort();

		void AbortAndWait();
	}
}
