/*
 * Builds a throwaway folder of known file sizes under the temp directory and opens the program's
 * real main window on it, so tests can drive the window the way a user would. The constructor
 * makes the folder and resets the static global settings to point at it. Start then shows a new
 * form and pumps Windows Forms messages until the first scan settles. The other helpers reach
 * controls by fixed indexes, wait on conditions, call protected event methods through reflection,
 * and answer the delete confirmation from a timer. Dispose closes the form and removes both the
 * folder and the settings file beside the assembly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Cysaren.TreeSize.GUI;

namespace Cysaren.TreeSize.Tests
{
    /// <summary>
    /// Test helper: a folder made for one test and the program's main window scanning it.
    /// The folder holds top.txt (50000 bytes) and the sub-folders docs (a.doc 20000, b.txt 3000)
    /// and music (song.mp3 10000).
    /// </summary>
    public sealed class TestWindow : IDisposable
    {
        /// <summary>
        /// Full path of the folder made by MakeFolder; Dispose deletes it with everything below it.
        /// </summary>
        public readonly string Dir;
        /// <summary>
        /// Stays null until Start runs, and each call to Start replaces it with a new window.
        /// </summary>
        public MainForm Form;

        public TestWindow()
        {
            Dir = MakeFolder();
            // The settings are static and outlive a test, so they are reset first and only then
            // pointed at this test's folder.
            GlobalSettings.LoadDefaultSettings();
            GlobalSettings.RootPath = Dir;
        }

        public static string MakeFolder()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each test gets its own folder
            // name.
            string dir = Path.Combine(Path.GetTempPath(), "treesize-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "docs"));
            Directory.CreateDirectory(Path.Combine(dir, "music"));
            // The files are zero-filled, so only their lengths matter: 50000 + 20000 + 3000 +
            // 10000 = 83000 bytes in all, with 23000 in docs and 10000 in music.
            File.WriteAllBytes(Path.Combine(dir, "top.txt"), new byte[50000]);
            File.WriteAllBytes(Path.Combine(dir, "docs", "a.doc"), new byte[20000]);
            File.WriteAllBytes(Path.Combine(dir, "docs", "b.txt"), new byte[3000]);
            File.WriteAllBytes(Path.Combine(dir, "music", "song.mp3"), new byte[10000]);
            return dir;
        }

        public static string SettingsFile
        {
            // Sits in the folder of the assembly that holds GlobalSettings; Dispose deletes it so
            // settings saved by one test are not read by the next.
            get { return Path.Combine(Path.GetDirectoryName(typeof(GlobalSettings).Assembly.Location), "TreeSize.settings"); }
        }

        /// <summary>Shows a new main window and waits until its first scan has ended.</summary>
        public TestWindow Start()
        {
            Form = new MainForm();
            Form.Show();
            // A root node alone is not enough, because the tree's timer must also have stopped
            // before the scan's texts are final; WaitFor throws TimeoutException after 30 seconds.
            WaitFor(() => Form.TreeView.Nodes.Count > 0 && !Form.TreeView.IsTimerActive);
            return this;
        }

        /// <summary>
        /// Taken to be the form's first control; the tests use tab 1 as the details page and tab 2
        /// as the top files list.
        /// </summary>
        public TabControl Tabs { get { return (TabControl)Form.Controls[0]; } }
        public TreeSizeTreeNode Root { get { return (TreeSizeTreeNode)Form.TreeView.Nodes[0]; } }
        public ListView Details { get { return (ListView)Form.DetailsView; } }

        /// <summary>Goes to the top files tab, as a user does.</summary>
        public TopXXXListView ShowTopFiles()
        {
            // Selecting the tab and focusing the list, then pumping, lets the handlers that fill
            // the list run before it is read.
            Tabs.SelectedIndex = 2;
            Form.TopXXXListView.Focus();
            Pump();
            return Form.TopXXXListView;
        }

        /// <summary>The menu entry at the given indexes below "Menu".</summary>
        public MenuItem Menu(int pGroup, int pItem)
        {
            // Index 1 of the main menu is "Menu"; pGroup picks a sub-menu and pItem an entry in
            // it, and a bad index throws.
            return Form.Menu.MenuItems[1].MenuItems[pGroup].MenuItems[pItem];
        }

        public TreeSizeTreeNode Child(TreeNode pParent, string pName)
        {
            // Returns the first child whose display name matches exactly, or null when none does.
            foreach (TreeSizeTreeNode n in pParent.Nodes)
            {
                if (n.ReferencedObject.DisplayName == pName) return n;
            }
            return null;
        }

        public static void WaitFor(Func<bool> pCondition)
        {
            // This is a wall-clock deadline; the condition is checked again after every pump of
            // about 20 ms.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!pCondition())
            {
                if (DateTime.Now > end) throw new TimeoutException();
                Pump();
            }
            // One more pump after success handles messages posted by the change that made the
            // condition true.
            Pump();
        }

        public static void Pump()
        {
            Application.DoEvents();
            // The pause gives background work time to post its results before the second DoEvents
            // handles them.
            Thread.Sleep(20);
            Application.DoEvents();
        }

        /// <summary>Raises a protected event method of a control, as a user's key or click would.</summary>
        public static void Raise(Control pControl, string pMethod, EventArgs pArgs)
        {
            Type t = pControl.GetType();
            MethodInfo m = null;
            // The loop climbs from the runtime type to its base types until one declares the
            // method; if none does, t becomes null past object and the next GetMethod call throws.
            for (; m == null; t = t.BaseType)
            {
                // The method must take exactly the argument's runtime type; for example,
                // KeyEventArgs finds OnKeyDown(KeyEventArgs).
                m = t.GetMethod(pMethod, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { pArgs.GetType() }, null);
            }
            m.Invoke(pControl, new object[] { pArgs });
        }

        /// <summary>Clicks the context menu command of the view's selection, answering Yes to the question it asks.</summary>
        public void ClickCommand(Control pView, string pCaption)
        {
            ContextMenu menu = pView.ContextMenu;
            // The menu is cleared and refilled from the view's selected command handler, so its
            // entries match the current selection.
            menu.MenuItems.Clear();
            ((Cysaren.Utils.IHierarchicalObjectView)pView).SelectedCommandHandler.QueryCommandList((Cysaren.Utils.ICommandList)menu);
            foreach (MenuItem item in menu.MenuItems)
            {
                if (item.Text == pCaption)
                {
                    // The timer ticks on the UI thread inside the modal dialog's message loop.
                    // Every 100 ms it gives a Yes result to any open form titled like the
                    // delete-folder question, which closes that dialog and lets PerformClick
                    // return.
                    using (System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer())
                    {
                        answer.Interval = 100;
                        answer.Tick += delegate
                        {
                            // The open forms are copied first, because closing a dialog changes
                            // Application.OpenForms while it is being walked.
                            foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
                            {
                                if (f.Text == Properties.Resources.MessageBox_DeleteFolder_Title) f.DialogResult = DialogResult.Yes;
                            }
                        };
                        answer.Start();
                        item.PerformClick();
                    }
                    return;
                }
            }
            // No entry carries that caption, so it is reported by its text.
            throw new ArgumentException(pCaption);
        }

        public void Dispose()
        {
            // Form is null if Start never ran, and already disposed after the Exit menu has closed
            // it.
            if (Form != null && !Form.IsDisposed)
            {
                Form.Close();
                Form.Dispose();
            }
            if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
            if (File.Exists(SettingsFile)) File.Delete(SettingsFile);
        }
    }
}
