using System.Drawing;
using Cysaren.IO;

namespace Cysaren.TreeSize.GUI
{
    /// <summary>
    /// A CysarenFont that measures texts in the System.Drawing.Font it is made from.
    /// </summary>
    public class TreeSizeMobileFont : CysarenFont
    {
        #region Fields
        private Font m_Font;
        #endregion

        #region Construction
        public TreeSizeMobileFont(Font pFont)
        {
            m_Font = pFont;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the width of the text in pixels when drawn in the font.
        /// </summary>
        public override int GetTextWidth(string pText)
        {
            using (Bitmap lBitmap = new Bitmap(1, 1))
            using (Graphics lGraphics = Graphics.FromImage(lBitmap))
            {
                return (int)lGraphics.MeasureString(pText, m_Font).Width;
            }
        }
        #endregion
    }
}
