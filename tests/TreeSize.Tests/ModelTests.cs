/*
 * Tests the model against a real folder on disk. Each test gets its own folder from
 * TestWindow.MakeFolder, and Dispose deletes it. Most tests run a synchronous scan through Scan
 * and then check sizes, percentages, comparisons, sorting, the top files list, enumeration and
 * deletion against exact byte counts. The expected numbers assume what that folder holds, for
 * example a 50000-byte top.txt and a docs folder. Scan totals, the Scan helper and the tests that
 * create extra files all depend on that starting content.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Cysaren.IO;
using Cysaren.TreeSize.GUI;
using Cysaren.TreeSize.Model;
using Cysaren.Utils;
using Xunit;

namespace Cysaren.TreeSize.Tests
{
    /// <summary>
    /// The rules the jobs rest on: scanning, sizes, sorting, the top files list, enumerating and deleting.
    /// </summary>
    public class ModelTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test scans a fresh folder that no
        /// other test has changed.
        /// </summary>
        private readonly string m_Dir = TestWindow.MakeFolder();

        public void Dispose()
        {
            if (Directory.Exists(m_Dir)) Directory.Delete(m_Dir, true);
        }

        /// <summary>
        /// Uses a cluster size of 4096 so the size-on-disk and percent numbers below are exact
        /// multiples of 4096. The tests read the tree right after Start returns.
        /// </summary>
        private static FileSystemRoot Scan(string pDir)
        {
            FileSystemRoot root = new FileSystemRoot(pDir);
            root.ClusterSize = 4096;
            new HierarchicalTraverser().Start(root.HierarchicalObject);
            return root;
        }

        /// <summary>
        /// Matches the display name exactly and returns null when no child has it.
        /// </summary>
        private static IHierarchicalObject Child(IHierarchicalObject pParent, string pName)
        {
            return pParent.GetChildrenList().Find(c => c.DisplayName == pName);
        }

        /// <summary>
        /// Builds the text the model's formatter is expected to produce, with one decimal in the
        /// current culture, so the tests pass under any decimal separator.
        /// </summary>
        private static string Text(double pValue, string pUnit)
        {
            return pValue.ToString("F1", CultureInfo.CurrentCulture) + " " + pUnit;
        }

        #region Scanning
        [Fact]
        public void ScanOfAFolderWhoseFilesAreListedBeforeItsSubFoldersFinishes()
        {
            // Adds 6 × 1000 bytes of loose files and 100 + 200 + … + 600 = 2100 bytes inside d0 to
            // d5, 12 files in all.
            for (int i = 0; i < 6; i++)
            {
                Directory.CreateDirectory(Path.Combine(m_Dir, "d" + i));
                File.WriteAllBytes(Path.Combine(m_Dir, "d" + i, "in.bin"), new byte[100 * (i + 1)]);
                File.WriteAllBytes(Path.Combine(m_Dir, "f" + i), new byte[1000]);
            }
            // The link points back to the top folder and makes a cycle, so the scan must still
            // finish and must not count the top folder twice.
            System.Diagnostics.Process.Start("ln", "-s " + m_Dir + " " + Path.Combine(m_Dir, "d0", "up")).WaitForExit();
            FileSystemInfo[] listing = new DirectoryInfo(m_Dir).GetFileSystemInfos();
            // Checks that the case under test really occurs: a file comes before the last
            // subfolder in the listing.
            Assert.True(Array.FindIndex(listing, f => f is FileInfo) < Array.FindLastIndex(listing, f => f is DirectoryInfo));

            FileSystemRoot root = new FileSystemRoot(m_Dir);
            ManualResetEvent finished = new ManualResetEvent(false);
            // Runs the scan asynchronously and uses the callback to signal completion, which has
            // 20 seconds to arrive.
            root.Scan<IHierarchicalRoot>(root.HierarchicalObject, delegate { finished.Set(); }, root);
            Assert.True(finished.WaitOne(20000));

            IHierarchicalObject top = root.HierarchicalObject;
            // 83000 bytes from the starting content, plus the 6000 and 2100 bytes added above, so
            // nothing behind the link is counted.
            Assert.Equal(83000 + 6000 + 2100, top.GetPlainSizeValue(ViewType.Size));
            Assert.Equal(4 + 12, top.GetPlainSizeValue(ViewType.Files));
            Assert.Equal(23000, Child(top, "docs").GetPlainSizeValue(ViewType.Size));
            Assert.Equal(600, Child(top, "d5").GetPlainSizeValue(ViewType.Size));
            // Files directly in a folder are grouped under this node: 6000 from f0 to f5 plus the
            // 50000 of top.txt.
            Assert.Equal(56000, Child(top, "[Collection of files inside...]").GetPlainSizeValue(ViewType.Size));
            int listed = 0;
            foreach (IHierarchicalObject file in root.TopXXXFileList)
            {
                Assert.True(File.Exists(file.FullPath));
                listed++;
            }
            // 4 starting files plus the 12 added ones. Every scanned file appears in the list and
            // exists on disk.
            Assert.Equal(16, listed);
        }
        #endregion

        #region Sizes
        [Fact]
        public void MixedPicksTheUnitAboveWhichTheValueStaysAt1024()
        {
            // At exactly 1024 the value stays in bytes. 5000000 bytes moves to MB (about 4.8) with
            // the sign kept, while Kilo forces 4882.8 KB.
            Assert.Equal("1024.0  Byte".Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), BasicSizeData.GetFormattedString(1024, UnitType.Mixed, 1));
            Assert.Equal(Text(5000000 / 1048576.0, "MB"), BasicSizeData.GetFormattedString(5000000, UnitType.Mixed, 1));
            Assert.Equal(Text(-5000000 / 1048576.0, "MB"), BasicSizeData.GetFormattedString(-5000000, UnitType.Mixed, 1));
            Assert.Equal(Text(5000000 / 1024.0, "KB"), BasicSizeData.GetFormattedString(5000000, UnitType.Kilo, 1));
        }

        [Fact]
        public void NegativeAmountsAreRefusedAndLeaveTheSizeAsItWas()
        {
            FolderSizeData size = new FolderSizeData(10, 20, CompressionStates.None);
            // Both calls throw before changing anything, so the size and size on disk keep 10 and
            // 20.
            Assert.Throws<ArgumentOutOfRangeException>(() => size.Add(5, -1));
            Assert.Throws<ArgumentOutOfRangeException>(() => size.Substract(-5, 1));
            Assert.Equal(10, size.Size);
            Assert.Equal(20, size.Allocated);
        }

        [Fact]
        public void AverageFileSizeIsZeroWithoutFilesAndAllocatedPerFileWithThem()
        {
            FolderSizeData size = new FolderSizeData();
            Assert.Equal(0, size.AverageFileSize);
            size.Add(new BasicSizeData(1000, 4096, CompressionStates.No));
            size.Add(new BasicSizeData(5000, 8192, CompressionStates.No));
            Assert.Equal(2, size.Files);
            // Averages the size on disk, not the size: (4096 + 8192) / 2 = 6144, where the sizes
            // would give 3000.
            Assert.Equal(6144, size.AverageFileSize);
        }

        [Fact]
        public void SizeOnDiskRoundsUpToWholeClusters()
        {
            File.WriteAllBytes(Path.Combine(m_Dir, "empty"), new byte[0]);
            BasicSizeData size = new BasicSizeData();
            IHierarchicalEnumerator file = new FileSystemEnumerator(Path.Combine(m_Dir, "top.txt"));
            Assert.True(file.MoveNext());
            file.CalculateObjectSize(size, 4096);
            Assert.Equal(50000, size.Size);
            // 50000 / 4096 is about 12.2, so the file takes 13 clusters = 53248 bytes.
            Assert.Equal(53248, size.Allocated);

            IHierarchicalEnumerator empty = new FileSystemEnumerator(Path.Combine(m_Dir, "empty"));
            Assert.True(empty.MoveNext());
            empty.CalculateObjectSize(size, 4096);
            // An empty file takes no cluster, so adding it to the same data leaves the size on
            // disk at 53248.
            Assert.Equal(53248, size.Allocated);
        }

        [Fact]
        public void PercentIsTheShareOfTheParentsSizeOnDiskAndZeroForAParentOfSizeZero()
        {
            Directory.CreateDirectory(Path.Combine(m_Dir, "nothing"));
            File.WriteAllBytes(Path.Combine(m_Dir, "nothing", "empty"), new byte[0]);
            IHierarchicalObject top = Scan(m_Dir).HierarchicalObject;
            Assert.Equal(Text(100, "%"), top.GetFormattedString(ViewType.Percent, UnitType.Mixed, 1));
            // Uses the size on disk of both: docs takes 6 clusters and the top folder 22, so 24576
            // × 100 / 90112 is about 27.3 %.
            Assert.Equal(Text(24576 * 100.0 / 90112, "%"), Child(top, "docs").GetFormattedString(ViewType.Percent, UnitType.Mixed, 1));
            // The collection of a folder that holds only an empty file has a parent of size 0, and
            // gives 0 % instead of a division by zero.
            Assert.Equal(Text(0, "%"), Child(Child(top, "nothing"), "[Collection of files inside...]").GetFormattedString(ViewType.Percent, UnitType.Mixed, 1));
        }
        #endregion

        #region Comparing and sorting
        [Fact]
        public void TheComparerComparesByItsViewTypeAndFallsBackToIComparable()
        {
            IHierarchicalObject top = Scan(m_Dir).HierarchicalObject;
            IHierarchicalObject docs = Child(top, "docs");
            IHierarchicalObject music = Child(top, "music");
            Assert.True(new TreeSizeComparer(ViewType.Size).Compare(docs, music) > 0);
            // By name docs comes before music, although by size and by file count it is the
            // larger.
            Assert.True(new TreeSizeComparer(ViewType.Name).Compare(docs, music) < 0);
            Assert.True(new TreeSizeComparer(ViewType.Files).Compare(docs, music) > 0);
            Assert.True(new TreeSizeComparer(ViewType.Size).Compare(2, 1) > 0);
            // Plain integers fall back to IComparable, while an object without it makes the
            // comparer throw.
            Assert.Throws<ArgumentException>(() => new TreeSizeComparer(ViewType.Size).Compare(new object(), 1));
        }

        [Fact]
        public void NamesCompareWithoutCaseAndAFileComesAfterAFolderByFiles()
        {
            File.WriteAllBytes(Path.Combine(m_Dir, "docs", "A.DOC"), new byte[1]);
            FileSystemRoot root = Scan(m_Dir);
            List<IHierarchicalObject> files = new List<IHierarchicalObject>(root.TopXXXFileList);
            IHierarchicalObject upper = files.Find(f => f.DisplayName == "A.DOC");
            IHierarchicalObject lower = files.Find(f => f.DisplayName == "a.doc");
            // Names compare without case, so A.DOC and a.doc are equal, and b.txt sorts after
            // both.
            Assert.Equal(0, upper.CompareTo(lower, ViewType.Name));
            Assert.True(files.Find(f => f.DisplayName == "b.txt").CompareTo(upper, ViewType.Name) > 0);
            // By file count, a file sorts after a folder and returns exactly 1.
            Assert.Equal(1, lower.CompareTo(Child(root.HierarchicalObject, "docs"), ViewType.Files));
        }

        [Fact]
        public void TheTreesQuickSortPutsTheLargerFirstDescendingAndTheSmallerFirstAscending()
        {
            for (int i = 0; i < 7; i++)
            {
                Directory.CreateDirectory(Path.Combine(m_Dir, "s" + i));
                // (i × 37 mod 7 + 1) × 5000 gives the distinct sizes 5000, 15000, 25000, 35000,
                // 10000, 20000 and 30000 for i = 0 to 6.
                File.WriteAllBytes(Path.Combine(m_Dir, "s" + i, "x"), new byte[(i * 37 % 7 + 1) * 5000]);
            }
            List<IHierarchicalObject> children = Scan(m_Dir).HierarchicalObject.GetChildrenList();
            Random random = new Random(1);
            for (int round = 0; round < 20; round++)
            {
                TreeNode parent = new TreeNode();
                foreach (IHierarchicalObject child in children)
                {
                    TreeSizeTreeNode node = new TreeSizeTreeNode();
                    node.ReferencedObject = child;
                    // Inserts at random places, with a fixed seed so each run repeats the same 20
                    // orders, which starts the sort from varied orders.
                    parent.Nodes.Insert(random.Next(parent.Nodes.Count + 1), node);
                }
                foreach (SortDirection direction in new[] { SortDirection.Descending, SortDirection.Ascending })
                {
                    TreeSizeTreeNode.Sort(parent.Nodes, new TreeSizeComparer(ViewType.Size), direction);
                    for (int i = 1; i < parent.Nodes.Count; i++)
                    {
                        long before = ((TreeSizeTreeNode)parent.Nodes[i - 1]).ReferencedObject.GetPlainSizeValue(ViewType.Size);
                        long after = ((TreeSizeTreeNode)parent.Nodes[i]).ReferencedObject.GetPlainSizeValue(ViewType.Size);
                        // Checks each neighbouring pair. The ascending sort starts from the
                        // descending result on the same nodes.
                        Assert.True(direction == SortDirection.Descending ? before >= after : before <= after);
                    }
                }
            }
        }
        #endregion

        #region Top files list
        [Fact]
        public void TheTopFilesListKeepsItsLengthLargestFirstWithoutDuplicatesOrDeletedFiles()
        {
            FileSystemRoot root = Scan(m_Dir);
            // A list that holds at most 2 files.
            TopXXXFileList list = new TopXXXFileList(root, 2);
            IHierarchicalObject parent = root.HierarchicalObject;
            List<IHierarchicalObject> files = new List<IHierarchicalObject>(root.TopXXXFileList);
            list.Add(files[3], parent);
            list.Add(files[1], parent);
            list.Add(files[2], parent);
            // This file comes from a second scan, so it is a different object for a file already
            // in the list, and the list still ends up with two distinct files.
            list.Add(new List<IHierarchicalObject>(Scan(m_Dir).TopXXXFileList)[1], parent);
            Assert.Equal(new[] { "a.doc", "song.mp3" }, new List<IHierarchicalObject>(list).ConvertAll(f => f.DisplayName).ToArray());

            list.Add(files[0], parent);
            // The largest file pushes out the smallest, and the list keeps its length of 2.
            Assert.Equal(new[] { "top.txt", "a.doc" }, new List<IHierarchicalObject>(list).ConvertAll(f => f.DisplayName).ToArray());

            files[1].ExecuteCommand(Command.Delete);
            // Deleting a listed file removes it from the list, and nothing refills the freed
            // place.
            Assert.Equal(new[] { "top.txt" }, new List<IHierarchicalObject>(list).ConvertAll(f => f.DisplayName).ToArray());
        }
        #endregion

        #region Enumerating
        [Fact]
        public void AMissingFolderEnumeratesNothingAndAFileEnumeratorOnlyItsFile()
        {
            FileSystemEnumerator missing = new FileSystemEnumerator(Path.Combine(m_Dir, "missing"), false);
            // A missing folder yields nothing, and a second call still returns false.
            Assert.False(missing.MoveNext());
            Assert.False(missing.MoveNext());

            FileSystemEnumerator file = new FileSystemEnumerator(Path.Combine(m_Dir, "top.txt"));
            Assert.True(file.MoveNext());
            Assert.Equal("top.txt", file.GetObjectName());
            Assert.Equal(50000, file.GetSize());
            Assert.False(file.MoveNext());

            // Built on a folder path with the one-argument constructor, the enumerator yields
            // nothing.
            Assert.False(new FileSystemEnumerator(Path.Combine(m_Dir, "docs")).MoveNext());
        }
        #endregion

        #region Deleting
        [Fact]
        public void AFileAlreadyGoneFromDiskCountsAsDeletedAndLeavesTheTree()
        {
            FileSystemRoot root = Scan(m_Dir);
            IHierarchicalObject file = new List<IHierarchicalObject>(root.TopXXXFileList).Find(f => f.DisplayName == "a.doc");
            IHierarchicalObject files = file.Parent;
            File.Delete(file.FullPath);
            file.ExecuteCommand(Command.Delete);
            Assert.DoesNotContain(files.GetChildrenList(), c => ReferenceEquals(c, file));
            // The 20000 bytes of a.doc leave both totals: 83000 − 20000 and 23000 − 20000.
            Assert.Equal(63000, root.HierarchicalObject.GetPlainSizeValue(ViewType.Size));
            Assert.Equal(3000, Child(root.HierarchicalObject, "docs").GetPlainSizeValue(ViewType.Size));
        }

        [Fact]
        public void AFileTheFileSystemRefusesToDeleteKeepsItsNodeAndCarriesTheError()
        {
            // The file system refuses to delete files here, which the test confirms by finding
            // poolsize still on disk afterwards.
            FileSystemRoot root = Scan("/proc/sys/kernel/random");
            IHierarchicalObject file = new List<IHierarchicalObject>(root.TopXXXFileList).Find(f => f.DisplayName == "poolsize");
            IHierarchicalObject files = file.Parent;
            List<ChangedCause> causes = new List<ChangedCause>();
            file.InstanceChanged += (s, e) => causes.Add(e.ReferencedObject);
            file.ExecuteCommand(Command.Delete);
            Assert.True(File.Exists("/proc/sys/kernel/random/poolsize"));
            Assert.Same(files, file.Parent);
            Assert.Contains(ChangedCause.Error, causes);
            // The Error column ends with a space and then the full path of the file that could not
            // be deleted.
            Assert.EndsWith(" /proc/sys/kernel/random/poolsize", file.GetFormattedString(ViewType.Error));
        }
        #endregion
    }
}
