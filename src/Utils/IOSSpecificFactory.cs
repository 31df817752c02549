/*
 * Supplies the system file manager for the current operating system.
 */
namespace Cysaren.Utils
{
    public interface IOSSpecificFactory
    {
	ISystemFileManager GetSystemFileManager();
    }
}
