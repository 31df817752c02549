/*
 * Holds the size figures, dates, attributes and tree position of one scanned file-system entry,
 * and keeps its ancestors' totals in step as children are added or removed. Each object wraps a
 * GTreeNode whose parent links give Parent, FullPath and depth. AddChild links the child node and
 * adds its figures to this object; when asked, it also pushes them up through Update on every
 * ancestor, while RemoveFromStructure runs the reverse through Substract. Every setter funnels
 * into RaiseInstanceChangedEvent, which buffers the cause and fires InstanceChanged only while
 * events are on, so BeginUpdate and EndUpdate bundle a group of changes into one event. The
 * GetFormattedString overloads turn figures into display text, optionally padded with spaces
 * measured in the current font so numbers line up.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.IO;
using Cysaren.IO;
using Cysaren.Utils;
using Cysaren.TreeSize.Properties;


namespace Cysaren.TreeSize
{
    /// <summary>
    /// Items carry a BasicSizeData; every other object type carries a FolderSizeData that also
    /// counts folders and files, and the add and subtract paths cast to it on that basis.
    /// Subclasses supply the command handling and enumeration. They also supply the public
    /// constructors that CreateChild finds by reflection.
    /// </summary>
    public abstract class HierarchicalObjectData : IHierarchicalObject,
                                                   IKnowsGTreeNode<IHierarchicalObject>,
                                                   ITreeSizeComparable<IHierarchicalObject>,
                                                   ICommandHandler,
                                                   ITraverserState,
                                                   IEnumerable
    {
        private TreeSizeFileAttributes m_Attributes;
        /// <summary>
        /// Width of one space in CurrentFont's text-width units. It is remeasured only when a
        /// different font reaches the font-aware GetFormattedString.
        /// </summary>
        private int m_Blankspace;
        private DateTime m_CreationTime;
        private string m_DisplayName, m_ErrorMessage;
        private ICysarenFont m_Font;
        private bool m_HasChanged, m_IsCurrentlyTraversing;
        private DateTime m_LastAccessDate, m_LastChangeDate;
        /// <summary>
        /// Links this object to its parent and children. Parent, FullPath and DirectoryLevel all
        /// read through it, so it must be set before they are used.
        /// </summary>
        private GTreeNode<IHierarchicalObject> m_Node;
        private IHierarchicalRoot m_Root;
        private BasicSizeData m_Size;
        private HierarchicalObjectType m_ObjectType;
        private ChangedCause m_ChangedCause;
        /// <summary>
        /// Starts false, so no InstanceChanged fires until EndUpdate has run once. The enumerator
        /// constructors do that through InitializeAttributes.
        /// </summary>
        private bool m_RaiseChangedEvent;


        /// <summary>
        /// ObjectType is set first because InitializeSize picks the size store from it. The setters
        /// already call RaiseInstanceChangedEvent here, but with events still off they only mark
        /// HasChanged and buffer the cause.
        /// </summary>
        protected HierarchicalObjectData(HierarchicalObjectType pType, IHierarchicalRoot pRoot)
        {
            this.ObjectType = pType;
            this.Root = pRoot;

            this.ErrorMessage = null;

            // Collections get a fixed name from the resources; objects of other types leave
            // DisplayName to the chained constructors or to callers.
            if (this.ObjectType == HierarchicalObjectType.ItemCollection)
            {
                this.DisplayName = Resources.HierarchicalTraverserFileCollectionDisplayName;
            }

            this.InitializeSize();
        }


        /// <summary>
        /// Reads name, dates, attributes and compression from the enumerator after the base setup.
        /// This is the signature CreateChild(type, enumerator) looks up on subclasses.
        /// </summary>
        protected HierarchicalObjectData(HierarchicalObjectType pType,
                                         IHierarchicalEnumerator pEnumerator,
                                         IHierarchicalRoot pRoot) : this(pType, pRoot)
        {
            this.InitializeAttributes(pEnumerator);
        }


        /// <summary>
        /// Builds an entry that could not be read. It has type Undefined, so it gets folder-style
        /// size data, plus the enumerator's display name and the error text, but no dates or
        /// attributes. CreateChild(enumerator, message) looks up this signature.
        /// </summary>
        protected HierarchicalObjectData(IHierarchicalEnumerator pEnumerator,
                                         IHierarchicalRoot pRoot, 
                                         string pErrorMessage) : this(HierarchicalObjectType.Undefined, pRoot)
        {
            this.DisplayName = pEnumerator.GetDisplayName();
            this.ErrorMessage = pErrorMessage;
        }



        public TreeSizeFileAttributes Attributes
        {
            get { return this.m_Attributes; }
            set 
            { 
                this.m_Attributes = value;
                this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Stored inside the size data, so replacing Size also replaces the compression state.
        /// </summary>
        public CompressionStates Compression
        {
            get { return this.Size.Compression; }
            set 
            { 
                this.Size.Compression = value;
                this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Gets or sets the file or directory creation time in UTC.
        /// </summary>
        /// <value>The file or directory creation date and time.</value>
        public DateTime CreationDate
        {
            get { return this.m_CreationTime; }
            // Unlike the two other dates, this setter stores the value as given, without keeping
            // the later one.
            set 
            {
                this.m_CreationTime = value;
                this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Private setter: the type is fixed once by the constructor.
        /// </summary>
        public HierarchicalObjectType ObjectType
        {
            get { return this.m_ObjectType; }
            private set 
            {
                this.m_ObjectType = value;
                this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Gets or sets the name of the item or collection.
        /// </summary>
        /// <value>The name.</value>
        public string DisplayName
        {
            get { return this.m_DisplayName; }
            set 
            {
                this.m_DisplayName = value;
                this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Starts as null; only the error constructor or subclasses set it.
        /// </summary>
        public string ErrorMessage
        {
            get { return this.m_ErrorMessage; }
            protected set 
            { 
                this.m_ErrorMessage = value;
                this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Built recursively from the root: each level below it adds a separator if needed and then
        /// its name. Example: a root path C:\Data, a child folder Docs and its file a.txt give
        /// C:\Data\Docs\a.txt; a root path C:\ already ends in the separator and stays as it is.
        /// </summary>
        public string FullPath
        {
            get
            {
                if (this.IsRoot())
                {
                    return this.Root.FullPath;
                }

                string lPath = IncludeTrailingPathDelimiter(this.Parent.FullPath);
                    
                return lPath + this.DisplayName;
            }
        }

        /// <summary>
        /// Set by every change through RaiseInstanceChangedEvent and cleared there when the event
        /// fires. TreeSizeTreeView's timer also reads it on root objects and clears it after
        /// refreshing them.
        /// </summary>
        public bool HasChanged
        {
            get { return this.m_HasChanged; }
            set { this.m_HasChanged = value; }
        }

        /// <summary>
        /// A plain flag written by the traversal. TreeSizeTreeView keeps its refresh timer running
        /// while any root reports true.
        /// </summary>
        public bool IsCurrentlyTraversing
        {
            get { return this.m_IsCurrentlyTraversing; }
            set { this.m_IsCurrentlyTraversing = value; }
        }

        public DateTime LastAccessDate
        {
            get { return this.m_LastAccessDate; }
            // Keeps the later of the stored and the new value, so dates copied up from children
            // leave the newest one in the subtree. Assigning an earlier date changes nothing but
            // still raises a change.
            set
            {
                this.m_LastAccessDate = CompareTime(this.m_LastAccessDate, value);
                this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        public DateTime LastChangeDate
        {
            get { return this.m_LastChangeDate; }
            set
            {
                this.m_LastChangeDate = CompareTime(this.m_LastChangeDate, value);
                this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        public GTreeNode<IHierarchicalObject> Node
        {
            get { return this.m_Node; }
            set
            {
                this.m_Node = value;
                this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Null for an object whose node has no parent. Node itself must be set, or this getter
        /// fails.
        /// </summary>
        public IHierarchicalObject Parent
        {
            get
            {
                if (this.Node.Parent != null)
                {
                    return this.Node.Parent.ReferencedObject;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The root descriptor of the whole tree; IsRoot and the top object's FullPath depend on
        /// it.
        /// </summary>
        public IHierarchicalRoot Root
        {
            get { return this.m_Root; }
            set
            {
                this.m_Root = value;
                this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Either BasicSizeData for items or FolderSizeData for all other types, chosen by
        /// InitializeSize.
        /// </summary>
        protected BasicSizeData Size
        {
            get { return this.m_Size; }
            set 
            { 
                this.m_Size = value;
                this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }


        /// <summary>
        /// Bundles all changes to one event.
        /// </summary>
        private bool RaiseChangedEvent
        {
            get { return this.m_RaiseChangedEvent; }
            set { this.m_RaiseChangedEvent = value; }
        }

        // We need kind of a buffer for the cause. Within one code sequence the new cause either ...
        // - keeps the former cause
        // - uses the same cause (but that doesn't make any sense since there appears to be a nested code sequence)
        // - or becomes ChangedCause.Deleted
        // The last 2 options need the buffer since the Deleted statement may appear anywhere in the code sequence. Even at the end.
        // Then how do we know while processing the first line that the cause will be Deleted in the end ?
        private ChangedCause ChangedCause
        {
            get { return this.m_ChangedCause; }
            set { this.m_ChangedCause = value; }
        }

        private ICysarenFont CurrentFont
        {
            get { return this.m_Font; }
            set { this.m_Font = value; }
        }


        private int Blankspace
        {
            get { return this.m_Blankspace; }
            set { this.m_Blankspace = value; }
        }



        /// <summary>
        /// AddChild raises this after the child's figures are in, with the new child as sender
        /// rather than this object.
        /// </summary>
        public event EventHandler NewChild;
        
        protected virtual void OnNewChild(IHierarchicalObject pSender)
        {
            if (this.NewChild != null)
            {
                this.NewChild(pSender, EventArgs.Empty);
            }
        }

        public event TreeSizeEventHandler<ChangedCause> InstanceChanged;
        
        /// <summary>
        /// None is ignored and leaves no trace. The buffer test comes down to "not already
        /// Deleted": once Deleted is buffered, later causes can't replace it until the event fires
        /// and resets the buffer. Example: with events off, ValueChanged, Deleted, ValueChanged
        /// leave Deleted buffered, and the next firing reports Deleted. Without a subscriber
        /// nothing is reset, so HasChanged stays set for the tree view's timer.
        /// </summary>
        protected void RaiseInstanceChangedEvent(ChangedCause pCause)
        {
            if (pCause == ChangedCause.None)
            {
                return;
            }

            // if a compound operation is raising multiple INSTANCE CHANGED events the last ChangedCause
            // may ended up as Deleted. That does not tell the hole story. Anyway the compound assignment
            // should know what the states were before.
            if (this.ChangedCause == ChangedCause.None ||
                this.ChangedCause != ChangedCause.Deleted)
            {
                this.ChangedCause = pCause;
            }

            this.HasChanged = true;

            // The event only fires after EndUpdate has set RaiseChangedEvent. Until
            // then changes just accumulate in HasChanged and ChangedCause.
            if (this.InstanceChanged != null && (this.RaiseChangedEvent && this.HasChanged))
            {
                EventArgs<ChangedCause> lArgs = new EventArgs<ChangedCause>();
                lArgs.ReferencedObject = this.ChangedCause;
                this.InstanceChanged(this, lArgs);

                // Resetting after firing makes each event report only what happened since the
                // previous one.
                this.HasChanged = false;
                this.ChangedCause = ChangedCause.None;
            }
        }


        /// <summary>
        /// The child joins the tree first. Its figures then go into this object, and into every
        /// ancestor through Update if pNotifyParent is set. NewChild fires last, so listeners see
        /// the updated totals.
        /// </summary>
        public virtual void AddChild(IHierarchicalObject pChildObject, bool pNotifyParent)
        {
            this.AddToGTree(pChildObject);
            this.AddInformation(pChildObject, pNotifyParent);
            this.OnNewChild(pChildObject);
        }

        /// <summary>
        /// Adds raw size data here and, with pNotifyParent, to each ancestor in turn through its
        /// own Add. One call thus raises the totals along the whole path to the root.
        /// </summary>
        public virtual void Add(BasicSizeData pSizeData, bool pNotifyParent)
        {
            this.Size.Add(pSizeData);
            this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            
            if (pNotifyParent)
            {
                if (this.Parent != null)
                {
                    this.Parent.Add(pSizeData, pNotifyParent);
                }
            }
        }

        /// <summary>
        /// Turns event raising off; EndUpdate fires one InstanceChanged for the bundled changes.
        /// </summary>
        public void BeginUpdate()
        {
            this.RaiseChangedEvent = false;
        }

        /// <summary>
        /// Name and path compare case-insensitively in the current culture. None and
        /// AverageFileSize treat any two objects as equal. Size-like views compare the raw long
        /// values, not formatted ones. View types not listed, such as PathWithoutName or Percent,
        /// throw ArgumentException.
        /// </summary>
        public virtual int CompareTo(IHierarchicalObject pOtherObject, ViewType pViewType)
        {
            switch (pViewType)
            {
                case ViewType.None:
                    return 0;
                case ViewType.Name:
                    return String.Compare(this.DisplayName, pOtherObject.DisplayName, true, CultureInfo.CurrentCulture);
                case ViewType.FullPath:
                    return String.Compare(this.FullPath, pOtherObject.FullPath, true, CultureInfo.CurrentCulture);
                case ViewType.Size:
                case ViewType.Allocated:
                case ViewType.Wasted:
                case ViewType.Files:
                case ViewType.Folders:
                    return this.Size.GetPlainValue(pViewType).CompareTo(pOtherObject.GetPlainSizeValue(pViewType));
                case ViewType.LastAccessDate:
                    return this.LastAccessDate.CompareTo(pOtherObject.LastAccessDate);
                case ViewType.LastChangeDate:
                    return this.LastChangeDate.CompareTo(pOtherObject.LastChangeDate);
                case ViewType.CreationDate:
                    return this.CreationDate.CompareTo(pOtherObject.CreationDate);
                case ViewType.Attributes:
                    return this.Attributes.CompareTo(pOtherObject.Attributes);
                case ViewType.DirectoryLevel:
                    return this.Node.Depth.CompareTo(pOtherObject.Node.Depth);
                case ViewType.AverageFileSize:
                    return 0;
                default:
                    throw new ArgumentException("Invalid ViewType");
            }
        }

        /// <summary>
        /// Builds the child as the same concrete class as this object by looking up a public
        /// constructor that takes the runtime types of the three arguments. GetConstructor returns
        /// null when a subclass has none, and the Invoke then fails. The child is added without
        /// notifying ancestors, so only this object's totals grow.
        /// </summary>
        public virtual IHierarchicalObject CreateChild(HierarchicalObjectType pType, IHierarchicalEnumerator pEnumerator)
        {
            Type lType = this.GetType();
            ConstructorInfo lConstructorInfo = lType.GetConstructor(new Type[] { pType.GetType(), pEnumerator.GetType(), this.Root.GetType() });
            IHierarchicalObject lNewObject = (IHierarchicalObject)lConstructorInfo.Invoke(new object[] { pType, pEnumerator, this.Root });
            this.AddChild(lNewObject, false);
            return lNewObject;
        }

        /// <summary>
        /// Same reflection path for the error entry. pErrorMessage must not be null, since its
        /// runtime type feeds the lookup.
        /// </summary>
        public virtual IHierarchicalObject CreateChild(IHierarchicalEnumerator pEnumerator, string pErrorMessage)
        {
            Type lType = this.GetType();
            ConstructorInfo lConstructorInfo = lType.GetConstructor(new Type[] { pEnumerator.GetType(), this.Root.GetType(), pErrorMessage.GetType() });
            IHierarchicalObject lNewObject = (IHierarchicalObject)lConstructorInfo.Invoke(new object[] { pEnumerator, this.Root, pErrorMessage });
            this.AddChild(lNewObject, false);
            return lNewObject;
        }
        
        /// <summary>
        /// Does nothing when events are already on, so an unpaired call fires nothing extra.
        /// Otherwise it turns events on and raises ValueChanged, which fires one InstanceChanged
        /// carrying the buffered cause, for example Deleted if that was recorded during the update.
        /// </summary>
        public void EndUpdate()
        {
            if (this.RaiseChangedEvent == false)
            {
                this.RaiseChangedEvent = true;
                this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Children come from the tree node's child list, not from a separate collection.
        /// </summary>
        public List<IHierarchicalObject> GetChildrenList()
        {
            return this.Node.GetChildReferencedObjectsAsList();
        }

        public abstract void QueryCommandList(ICommandList pCommandList);
        public abstract void QueryCommandList(ICommandList pCommandList, ICommandHandler pHandler);

        public abstract void ExecuteCommand(Command pCommand);
        public abstract void ExecuteCommand(Command pCommand, TreeSizeEventHandler<Command> pEventHandler);

        public long GetPlainSizeValue(ViewType pViewType)
        {
            return this.Size.GetPlainValue(pViewType);
        }

        public double GetFormattedSizeValue(ViewType pViewType, UnitType pUnitType)
        {
            return this.Size.GetFormattedValue(pViewType, pUnitType);
        }

        /// <summary>
        /// Short form with mixed units and two decimal places.
        /// </summary>
        public string GetFormattedString(ViewType pViewType)
        {
            return GetFormattedString(pViewType, UnitType.Mixed, 2);
        }


        /// <summary>
        /// Gets the formatted string.
        /// </summary>
        /// <param name="pViewType">Type of the view.</param>
        /// <returns></returns>
        public string GetFormattedString(ViewType pViewType, UnitType pUnitType, int pDecimals)
        {
            // View types not handled below, None among them, return the empty string. Error can
            // return null when no message was set. Percent ignores pUnitType.
            string lResult = String.Empty;

            switch (pViewType)
            {
                case ViewType.Size:
                case ViewType.Allocated:
                case ViewType.Wasted:
                case ViewType.Files:
                case ViewType.Folders:
                case ViewType.AverageFileSize:
                    lResult = this.Size.GetFormattedString(pViewType, pUnitType, pDecimals);
                    break;
                case ViewType.Name:
                    lResult = this.DisplayName;
                    break;
                case ViewType.FullPath:
                    lResult = this.FullPath;
                    break;
                case ViewType.PathWithoutName:
                    // Directory part of FullPath; for a root path such as C:\ GetDirectoryName
                    // returns null.
                    lResult = System.IO.Path.GetDirectoryName(this.FullPath);
                    break;
                case ViewType.LastAccessDate:
                    lResult = FormatDate(this.LastAccessDate);
                    break;
                case ViewType.LastChangeDate:
                    lResult = FormatDate(this.LastChangeDate);
                    break;
                case ViewType.CreationDate:
                    lResult = FormatDate(this.CreationDate);
                    break;
                case ViewType.Attributes:
                    lResult = this.Attributes.ToString();
                    break;
                case ViewType.Filetype:
                    lResult = "This is currently not supported.";
                    break;
                case ViewType.DirectoryLevel:
                    lResult = this.Node.Depth.ToString(CultureInfo.InvariantCulture);
                    break;
                
                case ViewType.Error:
                    lResult = this.ErrorMessage;
                    break;

                case ViewType.Percent:
                    lResult = HandlePercent(pDecimals);
                    break;
            }
            return lResult;
        }

        /// <summary>
        /// Caches the font and its space width between calls, so repeated calls with an equal font
        /// skip remeasuring; pFont must not be null on the first call. The text is built by the
        /// three-argument overload, then padded and extended by FormatString.
        /// </summary>
        public string GetFormattedString(ViewType pViewType, 
                                         UnitType pUnitType, 
                                         int pDecimalPlaces, 
                                         ICysarenFont pFont, 
                                         bool pDisplayName, 
                                         bool pWithAlignment)
        {
            if (this.CurrentFont == null ||
                this.CurrentFont.Equals(pFont) == false)
            {
                this.CurrentFont = pFont;
                this.Blankspace = pFont.GetTextWidth(" ");
            }

            string lResult = GetFormattedString(pViewType, pUnitType, pDecimalPlaces);

            return FormatString(lResult, pViewType, pUnitType, pDisplayName, pWithAlignment);
        }



        /// <summary>
        /// Compares references with the object the root points at, not paths.
        /// </summary>
        public bool IsRoot()
        {
            return this.Root.HierarchicalObject == this;
        }

        /// <summary>
        /// Null throws, and an empty path comes back unchanged, so no lone separator is produced.
        /// Otherwise one DirectorySeparatorChar is appended unless the path already ends with it:
        /// C:\Data becomes C:\Data\ and C:\ stays as it is.
        /// </summary>
        public static string IncludeTrailingPathDelimiter(string pPath)
        {
            if (pPath == null)
            {
                throw new ArgumentNullException("pPath");
            }

            if (pPath.Length > 0)
            {
                if (!pPath.EndsWith(Path.DirectorySeparatorChar.ToString(),
                                    StringComparison.OrdinalIgnoreCase))
                {
                    pPath = pPath + Path.DirectorySeparatorChar;
                }
            }
            return pPath;
        }



        /// <summary>
        /// Does nothing for an object without a parent, so a root can't be removed this way. The
        /// figures come off the parent and every ancestor first, then Deleted is raised on this
        /// object. Only after that does the node leave the parent's Nodes, while Parent can still
        /// be read through it.
        /// </summary>
        public void RemoveFromStructure()
        {
            if (this.Parent != null)
            {
                this.Parent.Substract(this, true);
                this.RaiseInstanceChangedEvent(ChangedCause.Deleted);
                this.Parent.Node.Nodes.Remove(this.Node);
            }
        }


        /// <summary>
        /// Mirrors AddSizeInfo: an item can only lose an item. Otherwise this object's
        /// FolderSizeData loses the subtrahend's sizes, folders and files, plus one folder when the
        /// subtrahend is itself a folder. Example: removing a folder holding 2 subfolders and 7
        /// files takes 3 folders and 7 files off. With pRecursive, the same figures come off each
        /// ancestor.
        /// </summary>
        public virtual void Substract(IHierarchicalObject pSubtrahendObject, bool pRecursive)
        {
            if (this.ObjectType == HierarchicalObjectType.Item && pSubtrahendObject.ObjectType != HierarchicalObjectType.Item)
            {
                throw new InvalidOperationException();
            }

            if (pSubtrahendObject.ObjectType == HierarchicalObjectType.Item &&
                this.ObjectType == HierarchicalObjectType.Item)
            {
                this.Size.Substract(pSubtrahendObject.GetPlainSizeValue(ViewType.Size),
                                    pSubtrahendObject.GetPlainSizeValue(ViewType.Allocated));
            }
            else
            {
                int lFolders = (int)pSubtrahendObject.GetPlainSizeValue(ViewType.Folders);
                if (pSubtrahendObject.ObjectType == HierarchicalObjectType.Folder)
                {
                    lFolders++;
                }

                FolderSizeData folderSize = (FolderSizeData)this.Size;
                folderSize.Substract(pSubtrahendObject.GetPlainSizeValue(ViewType.Size),
                                     pSubtrahendObject.GetPlainSizeValue(ViewType.Allocated),
                                     lFolders,
                                     (int)pSubtrahendObject.GetPlainSizeValue(ViewType.Files));
            }
            this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);

            if (pRecursive && 
                this.Parent != null)
            {
                this.Parent.Substract(pSubtrahendObject, pRecursive);
            }
        }

        /// <summary>
        /// Used on ancestors when a descendant is added. pSource is that descendant, not
        /// necessarily a direct child, so each level adds the same figures and dates. With
        /// pNotifyAllParents false, only this object is touched.
        /// </summary>
        public void Update(IHierarchicalObject pSource, bool pUpdateSize, bool pNotifyAllParents)
        {
            if (pUpdateSize)
            {
                this.AddSizeInfo(pSource);
            }

            this.LastAccessDate = pSource.LastAccessDate;
            this.LastChangeDate = pSource.LastChangeDate;

            if (this.Parent != null)
            {
                if (pNotifyAllParents)
                {
                    this.Parent.Update(pSource, pUpdateSize, true);
                }
            }
        }


        public abstract IEnumerator GetEnumerator();



        /// <summary>
        /// Returns DisplayName, which is null until a name has been set.
        /// </summary>
        public override string ToString()
        {
            return this.DisplayName;
        }


        #region private methods

        /// <summary>
        /// Adds the child's sizes and dates to this object and then to every ancestor.
        /// </summary>
        private void AddInformation(IHierarchicalObject pChildObject, bool pNotifyParent)
        {
            // add the size

            this.AddSizeInfo(pChildObject);

            // compare the dates
            // LastAccess ...
            this.LastAccessDate = pChildObject.LastAccessDate;

            // LastChange ...
            this.LastChangeDate = pChildObject.LastChangeDate;


            // update this item's parents
            // that has to be the last statement
            
            if (pNotifyParent)
            {
                // Must stay last. The ancestors take the child's figures without taking the child.
                if (this.Parent != null)
                {
                    this.Parent.Update(pChildObject, true, true);
                }
            }
        }

        /// <summary>
        /// An item accepts only another item and then adds just size and allocated bytes. Every
        /// other type casts its size data to FolderSizeData and also adds folder and file counts.
        /// Example: a folder child with 3 subfolders and 10 files adds 4 folders and 10 files.
        /// </summary>
        private void AddSizeInfo(IHierarchicalObject pChildObject)
        {
            // add the size

            if (this.ObjectType == HierarchicalObjectType.Item && 
                pChildObject.ObjectType != HierarchicalObjectType.Item)
            {
                throw new InvalidOperationException();
            }

            if (this.ObjectType == HierarchicalObjectType.Item && 
                pChildObject.ObjectType == HierarchicalObjectType.Item)
            {
                long lSize      = pChildObject.GetPlainSizeValue(ViewType.Size);
                long lAllocated = pChildObject.GetPlainSizeValue(ViewType.Allocated);

                this.Size.Add(lSize, lAllocated);
            }
            else
            {
                long lSize     = pChildObject.GetPlainSizeValue(ViewType.Size);
                long lAllocated = pChildObject.GetPlainSizeValue(ViewType.Allocated);
                int lFolders   = (int)pChildObject.GetPlainSizeValue(ViewType.Folders);
                int lFiles     = (int)pChildObject.GetPlainSizeValue(ViewType.Files);

                // A folder child counts itself as a folder too, as Substract takes it off.
                if (pChildObject.ObjectType == HierarchicalObjectType.Folder)
                {
                    lFolders++;
                }

                FolderSizeData folderSize = (FolderSizeData)this.Size;
                folderSize.Add(lSize, lAllocated, lFolders, lFiles);
            }
            this.RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
        }


        /// <summary>
        /// A child without a node gets a new one wrapping it. An existing node is reused, so any
        /// children already under it come along.
        /// </summary>
        private void AddToGTree(IHierarchicalObject pChildObject)
        {
            if (pChildObject.Node == null)
            {
                pChildObject.Node = new GTreeNode<IHierarchicalObject>(pChildObject);
            }
            this.Node.Nodes.Add(pChildObject.Node);
        }


        /// <summary>
        /// Returns the later of the two values; on equal values the current one is kept.
        /// </summary>
        private static DateTime CompareTime(DateTime pCurrentTime, DateTime pNewTime)
        {
            return (pCurrentTime < pNewTime) ? pNewTime : pCurrentTime;
        }


        /// <summary>
        /// BeginUpdate and EndUpdate fold the five setters into a single InstanceChanged.
        /// Compression is written straight to Size afterwards, bypassing the Compression property,
        /// so it raises no further event.
        /// </summary>
        private void InitializeAttributes(IHierarchicalEnumerator pEnumerator)
        {
            this.BeginUpdate();
            this.DisplayName = pEnumerator.GetDisplayName();
            this.LastAccessDate = pEnumerator.LastAccessDate();
            this.LastChangeDate = pEnumerator.LastChangeDate();
            this.CreationDate = pEnumerator.CreationDate();
            this.Attributes = pEnumerator.GetAttributes();
            this.EndUpdate();

            if (pEnumerator.IsCompressed())
            {
                this.Size.Compression = CompressionStates.Yes;
            }
            else
            {
                this.Size.Compression = CompressionStates.No;
            }
        }


        /// <summary>
        /// Item gets BasicSizeData; Folder, ItemCollection and Undefined all get FolderSizeData,
        /// which the casts in AddSizeInfo and Substract rely on.
        /// </summary>
        private void InitializeSize()
        {
            if (this.ObjectType == HierarchicalObjectType.Item)
            {
                this.Size = new BasicSizeData();
            }
            else
            {
                this.Size = new FolderSizeData();
            }
        }


        /// <summary>
        /// Rounds down when the fractional part is at most one half and up otherwise: 7.5 gives 7,
        /// and 7.51 gives 8.
        /// </summary>
        private static int RoundValue(double pValue)
        {
            if ((pValue - (int)pValue) * 10 <= 5)
            {
                return (int)pValue;
            }
            else
            {
                return ((int)pValue + 1);
            }
        }


        /// <summary>
        /// Gets the size string length.
        /// </summary>
        /// <param name="pUnitType">Type of the p unit.</param>
        /// <returns></returns>
        private static int GetSizeStringLength(UnitType pUnitType)
        {
            // Target width for each unit, compared against GetTextWidth results in
            // HandlesAlignment. A unit not listed leaves 0.
            int lLength = 0;

            switch (pUnitType)
            {
                case UnitType.Byte:
                case UnitType.None:
                    lLength = 91;
                    break;
                case UnitType.Kilo:
                    lLength = 75;
                    break;
                case UnitType.Mega:
                    lLength = 63;
                    break;
                case UnitType.Giga:
                    lLength = 55;
                    break;
                case UnitType.Tera:
                    lLength = 47;
                    break;
                case UnitType.Peta:
                    lLength = 47;
                    break;
                case UnitType.Mixed:
                    lLength = 68;
                    break;
            }

            return lLength;
        }


        /// <summary>
        /// Only size, count and percent views get a target width. All others get 0, which makes
        /// HandlesAlignment add no spaces.
        /// </summary>
        private static int GetSizeStringLength(ViewType pViewType, UnitType pUnitType)
        {
            int lLength = 0;

            switch (pViewType)
            {
                case ViewType.Size:
                case ViewType.Allocated:
                case ViewType.Wasted:
                    lLength = GetSizeStringLength(pUnitType);
                    break;
                case ViewType.Files:
                case ViewType.Folders:
                    lLength = 35;
                    break;
                case ViewType.Percent:
                    lLength = 47;
                    break;
            }

            return lLength;
        }

        /// <summary>
        /// Short date and short time of the current culture, separated by two spaces, taken from
        /// the value as stored.
        /// </summary>
        private static string FormatDate(DateTime pDateTime)
        {
            return pDateTime.ToString("d", DateTimeFormatInfo.CurrentInfo) + "  " + pDateTime.ToString("t", DateTimeFormatInfo.CurrentInfo);
        }

        /// <summary>
        /// Without alignment the text stands alone in a fresh builder. With pDisplayName, the
        /// object's name follows after two spaces.
        /// </summary>
        private string FormatString(string pText, ViewType pViewType, UnitType pUnitType, bool pDisplayName, bool pWithAlignment)
        {
            StringBuilder lSB = new StringBuilder();

            if (pWithAlignment)
            {
                lSB = HandlesAlignment(pText, pViewType, pUnitType);
            }

            lSB.Append(pText);

            if (pDisplayName)
            {
                lSB.Append(' ', 2);
                lSB.Append(this.DisplayName);
            }

            return lSB.ToString();
        }

        /// <summary>
        /// Pads text to the right edge of a target width: the missing width is divided by the width
        /// of one space and rounded with RoundValue. Example: target 68, text width 40 and space
        /// width 4 give 28 / 4 = 7 spaces; text wider than the target gets none. Relies on
        /// Blankspace set by the font-aware GetFormattedString.
        /// </summary>
        private StringBuilder HandlesAlignment(string pText, ViewType pViewType, UnitType pUnitType)
        {
            StringBuilder result = new StringBuilder();
            
            // get the Length of all leading spaces
            int lLength = GetSizeStringLength(pViewType, pUnitType);
            int lCurrentWidth = this.CurrentFont.GetTextWidth(pText);

            int lRequestDifference = lLength - lCurrentWidth;

            if (lRequestDifference < 0)
            {
                lRequestDifference = 0;
            }

            int lSpaceCount = RoundValue(((double)lRequestDifference) / Blankspace);

            result.Append(' ', lSpaceCount);
            return result;
        }

        /// <summary>
        /// Example: 250 allocated bytes under a parent with 1000 give 25 before formatting. An
        /// object without a parent always shows 100.
        /// </summary>
        private string HandlePercent(int pDecimalPlaces)
        {
            double lPercent;
            if (this.Parent == null)
            {
                lPercent = 100.0;
            }
            else if (this.Parent.GetFormattedSizeValue(ViewType.Allocated, UnitType.Byte) == 0)
            {
                // A parent with zero allocated size gives 0 %, not a division by zero.
                lPercent = 0.0;
            }
            else
            {
                // The share is of the parent's allocated size, not the root's.
                lPercent = this.GetFormattedSizeValue(ViewType.Allocated, UnitType.Byte) / this.Parent.GetFormattedSizeValue(ViewType.Allocated, UnitType.Byte) * 100.0;
            }

            string lResult = CommonHelpFunctions.FormatWithDecimalPlaces(lPercent, pDecimalPlaces);
            lResult += " %";

            return lResult;
        }

        #endregion
    }
}
