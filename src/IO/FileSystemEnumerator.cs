/*
 * Enumerates the entries of one directory, or a single file, and exposes the attributes, size,
 * dates and path of whichever entry is current. The first MoveNext loads the entry list and caches
 * it in m_CurrentLevel. m_CurrentObjectIndex starts at -1, and every accessor that reads the
 * current entry throws InvalidOperationException until MoveNext has returned true. For a current
 * folder, GetHierarchicalEnumerator hands out a new enumerator, so a caller can descend level by
 * level. CalculateObjectSize turns a file's byte count into a cluster-rounded size on disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Cysaren.TreeSize;
using Cysaren.Utils;

namespace Cysaren.IO
{
	public class FileSystemEnumerator : IHierarchicalEnumerator
	{
		/// <summary>
		/// Snapshot of the level being enumerated. It is null until the first MoveNext loads it,
		/// and Reset leaves it in place, so a second pass walks the same snapshot without reading
		/// the disk again.
		/// </summary>
		private FileSystemInfo[]	m_CurrentLevel;
		/// <summary>
		/// Index into m_CurrentLevel of the current entry. -1 means there is no current entry,
		/// either before the first MoveNext or after the enumeration ran off the end.
		/// </summary>
		private int					m_CurrentObjectIndex;
		private bool				m_FollowLinks;
		private string				m_Path;
		/// <summary>
		/// True lists a directory's contents; false enumerates only the single file at m_Path.
		/// </summary>
		private bool				m_FolderMode;
		#region Constructors

		public FileSystemEnumerator(string pPath, bool pFollowLinks)
		{
			m_Path = pPath;
			m_CurrentObjectIndex = -1;
			this.FollowLinks = pFollowLinks;
			m_FolderMode = true;
		}

		/// <summary>
		/// Single-file mode; FollowLinks keeps its default of false.
		/// </summary>
		public FileSystemEnumerator(string pPath)
		{
			m_Path = pPath;
			m_FolderMode = false;
			m_CurrentObjectIndex = -1;
		}

		#endregion

		#region Properties

		private bool FollowLinks
		{
			get { return m_FollowLinks; }
			set { m_FollowLinks = value; }
		}

		#endregion

		#region Private methods

		/// <summary>
		/// True only when every bit of pAttribute is set. For example, a mask of Hidden|ReadOnly
		/// against an entry with only Hidden yields Hidden, which differs from the mask, so the
		/// result is false. Through GetAttributes this throws before the first successful MoveNext.
		/// </summary>
		private bool HasAttribute(TreeSizeFileAttributes pAttribute)
		{
			return pAttribute == (this.GetAttributes() & pAttribute);
		}

		private void HasInvalidState()
		{
			if (m_CurrentObjectIndex < 0)
			{
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Casts the raw bit pattern straight across without mapping individual flags.
		/// </summary>
		private static TreeSizeFileAttributes TransformAttributes(FileAttributes pFileAttributes)
		{
			return (TreeSizeFileAttributes)pFileAttributes;
		}

		#endregion

		#region Public methods

		public string GetFullPath()
		{
			this.HasInvalidState();
			return m_CurrentLevel[m_CurrentObjectIndex].FullName;
		}

		public bool IsFolder()
		{
			return this.HasAttribute(TreeSizeFileAttributes.Directory);
		}

		public bool IsLink()
		{
			return this.HasAttribute(TreeSizeFileAttributes.ReparsePoint);
		}

		public bool IsHidden()
		{
			return this.HasAttribute(TreeSizeFileAttributes.Hidden);
		}

		public bool IsReadOnly()
		{
			return this.HasAttribute(TreeSizeFileAttributes.ReadOnly);
		}

		public bool IsCompressed()
		{
			return this.HasAttribute(TreeSizeFileAttributes.Compressed);
		}

		/// <summary>
		/// Folders are rejected before the cast to FileInfo, which would fail on a DirectoryInfo
		/// entry.
		/// </summary>
		public long GetSize()
		{
			this.HasInvalidState();
			if (this.IsFolder()) 
			{
				throw new InvalidOperationException("Current object is not a file");
			}
			
			return ((FileInfo)m_CurrentLevel[m_CurrentObjectIndex]).Length;

		}

		public string GetObjectName()
		{
			this.HasInvalidState();
			return m_CurrentLevel[m_CurrentObjectIndex].Name;
		}

		public string GetDisplayName()
		{
			return GetObjectName();
		}

		public string GetOwner()
		{
			return String.Empty;
		}

		public DateTime LastAccessDate()
		{
			this.HasInvalidState();
			return m_CurrentLevel[m_CurrentObjectIndex].LastAccessTime;
		}

		public DateTime LastChangeDate()
		{
			this.HasInvalidState();
			return m_CurrentLevel[m_CurrentObjectIndex].LastWriteTime;
		}

		public DateTime CreationDate()
		{
			this.HasInvalidState();
			return m_CurrentLevel[m_CurrentObjectIndex].CreationTime;
		}

		public TreeSizeFileAttributes GetAttributes()
		{
			this.HasInvalidState();
			return TransformAttributes(m_CurrentLevel[m_CurrentObjectIndex].Attributes);
		}

		/// <summary>
		/// Returns null for a file. For a folder, the child enumerator is built on the folder's
		/// full path in folder mode and reads nothing until its own first MoveNext.
		/// </summary>
		public IHierarchicalEnumerator GetHierarchicalEnumerator()
		{
			this.HasInvalidState();
			if (this.IsFolder())
			{
				FileSystemEnumerator fse;
				// The child inherits the follow-links setting. A link is descended only when links
				// are followed; otherwise its enumerator lists nothing.
				fse = new FileSystemEnumerator( m_CurrentLevel[m_CurrentObjectIndex].FullName, FollowLinks);
				if (this.IsLink() && !FollowLinks)
				{
					// MoveNext only loads a level while m_CurrentLevel is null, so presetting an
					// empty array makes the child's first MoveNext return false without reading
					// the link target.
					fse.m_CurrentLevel = new FileSystemInfo[0];
				}
				return fse;
			}
			return null;
		}

		public void CalculateObjectSize(BasicSizeData pSizeData, int pClusterSize)
		{
			this.HasInvalidState();
			if (pClusterSize < 0)
			{
				throw new ArgumentOutOfRangeException("pClusterSize");
			}
			// GetSize throws for folders, so this works only when the current entry is a file.
			long ByteCount = this.GetSize();			
			// Rounds up to whole clusters. For example, 5000 bytes with 4096-byte clusters gives
			// ceil(1.22) = 2 clusters and 8192 bytes on disk; a 0-byte file gives 0 clusters.
			long NormalClusterCount = (long)Math.Ceiling((double)ByteCount / pClusterSize);
			long SizeOnDisk = NormalClusterCount * pClusterSize;
			
			pSizeData.Add(ByteCount, SizeOnDisk);
		}


		public override string ToString()
		{
			// Guards the index so that printing the enumerator before the first MoveNext, or after
			// a pass ended, does not reach the exception in GetFullPath.
			if (m_CurrentObjectIndex > -1)
			{
				return this.GetFullPath();
			}
			return "Invalid State";
		}
		#endregion

		#region IEnumerator Members

		/// <summary>
		/// Loads the level on the first call, then advances one entry per call. At the end it
		/// resets the index and returns false, so calling again starts a new pass over the cached
		/// level.
		/// </summary>
		public bool MoveNext()
		{
			bool ShouldReset = false;
			if (m_CurrentLevel == null)
			{
				if (m_FolderMode)
				{
					// Any failure to read the directory makes this call return false.
					// m_CurrentLevel stays null, so the next call tries to read the directory
					// again.
					try
					{
						DirectoryInfo directoryInfo = new DirectoryInfo(m_Path);
						m_CurrentLevel = directoryInfo.GetFileSystemInfos();
					}
					catch (Exception)
					{
						ShouldReset = true;
					}
				}
				else
				{
					m_CurrentLevel = new FileSystemInfo[1];
					m_CurrentLevel[0] = new FileInfo(m_Path);
					if (!m_CurrentLevel[0].Exists)
					{
						// A missing file leaves an empty level, so later passes find nothing either.
						m_CurrentLevel = new FileSystemInfo[0];
					}
				}
			}

			// ShouldReset is tested first because after a failed read m_CurrentLevel is still
			// null, and reading its Length would throw.
			if (!ShouldReset && m_CurrentObjectIndex < m_CurrentLevel.Length - 1)
			{
				m_CurrentObjectIndex++;
				return true;
			}
			else
			{
				this.Reset();
				return false;
			}
		}

		public object Current
		{
			get {
				this.HasInvalidState();
				// Yields only the entry name, not the FileSystemInfo; callers use the accessor
				// methods for anything else.
				return m_CurrentLevel[m_CurrentObjectIndex].Name; 
			}
		}

		public void Reset()
		{
			m_CurrentObjectIndex = -1;
		}

		#endregion
	}
}
