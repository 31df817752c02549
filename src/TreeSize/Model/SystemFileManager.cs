using System.Diagnostics;


namespace Cysaren.TreeSize.Model
{
    public abstract class SystemFileManager : ISystemFileManager
    {
        #region ISystemFileManager Members
        public abstract void Invoke(string pPath);
        #endregion // ISystemFileManager Members

        #region Protected TreeSize.Utils.ISystemFileManager Members
        protected void DoInvoke(string pFileName, string pPath)
        {
            Process lProcess = new Process();
            lProcess.StartInfo.FileName  = pFileName;
            lProcess.StartInfo.Arguments = pPath;
            // Starts the process and returns at once, without waiting for it to exit; the Process
            // object is released at once.
            lProcess.Start();
            lProcess.Dispose();
        } // DoInvoke
        #endregion // Protected TreeSize.Utils.ISystemFileManager Members
    }
}
