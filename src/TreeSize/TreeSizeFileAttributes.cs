using System;
using System.IO;

namespace Cysaren.TreeSize
{
    // Constant definitions for the file attributes.
    // Underlying file access has to convert any attributes to this enum.
    [FlagsAttribute]
    public enum TreeSizeFileAttributes
    {
        ReadOnly = 1,
        Hidden = 2,
        System = 4,
        Directory = 16,
        Device = 64,
        Normal = 128,
        Temporary = 256,
        SparseFile = 512,
        ReparsePoint = 1024,
        Compressed = 2048,
        Offline = 4096,
        NotContentIndexed = 8192,
        Encrypted = 16384
    }
}
