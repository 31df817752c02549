/*
 * Supplies a new WinMobileSystemFileManager on each call.
 */
namespace Cysaren.TreeSize.Model
{
    public class WinMobileFactory : IOSSpecificFactory
    {
        public ISystemFileManager GetSystemFileManager()
        {
            return new WinMobileSystemFileManager();
        } // method
    } // class
}
