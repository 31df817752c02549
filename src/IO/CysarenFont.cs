using System;


namespace Cysaren.IO
{
    /// <summary>
    /// Implements the font interface found in <see cref="ICysarenFont"/>.
    /// </summary>
    public class CysarenFont : ICysarenFont
    {
        /// <summary>
        /// Only holds the font description; measuring text needs an override of GetTextWidth.
        /// </summary>
        string m_Name;
        float m_Size;
        CysarenFontStyles m_FontStyle;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public CysarenFont()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pName">The name of the font.</param>
        /// <param name="pSize">the size in points.</param>
        /// <param name="pStyle">the style of the font.</param>
        public CysarenFont( String pName, float pSize, CysarenFontStyles pStyle)
        {
            Name = pName;
            Size = pSize;
            Style = pStyle;
        }


        /// <summary>
        /// Gets and sets the <see cref="Font"/> name.
        /// </summary>
        public String Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        /// <summary>
        /// Gets and sets the size of the current <see cref="Font"/> in points.
        /// </summary>
        /// <value>Size in points.</value>
        public float Size
        {
            get
            {
                return m_Size;
            }
            set
            {
                m_Size = value;
            }
        }

        /// <summary>
        /// Gets and sets the style of the current <see cref="Font"/> object.
        /// </summary>
        /// <returns>The value of the style property as a <see cref="CysarenFontStyles"/> value. This returns a bitwise combination of one or more <see cref="CysarenFontStyles"/> values. </returns>
        public CysarenFontStyles Style
        {
            get
            {
                return m_FontStyle;
            }
            set
            {
                m_FontStyle = value;
            }
        }

        /// <summary>
        /// Returns the length of our text in pixel.
        /// </summary>
        /// <param name="pText">The text to be checked.</param>
        /// <returns>The length of our string in pixel.</returns>
        /// <remarks>Please note that this is a virtual function which does nothing !</remarks>
        public virtual int GetTextWidth(string pText)
        {
            // Every text measures 4 pixels here, so any alignment based on it is only a
            // placeholder until a subclass overrides this method.
            return 4;
        }
    }
}
