namespace Cysaren.TreeSize.Model
{
	// Interface for a small wrapper for the operating system specific 'manage files' functionality.
	public interface ISystemFileManager
	{
		/// <summary>
		/// Opens the platform's file manager at the given path.
		/// </summary>
		void Invoke(string pPath);
	}
}
