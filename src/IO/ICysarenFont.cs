/*
 * Describes a font by name, size and style flags, and gives the integer width a string would take
 * in it.
 */
using System;
using Cysaren.TreeSize;

namespace Cysaren.IO
{
    /// <summary>
    /// Each style is a distinct power of two so styles combine bitwise, e.g. Bold | Underline = 17.
    /// </summary>
    [Flags()]
    public enum CysarenFontStyles
    {
        Bold = 1,
        Italic = 2,
        Regular = 4,
        Strikeout = 8,
        Underline = 16
    }

    public interface ICysarenFont
    {
        string Name { get; set; }
        float Size { get; set; }
        CysarenFontStyles Style { get; set; }
        int GetTextWidth(string pText);
    }
}
