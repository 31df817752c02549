namespace Cysaren.TreeSize.Model
{
	// Interface for an operating system specific factory.
	public interface IOSSpecificFactory
	{
		/// <summary>
		/// Provides the file-manager wrapper for the current platform.
		/// </summary>
		ISystemFileManager GetSystemFileManager();
	}
}
