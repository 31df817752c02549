/*
 * These tests check each job of the main window against the test folder's known sizes. Every test
 * opens a real window through TestWindow and disposes it in a using block, which removes the
 * folder and the settings file. Parallel runs are turned off for the assembly because the settings
 * are static and the settings file lies beside the assembly. Expected texts are built with Kb in
 * the current culture, so the assertions hold whatever decimal separator the culture uses. Menus
 * are reached by group and item index, so a reordered menu changes what these tests press.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Cysaren.TreeSize.GUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cysaren.TreeSize.Tests
{
    /// <summary>
    /// The window's jobs, each on a real main window that scans a folder the test makes.
    /// </summary>
    public class WindowTests
    {
        /// <summary>
        /// Formats a value with a fixed number of decimals plus " KB"; for example, 83000 / 1024 =
        /// 81.0546875 gives "81.1 KB" with one decimal and "81.05 KB" with two.
        /// </summary>
        private static string Kb(double pValue, int pDecimals)
        {
            return pValue.ToString("F" + pDecimals, CultureInfo.CurrentCulture) + " KB";
        }

        /// <summary>The rows of a list, "first=second|" each.</summary>
        private static string Lines(ListView pList)
        {
            string lines = "";
            foreach (ListViewItem item in pList.Items)
            {
                // A row with only one cell gets an empty value, so it still ends in "=|".
                lines += item.Text + "=" + (item.SubItems.Count > 1 ? item.SubItems[1].Text : "") + "|";
            }
            return lines;
        }

        /// <summary>The rows of the top files list, "name=value|" each, the value of the given column.</summary>
        private static string Rows(TopXXXListView pList, ViewType pColumn)
        {
            // Searches for the column whose ViewType matches; if none does, the index runs past
            // the last column and Columns throws.
            int column = 0;
            while (((HierarchicalListViewColumn)pList.Columns[column]).ViewType != pColumn) column++;
            string rows = "";
            foreach (ListViewItem item in pList.Items)
            {
                rows += item.Text + "=" + item.SubItems[column].Text + "|";
            }
            return rows;
        }

        [Fact]
        public void StartScansTheFolderAndShowsItLargestFirst()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                Assert.Single(w.Form.TreeView.Nodes);
                // Node texts put the size, then two spaces, then the name; the root holds all
                // 83000 bytes, which is 81.1 KB.
                Assert.EndsWith(Kb(83000 / 1024.0, 1) + "  " + Path.GetFileName(w.Dir), w.Root.Text);
                Assert.Equal(3, w.Root.Nodes.Count);
                // Children are ordered largest first: the loose files 50000 (48.8 KB), docs 23000
                // (22.5 KB), music 10000 (9.8 KB).
                Assert.EndsWith(Kb(50000 / 1024.0, 1) + "  [Collection of files inside...]", w.Root.Nodes[0].Text);
                Assert.EndsWith(Kb(23000 / 1024.0, 1) + "  docs", w.Root.Nodes[1].Text);
                Assert.EndsWith(Kb(10000 / 1024.0, 1) + "  music", w.Root.Nodes[2].Text);
            }
        }

        [Fact]
        public void ExpandLoadsTheNextLevelAndEnterToggles()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                TreeSizeTreeNode docs = w.Child(w.Root, "docs");
                // Before its first Expand, docs holds a single DummyNode placeholder in place of
                // its children.
                Assert.IsType<DummyNode>(Assert.Single(docs.Nodes));
                docs.Expand();
                TestWindow.Pump();
                TreeSizeTreeNode files = (TreeSizeTreeNode)Assert.Single(docs.Nodes);
                Assert.Equal("[Collection of files inside...]", files.ReferencedObject.DisplayName);

                files.Expand();
                // The collection's file nodes can arrive after later messages, so the test waits
                // for both of them.
                TestWindow.WaitFor(() => files.Nodes.Count == 2);
                Assert.NotNull(w.Child(files, "a.doc"));
                Assert.NotNull(w.Child(files, "b.txt"));

                w.Form.TreeView.SelectedNode = docs;
                // Enter on the selected, expanded node collapses it, and a second Enter expands it
                // again.
                TestWindow.Raise(w.Form.TreeView, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.False(docs.IsExpanded);
                TestWindow.Raise(w.Form.TreeView, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.True(docs.IsExpanded);
            }
        }

        [Fact]
        public void LeavingTheTreeShowsTheSelectedEntryOnTheDetailsPage()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                // Focus goes to the tree, and then to the tabs on the details page, so the tree
                // loses focus with docs selected; that is what fills the details list.
                w.Form.TreeView.Focus();
                w.Form.TreeView.SelectedNode = w.Child(w.Root, "docs");
                w.Tabs.SelectedIndex = 1;
                w.Tabs.Focus();
                TestWindow.Pump();

                string lines = Lines(w.Details);
                Assert.Contains("Name=docs|", lines);
                Assert.Contains("Path=" + Path.Combine(w.Dir, "docs") + "|", lines);
                Assert.Contains("Size=" + Kb(23000 / 1024.0, 1) + "|", lines);
                // Files counts only a.doc and b.txt, the files in docs.
                Assert.Contains("Files=2|", lines);
            }
        }

        [Fact]
        public void TopFilesListsTheLargestFilesAndSortsByTheClickedColumn()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                TopXXXListView top = w.ShowTopFiles();
                // Files from every folder are listed together, largest first: 50000, 20000, 10000,
                // 3000.
                Assert.Equal("top.txt=" + Kb(50000 / 1024.0, 1) + "|a.doc=" + Kb(20000 / 1024.0, 1) + "|song.mp3=" + Kb(10000 / 1024.0, 1) + "|b.txt=" + Kb(3000 / 1024.0, 1) + "|", Rows(top, ViewType.Size));
                string docs = Path.Combine(w.Dir, "docs");
                // This column holds each file's folder without its name: docs for a.doc and b.txt,
                // the root for top.txt.
                Assert.Equal("top.txt=" + w.Dir + "|a.doc=" + docs + "|song.mp3=" + Path.Combine(w.Dir, "music") + "|b.txt=" + docs + "|",
                    Rows(top, ViewType.PathWithoutName));

                // Column 0 holds the file name. The first click sorts a.doc, b.txt, song.mp3,
                // top.txt, and the second click reverses that order.
                TestWindow.Raise(top, "OnColumnClick", new ColumnClickEventArgs(0));
                Assert.StartsWith("a.doc=", Rows(top, ViewType.Size));
                Assert.EndsWith("|top.txt=" + Kb(50000 / 1024.0, 1) + "|", Rows(top, ViewType.Size));
                TestWindow.Raise(top, "OnColumnClick", new ColumnClickEventArgs(0));
                Assert.StartsWith("top.txt=", Rows(top, ViewType.Size));
                Assert.EndsWith("|a.doc=" + Kb(20000 / 1024.0, 1) + "|", Rows(top, ViewType.Size));

                // After the reversed sort, row 1 is song.mp3, so the details page must show its
                // full path.
                top.Items[1].Selected = true;
                w.Tabs.SelectedIndex = 1;
                w.Tabs.Focus();
                TestWindow.Pump();
                Assert.Contains("Path=" + Path.Combine(Path.Combine(w.Dir, "music"), "song.mp3") + "|", Lines(w.Details));
            }
        }

        [Fact]
        public void SortByReordersTheTreeAndMovesTheCheckMark()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                // Menu(0,1) orders the children smallest first: music 10000, docs 23000, then the
                // 50000 of loose files.
                w.Menu(0, 1).PerformClick();
                Assert.Equal(new[] { "music", "docs", "[Collection of files inside...]" }, Names(w.Root));
                Assert.True(w.Menu(0, 1).Checked);
                Assert.False(w.Menu(0, 0).Checked);

                w.Menu(0, 2).PerformClick();
                Assert.Equal("docs", Names(w.Root)[0]);
                Assert.True(w.Menu(0, 2).Checked);

                // With nothing selected, switching back to the default order leaves the root
                // selected.
                w.Form.TreeView.SelectedNode = null;
                w.Menu(0, 0).PerformClick();
                Assert.Equal(new[] { "[Collection of files inside...]", "docs", "music" }, Names(w.Root));
                Assert.Same(w.Root, w.Form.TreeView.SelectedNode);
                Assert.True(w.Menu(0, 0).Checked);
                Assert.False(w.Menu(0, 1).Checked);
                Assert.False(w.Menu(0, 2).Checked);
            }
        }

        private static string[] Names(TreeNode pNode)
        {
            string[] names = new string[pNode.Nodes.Count];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = ((TreeSizeTreeNode)pNode.Nodes[i]).ReferencedObject.DisplayName;
            }
            return names;
        }

        [Fact]
        public void DisplayUnitAndDecimalPlacesChangeTheNodeTexts()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                // Menu(1,2) shows shares of the root in place of sizes, so the root shows 100.0 %.
                w.Menu(1, 2).PerformClick();
                Assert.Contains("100.0 %".Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), w.Root.Text);
                // 53248 * 100 / 90112 = 59.09..., which shows as "59.1 %" with one decimal.
                Assert.Contains((53248 * 100.0 / 90112).ToString("F1", CultureInfo.CurrentCulture) + " %", w.Root.Nodes[0].Text);
                Assert.True(w.Menu(1, 2).Checked);

                // Menu(1,0) brings sizes back. In the checks below, 2,1 stands for KB where 2,4 is
                // the default mixed unit, and group 3's index matches the decimals: 1, 2 and 3.
                w.Menu(1, 0).PerformClick();
                w.Menu(2, 1).PerformClick();
                w.Menu(3, 2).PerformClick();
                // 83000 / 1024 with two decimals gives "81.05 KB".
                Assert.Contains(Kb(83000 / 1024.0, 2) + "  ", w.Root.Text);
                Assert.Contains(Kb(10000 / 1024.0, 2) + "  music", w.Child(w.Root, "music").Text);
                Assert.True(w.Menu(2, 1).Checked);
                Assert.False(w.Menu(2, 4).Checked);
                Assert.True(w.Menu(3, 2).Checked);

                w.Menu(1, 3).PerformClick();
                // Menu(1,3) shows file counts, and docs holds 2 files.
                Assert.EndsWith("2  docs", w.Child(w.Root, "docs").Text);
            }
        }

        [Fact]
        public void DefaultSettingsPutsTheDefaultsBackAndRechecksTheMenus()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                w.Menu(2, 1).PerformClick();
                w.Menu(3, 2).PerformClick();
                w.Menu(1, 2).PerformClick();

                // Item 4 under "Menu" restores the defaults: mixed units, one decimal place, and
                // sizes in place of shares.
                w.Form.Menu.MenuItems[1].MenuItems[4].PerformClick();
                Assert.Equal(UnitType.Mixed, GlobalSettings.DisplayUnitType);
                Assert.Equal(1, GlobalSettings.DecimalPlaces);
                Assert.True(w.Menu(2, 4).Checked);
                Assert.False(w.Menu(2, 1).Checked);
                Assert.True(w.Menu(3, 1).Checked);
                Assert.False(w.Menu(3, 2).Checked);
                Assert.True(w.Menu(1, 0).Checked);
                Assert.EndsWith(Kb(83000 / 1024.0, 1) + "  " + Path.GetFileName(w.Dir), w.Root.Text);
            }
        }

        [Fact]
        public void SettingsAreSavedOnClosingAndReadAtTheNextStart()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                w.Menu(2, 1).PerformClick();
                w.Menu(3, 2).PerformClick();
                // Closing saves the settings. The reset and the root of "/" that follow mean a
                // correct result can come only from the saved file.
                w.Form.Close();
                GlobalSettings.LoadDefaultSettings();
                GlobalSettings.RootPath = "/";

                GlobalSettings.Load();
                w.Start();
                // Load must bring back both the saved root folder and the KB unit with two
                // decimals.
                Assert.Equal(w.Dir, w.Root.ReferencedObject.FullPath);
                Assert.True(w.Menu(2, 1).Checked);
                Assert.True(w.Menu(3, 2).Checked);
                Assert.Contains(Kb(83000 / 1024.0, 2) + "  ", w.Root.Text);
            }
        }

        [Fact]
        public void TheSettingsFileNamesTheFolderOfTheFirstScan()
        {
            using (TestWindow w = new TestWindow())
            {
                // The file is written before Load, and its RootPath of docs overrides the root set
                // on the next line; DecimalPlaces=3 checks menu entry 3,3.
                File.WriteAllText(TestWindow.SettingsFile, "RootPath=" + Path.Combine(w.Dir, "docs") + "\nDecimalPlaces=3\n");
                GlobalSettings.RootPath = w.Dir;
                GlobalSettings.Load();
                w.Start();
                Assert.Equal("docs", w.Root.ReferencedObject.DisplayName);
                Assert.Equal(3, GlobalSettings.DecimalPlaces);
                Assert.True(w.Menu(3, 3).Checked);
            }
        }

        [Fact]
        public void DeleteAndRefreshFromTheTreesContextMenu()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                string docs = Path.Combine(w.Dir, "docs");
                w.Form.TreeView.SelectedNode = w.Child(w.Root, "docs");
                // ClickCommand answers Yes to the delete question. Removing docs leaves 83000 -
                // 23000 = 60000 bytes in two files.
                w.ClickCommand(w.Form.TreeView, "Delete");
                TestWindow.WaitFor(() => !w.Form.TreeView.IsTimerActive);
                Assert.False(Directory.Exists(docs));
                Assert.Null(w.Child(w.Root, "docs"));
                Assert.Equal(60000, w.Root.ReferencedObject.GetPlainSizeValue(ViewType.Size));
                Assert.Equal(2, w.Root.ReferencedObject.GetPlainSizeValue(ViewType.Files));
                Assert.EndsWith(Kb(60000 / 1024.0, 1) + "  " + Path.GetFileName(w.Dir), w.Root.Text);
                // Only the names are compared here, since this column's cells are empty in this
                // list.
                Assert.Equal("top.txt=|song.mp3=|", Rows(w.ShowTopFiles(), ViewType.FullPath));
                // With docs gone, the selection falls back to the root.
                Assert.Same(w.Root, w.Form.TreeView.SelectedNode);
                w.Tabs.SelectedIndex = 0;

                // Adding 7000 bytes to music and refreshing it gives music 17000 and root 67000,
                // which is 65.4 KB.
                File.WriteAllBytes(Path.Combine(w.Dir, "music", "new.bin"), new byte[7000]);
                w.Form.TreeView.SelectedNode = w.Child(w.Root, "music");
                w.ClickCommand(w.Form.TreeView, "Refresh");
                TestWindow.WaitFor(() => !w.Root.ReferencedObject.IsCurrentlyTraversing && !w.Form.TreeView.IsTimerActive);
                Assert.Equal(17000, w.Child(w.Root, "music").ReferencedObject.GetPlainSizeValue(ViewType.Size));
                Assert.Equal(67000, w.Root.ReferencedObject.GetPlainSizeValue(ViewType.Size));
                Assert.EndsWith(Kb(67000 / 1024.0, 1) + "  " + Path.GetFileName(w.Dir), w.Root.Text);
            }
        }

        [Fact]
        public void RefreshAllRootsScansEachRootAgainInPlaceOfTheOld()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                File.WriteAllBytes(Path.Combine(w.Dir, "new.bin"), new byte[7000]);
                // The extra 7000 bytes at the top level give 90000 bytes, or 87.9 KB. One node
                // afterwards shows the rescan replaced the old root and did not add a second one.
                new TreeSizeTreeViewPresenter(w.Form).RefreshAllRoots();
                TestWindow.WaitFor(() => !w.Root.ReferencedObject.IsCurrentlyTraversing && !w.Form.TreeView.IsTimerActive);
                Assert.Single(w.Form.TreeView.Nodes);
                Assert.EndsWith(Kb(90000 / 1024.0, 1) + "  " + Path.GetFileName(w.Dir), w.Root.Text);
            }
        }

        [Fact]
        public void DeleteFromTheTopFilesContextMenu()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                // Top files shown before a Refresh of docs lists the rescanned files on the next
                // visit; the Refresh before the Delete, and an Expand of docs' collection after it,
                // keep the totals to what is on disk.
                w.ShowTopFiles();
                // After the refresh, docs holds 28000 bytes and the root 88000. Sorted largest
                // first, the list is then top.txt, a.doc, song.mp3, new.txt, b.txt, so row 1 is
                // a.doc.
                File.WriteAllBytes(Path.Combine(w.Dir, "docs", "new.txt"), new byte[5000]);
                w.Tabs.SelectedIndex = 0;
                w.Form.TreeView.SelectedNode = w.Child(w.Root, "docs");
                w.ClickCommand(w.Form.TreeView, "Refresh");
                TestWindow.WaitFor(() => !w.Root.ReferencedObject.IsCurrentlyTraversing && !w.Form.TreeView.IsTimerActive);
                TopXXXListView top = w.ShowTopFiles();
                top.Items[1].Selected = true;
                w.ClickCommand(top, "Delete");
                TestWindow.Pump();
                Assert.False(File.Exists(Path.Combine(w.Dir, "docs", "a.doc")));
                Assert.Equal("top.txt=|song.mp3=|new.txt=|b.txt=|", Rows(top, ViewType.FullPath));
                // Deleting a.doc's 20000 bytes leaves 68000 in the root and 8000 in docs.
                Assert.Equal(68000, w.Root.ReferencedObject.GetPlainSizeValue(ViewType.Size));
                TreeSizeTreeNode docs = w.Child(w.Root, "docs");
                Assert.Equal(8000, docs.ReferencedObject.GetPlainSizeValue(ViewType.Size));

                docs.Expand();
                TestWindow.Pump();
                TreeSizeTreeNode files = (TreeSizeTreeNode)Assert.Single(docs.Nodes);
                files.Expand();
                // Loading the collection's nodes, new.txt and b.txt, must leave both totals
                // unchanged.
                TestWindow.WaitFor(() => files.Nodes.Count == 2 && !w.Form.TreeView.IsTimerActive);
                Assert.Equal(8000, docs.ReferencedObject.GetPlainSizeValue(ViewType.Size));
                Assert.Equal(68000, w.Root.ReferencedObject.GetPlainSizeValue(ViewType.Size));
            }
        }

        [Fact]
        public void TheInputPanelShrinksTheTabsByItsHeight()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                int height = w.Tabs.Height;
                w.Form.InputPanel.Enabled = true;
                // Turning the input panel on shrinks the tabs by the panel's height, and turning
                // it off restores the height.
                Assert.Equal(height - w.Form.InputPanel.Bounds.Height, w.Tabs.Height);
                w.Form.InputPanel.Enabled = false;
                Assert.Equal(height, w.Tabs.Height);
            }
        }

        [Fact]
        public void ExitClosesTheWindow()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                // Entry 0 of the main menu closes and disposes the form, so TestWindow.Dispose
                // skips it.
                w.Form.Menu.MenuItems[0].PerformClick();
                Assert.True(w.Form.IsDisposed);
            }
        }

        [Fact]
        public void OpenInFileExplorerServesWindowsCeAlone()
        {
            using (TestWindow w = new TestWindow().Start())
            {
                w.Form.TreeView.SelectedNode = w.Child(w.Root, "docs");
                // On this platform the command throws PlatformNotSupportedException, and the
                // exception passes out through PerformClick.
                Assert.Throws<PlatformNotSupportedException>(() => w.ClickCommand(w.Form.TreeView, "Open in Windows Explorer"));

                string bin = Path.Combine(w.Dir, "bin");
                string opened = Path.Combine(w.Dir, "opened");
                Directory.CreateDirectory(bin);
                // A script named fexplore is placed first on PATH, and it writes its first
                // argument into the file "opened". chmod and the ':' separator in PATH assume a
                // Unix system.
                File.WriteAllText(Path.Combine(bin, "fexplore"), "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
                System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "fexplore")).WaitForExit();
                string path = Environment.GetEnvironmentVariable("PATH");
                Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
                try
                {
                    new Cysaren.TreeSize.Model.WinMobileSystemFileManager().Invoke(w.Dir);
                    // The script runs in its own process, so the test waits until its output file
                    // has content.
                    TestWindow.WaitFor(() => File.Exists(opened) && File.ReadAllText(opened).Length > 0);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("PATH", path);
                }
                // Trim removes the newline that echo appends.
                Assert.Equal(w.Dir, File.ReadAllText(opened).Trim());
            }
        }
    }
}
