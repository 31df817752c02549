/*
 * Hands a path to the system file manager to invoke.
 */
namespace Cysaren.Utils
{
    public interface ISystemFileManager
    {
	void Invoke (string pPath);
    }
}
