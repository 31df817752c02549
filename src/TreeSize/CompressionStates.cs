using System;

namespace Cysaren.TreeSize
{
	// Represents the compression state of an item.
	[FlagsAttribute]
	public enum CompressionStates
	{
		None = 0,
		Yes = 1,
		No = 2
	}
}
