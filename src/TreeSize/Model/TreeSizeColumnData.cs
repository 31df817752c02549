/*
 * Holds one list column's display settings: the ViewType it shows, header text, alignment, width
 * and visibility.
 */
using System;
using Cysaren.TreeSize;

namespace Cysaren.TreeSize.Model
{
    public class TreeSizeColumnData : ITreeSizeColumnData
    {
        /// <summary>
        /// Gives a visible column tied to ViewType.None, with default width, header and alignment.
        /// </summary>
        public TreeSizeColumnData() : this ( ViewType.None )
        {
        }
        
        public TreeSizeColumnData( ViewType pViewType )
        {
            this.IsVisible = true;
            this.RepresentedViewType = pViewType;
        }
        
        /// <summary>
        /// Chains to the ViewType constructor and then overwrites every setting, visibility
        /// included. A negative pWidth throws from Width's setter, so such a column is never built.
        /// </summary>
        public TreeSizeColumnData( ViewType pViewType, string pHeaderText, System.Windows.Forms.HorizontalAlignment pTextAlignment, int pWidth, bool pIsVisible ) : this (pViewType)
        {
            IsVisible = pIsVisible;
            RepresentedViewType = pViewType;
            Width = pWidth;
            HeaderText = pHeaderText;
            TextAlignment = pTextAlignment;
        }
        
        private bool m_IsVisible;
        public bool IsVisible { get { return m_IsVisible; } set { m_IsVisible = value; } }
        
        private ViewType m_ViewType;
        public ViewType RepresentedViewType { get { return m_ViewType; } set { m_ViewType = value; } }
        
        private int m_Width;
        /// <summary>
        /// Zero is accepted; only negative values throw.
        /// </summary>
        public int Width { get { return m_Width; } set { if ( value < 0 ) { throw new ArgumentOutOfRangeException("value", "Value must be greater or equal then 0."); } m_Width = value; } }
        
        private string m_HeaderText;
        public string HeaderText { get { return m_HeaderText; } set { m_HeaderText = value; } }
        
        private System.Windows.Forms.HorizontalAlignment m_TextAlignment;
        public System.Windows.Forms.HorizontalAlignment TextAlignment { get { return m_TextAlignment; } set { m_TextAlignment = value; } }
    }
}
