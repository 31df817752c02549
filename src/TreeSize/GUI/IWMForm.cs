/*
 * Contract for a form that exposes a Windows CE InputPanel and can suspend and resume layout.
 */
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace Cysaren.TreeSize.GUI
{
    public interface IWMForm
    {
        InputPanel InputPanel { get; }
        void ResumeLayout();
        void SuspendLayout();
    }
}
