/*
 * Holds the settings of one display column: which ViewType it shows, header text, alignment, width
 * and visibility. The full constructor chains to the one-argument constructor, which makes the
 * column visible and sets its view type. It then overwrites both with its own arguments along with
 * the rest.
 */
using System;
using System.Windows.Forms;


namespace Cysaren.TreeSize
{
    public class TreeSizeColumnData : ITreeSizeColumnData
    {
        private bool m_IsVisible;
        private int m_Width;
        private string m_HeaderText;
        private ViewType m_ViewType;
        private HorizontalAlignment m_TextAlignment;


        /// <summary>
        /// Gives a visible column for ViewType.None with width 0, a null header and Left alignment.
        /// </summary>
        public TreeSizeColumnData() : this(ViewType.None)
        {
        }

        public TreeSizeColumnData(ViewType pViewType)
        {
            IsVisible = true;
            this.RepresentedViewType = pViewType;
        }

        public TreeSizeColumnData(ViewType pViewType, 
                                  string pHeaderText, 
                                  HorizontalAlignment pTextAlignment, 
                                  int pWidth, 
                                  bool pIsVisible) : this(pViewType)
        {
            this.IsVisible = pIsVisible;
            this.RepresentedViewType = pViewType;
            this.Width = pWidth;
            this.HeaderText = pHeaderText;
            this.TextAlignment = pTextAlignment;
        }



        public bool IsVisible
        {
            get { return this.m_IsVisible; }
            set { this.m_IsVisible = value; }
        }


        public ViewType RepresentedViewType
        {
            get { return this.m_ViewType; }
            set { this.m_ViewType = value; }
        }

        public int Width
        {
            get { return this.m_Width; }
            set 
            {
                // Zero is accepted. A negative width throws before the stored value changes,
                // including when passed to the full constructor.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", "Value must be greater or equal then 0.");
                }

                this.m_Width = value; 
            }
        }

        public string HeaderText
        {
            get { return this.m_HeaderText; }
            set { this.m_HeaderText = value; }
        }

        public HorizontalAlignment TextAlignment
        {
            get { return this.m_TextAlignment; }
            set { this.m_TextAlignment = value; }
        }
    }
}
