using System;

namespace Cysaren.TreeSize
{
	// Represents the compression state of an item.
	[FlagsAttribute]
	public enum CompressionStates
	{
		Yes = 1,
		No = 2
	}
}
