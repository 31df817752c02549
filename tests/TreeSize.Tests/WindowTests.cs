using System;
using System.IO;
using System.Windows.Forms;
using Cysaren.TreeSize;
using Cysaren.TreeSize.GUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cysaren.TreeSize.Tests
{
    public class WindowTests
    {
        [Fact]
        public void StartShowsScannedTree()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(dir, "docs"));
            File.WriteAllBytes(Path.Combine(dir, "top.txt"), new byte[5000]);
            File.WriteAllBytes(Path.Combine(dir, "docs", "a.doc"), new byte[20000]);
            GlobalSettings.RootPath = dir;
            MainForm form = new MainForm();
            form.Show();
            DateTime end = DateTime.Now.AddSeconds(20);
            while (DateTime.Now < end && (form.TreeView.Nodes.Count == 0 || form.TreeView.IsTimerActive))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.Equal(1, form.TreeView.Nodes.Count);
            Assert.Contains("24.4 KB", form.TreeView.Nodes[0].Text);
            form.Close();
            Directory.Delete(dir, true);
        }
    }
}
