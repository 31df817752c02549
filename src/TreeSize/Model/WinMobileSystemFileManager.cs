namespace Cysaren.TreeSize.Model
{
    public class WinMobileSystemFileManager : SystemFileManager
    {
        #region ISystemFileManager Members
        /// <summary>
        /// Starts fexplore with the path as its argument and does not wait for it.
        /// </summary>
        public override void Invoke(string pPath)
        {
            base.DoInvoke("fexplore", pPath);
        }
        #endregion // ISystemFileManager Members
    }
}
