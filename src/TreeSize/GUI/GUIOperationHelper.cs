using System.Windows.Forms;

namespace Cysaren.TreeSize.GUI
{
    /// <summary>
    /// This class reserves some usefull operations, which are needed for the GUI.
    /// </summary>
    /// <remarks>This class is not thread-sage</remarks>
    internal static class GUIOperationHelper
    {
        static int m_Counter;
        static Cursor m_OldCursor;

        static GUIOperationHelper()
        {
            m_Counter = 0;
        }

        /// <summary>
        /// Sets the WaitCursor.
        /// </summary>
        public static void SetWaitCursor()
        {
            // Counts nested calls; only the outermost call records the cursor and only the last
            // release restores it, so calls must come in matched pairs.
            if (m_Counter == 0)
            {
                m_OldCursor = Cursor.Current;
            }

            Cursor.Current = Cursors.WaitCursor;
            m_Counter++;
        }

        /// <summary>
        /// Releases the WaitCursor.
        /// </summary>
        public static void ReleaseWaitCursor()
        {
            // Extra releases are ignored, so the counter never goes below zero.
            if (m_Counter <= 0)
            {
                return;
            }
            m_Counter--;
            if (m_Counter == 0)
            {
                Cursor.Current = m_OldCursor;
            }
        }
    }
}
