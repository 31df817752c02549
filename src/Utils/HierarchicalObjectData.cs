using System;
using System.Collections;
using System.Collections.Generic;
using Cysaren.IO;
using Cysaren.TreeSize;

namespace Cysaren.Utils
{
    /// <summary>
    /// A common base class for every element of our hierarchical model.
    /// </summary>
    /// <remarks>This class stores some basic data for every element in our hierarchical model. 
    /// It also encapsulates some common operatons.</remarks>
    /// <see cref="IHierarchicalObject"/>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Internal class - no need to refactor.")]
    public abstract class HierarchicalObjectData : IHierarchicalObject, IKnowsGTreeNode<IHierarchicalObject>, ITreeSizeComparable<IHierarchicalObject>, ICommandHandler, ITraverserState, IEnumerable
    {
        TreeSizeFileAttributes m_Attributes;
        int m_Blankspace;
        DateTime m_CreationTime;
        string m_DisplayName;
        string m_ErrorMessage;
        ICysarenFont m_Font;
        bool m_HasChanged;
        bool m_IsCurrentlyTraversing;
        DateTime m_LastAccessDate;
        DateTime m_LastChangeDate;
        GTreeNode<IHierarchicalObject> m_Node;
        string m_Owner;
        IHierarchicalRoot m_Root;
        BasicSizeData m_Size;
        HierarchicalObjectType m_ObjectType;
        ChangedCause m_ChangedCause;
        bool m_RaiseChangedEvent;

        #region Constructors and Destructor
        /// <summary>
        /// Constructor for all derived classes.
        /// </summary>
        /// <param name="pType">The type of our hierarchical object working with.</param>
        /// <param name="pRoot">the root of our data model.</param>
        protected HierarchicalObjectData(HierarchicalObjectType pType, IHierarchicalRoot pRoot)
        {
            // ObjectType is set first because InitializeSize and the display-name check below both
            // depend on it.
            ObjectType = pType;
            Root = pRoot;
            ErrorMessage = null;
            RaiseChangedEvent = true;

            if (ObjectType == HierarchicalObjectType.ItemCollection)
            {
                DisplayName = Cysaren.TreeSize.Properties.Resources.HierarchicalTraverserFileCollectionDisplayName;
            }
            // Item objects get BasicSizeData and all other types get FolderSizeData; the Substract
            // and AddSizeInfo casts depend on this split.
            InitializeSize();
        }

        /// <summary>
        /// Constructor for all derived classes.
        /// </summary>
        /// <param name="pType">The type of our hierarchical object working with.</param>
        /// <param name="pEnumerator">The enumerator to be used for initialization.</param>
        /// <param name="pRoot">the root of our data model.</param>
        /// <remarks>To initialize the instance, we have to call <see cref="InitializeAttributes"/>
        /// because all virtual functions will be called - to prevent that behaviour, please be sure this class
        /// is derived - and call the code yourself with non-virtual </remarks>
        protected HierarchicalObjectData(HierarchicalObjectType pType, IHierarchicalEnumerator pEnumerator, IHierarchicalRoot pRoot) : this(pType, pRoot)
        {
            // Runs after the chained constructor, so Size already exists when the compression
            // state is written to it.
            InitializeAttributes(pEnumerator);
        }

        /// <summary>
        /// Constructor for all derived classes.
        /// </summary>
        /// <param name="pType">The type of our hierarchical object working with.</param>
        /// <param name="pRoot">the root of our data model.</param>
        /// <param name="pDisplayName">the display name of our object.</param>
        /// <param name="pErrorMessage">a optional error message.</param>
        protected HierarchicalObjectData(HierarchicalObjectType pType, IHierarchicalRoot pRoot, string pDisplayName, string pErrorMessage) : this (pType, pRoot)
        {
            DisplayName = pDisplayName;
            ErrorMessage = pErrorMessage;
        }

        #endregion

        #region abstract members

        /// <summary>
        /// Fills the given command list with the commands of this object.
        /// </summary>
        /// <param name="pCommandList">The command list to be filled.</param>
        public abstract void QueryCommandList(ICommandList pCommandList);

        /// <summary>
        /// Fills the given command list with the commands of this object.
        /// </summary>
        /// <param name="pCommandList">The command list to be filled.</param>
        /// <param name="pHandler">The handler of the commands.</param>
        public abstract void QueryCommandList(ICommandList pCommandList, ICommandHandler pHandler);

        /// <summary>
        /// Executes the given command.
        /// </summary>
        /// <param name="pCommand">The command to be executed.</param>
        public abstract void ExecuteCommand(Command pCommand);

        /// <summary>
        /// Executes the given command.
        /// </summary>
        /// <param name="pCommand">The command to be executed.</param>
        /// <param name="pEventHandler">The handler to be notified.</param>
        public abstract void ExecuteCommand(Command pCommand, TreeSizeEventHandler<Command> pEventHandler);

        /// <summary>
        /// Returns an enumerator through our children.
        /// </summary>
        /// <returns>The enumerator.</returns>
        public abstract IEnumerator GetEnumerator();

        #endregion

        #region public properties

        /// <summary>
        /// Returns the attributes as flags.
        /// </summary>
        public TreeSizeFileAttributes Attributes
        {
            get
            {
                return (m_Attributes);
            }
            set
            {
                m_Attributes = value;
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Gets and sets the compression state.
        /// </summary>
        ///<value>None, Yes, No</value>
        ///<remarks>
        ///This attribute is important to be known at this level, because we subtract wasted space for 
        ///NTFS compressed files and folders.
        ///</remarks> 
        public CompressionStates Compression
        {
            get
            {
                return Size.Compression;
            }

            set
            {
                Size.Compression = value;
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Returns the creation time of our object.
        /// </summary>
        /// <value>The time of creation.</value>
        public DateTime CreationDate
        {
            get
            {
                return (m_CreationTime);
            }

            set
            {
                m_CreationTime = value;
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Returns the type of the element.
        /// </summary>
        /// <value>Container, ItemCollection, Item</value>
        /// <remarks>This information is important for knowing if this information is in the lowest level. 
        /// In this case, calculations are not required for this object.</remarks>
        public HierarchicalObjectType ObjectType
        {
            get
            {
                return (m_ObjectType);
            }
            private set
            {
                m_ObjectType = value;
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Returns or sets the name of the element.
        /// </summary>
        /// <value>The name.</value>
        public string DisplayName
        {
            get
            {
                return m_DisplayName;
            }
            set
            {
                m_DisplayName = value;
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Gets and sets the error state of our hierarchical object. 
        /// </summary>
        /// <remarks>
        ///Can be used by our enumerator, for indicating that
        ///there is a problem with this object.
        ///</remarks>
        public string ErrorMessage
        {
            get
            {
                return (m_ErrorMessage);
            }

            protected set
            {
                m_ErrorMessage = value;
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// The Fullpathname within our hierarchical tree structure
        /// </summary>
        public virtual string FullPath
        {
            get
            {
                if (IsRoot() == true)
                {
                    return Root.FullPath;
                }

                // Builds the path from the parent's path each time; for example, a parent path of
                // "C:\Data" and a name of "a.txt" give "C:\Data\a.txt".
                string lParentName = IncludeTrailingPathDelimiter(Parent.FullPath);
                return (lParentName + DisplayName);
            }
        }

        /// <summary>
        /// Returns information about changes in Folders, Subfolders and Files. 
        /// </summary>
        public bool HasChanged
        {
            get
            {
                return m_HasChanged;
            }
            set
            {
                m_HasChanged = value;
            }
        }

        /// <summary>
        /// Returns information if the item is currently traversed.
        /// </summary>
        /// <returns>True if it is currently traversed, otherwise false.</returns>
        public bool IsCurrentlyTraversing
        {
            get
            {
                return m_IsCurrentlyTraversing;
            }
            set
            {
                m_IsCurrentlyTraversing = value;
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Returns or sets the last access date within our structure.
        /// </summary>
        /// <value>The date of the last access.</value>
        /// <remarks>As we have to do comparisons, we can't return a 
        ///simple attribute, so we have to make sure - and return a DateTime object.</remarks> 
        public DateTime LastAccessDate
        {
            get
            {
                return (m_LastAccessDate);
            }
            set
            {
                // The setter keeps the later of the stored and the new date, so a folder ends up
                // with the newest date among its children; assigning an earlier date has no
                // effect.
                m_LastAccessDate = CompareTime(m_LastAccessDate, value);
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Returns or set the last change date withing our structure.
        /// </summary>
        /// <value>The date of the latest change.</value>
        /// <remarks>As we have to do comparisons, we can't return a 
        ///simple attribute, so we have to make sure - and return a DateTime object.</remarks> 
        public DateTime LastChangeDate
        {
            get
            {
                return (m_LastChangeDate);
            }
            set
            {
                // Same rule as LastAccessDate: the stored value only ever moves forward in time.
                m_LastChangeDate = CompareTime(m_LastChangeDate, value);
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Returns or sets the node within our GTree structure. 
        /// </summary>
        public GTreeNode<IHierarchicalObject> Node
        {

            get
            {
                return (m_Node);
            }
            set
            {
                m_Node = value;
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }

        }

        /// <summary>
        /// Returns or sets the Owner of the element.
        /// </summary>
        /// <value>The user name.</value>
        /// <remarks>Please keep in mind that this is only the OwnerName not the SID.</remarks>
        public string Owner
        {
            get
            {
                return m_Owner;
            }
            set
            {
                m_Owner = value;
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Returns the parent of the object in our hierarchical data model.
        /// </summary>
        /// <remarks>This object is null, if our object is the root object.</remarks>
        public IHierarchicalObject Parent
        {
            get
            {
                if (Node != null && Node.Parent != null)
                {
                    return Node.Parent.ReferencedObject;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets our Root in our hierarchical tree structure.
        /// </summary>
        public IHierarchicalRoot Root
        {
            get
            {
                return m_Root;
            }

            set
            {
                m_Root = value;
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Returns an instance of the size data.
        /// </summary>
        protected BasicSizeData Size
        {
            get
            {
                return (m_Size);
            }

            set
            {
                m_Size = value;
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        #endregion public properties

        /// <summary>
        /// A object will raise a changedevent StatusChanged if this propery is true.
        /// </summary>
        /// <remarks> Used internaly to gussle several updates without eventimpact.</remarks>        ///
        public bool RaiseChangedEvent
        {
            get
            {
                return (m_RaiseChangedEvent);
            }

            set
            {
                m_RaiseChangedEvent = value;
            }
        }

        ChangedCause ChangedCause
        {
            get
            {
                return (m_ChangedCause);
            }

            set
            {
                m_ChangedCause = value;
            }
        }

        ICysarenFont CurrentFont
        {
            get
            {
                return (m_Font);
            }
            set
            {
                m_Font = value;
            }
        }

        int Blankspace
        {
            get
            {
                return (m_Blankspace);
            }

            set
            {
                m_Blankspace = value;
            }
        }

        #region Events

        ///<summary>
        /// Notifies our listeners that somebody is asking for a new child object.
        ///</summary>
        public event EventHandler NewChild;
        
        ///<summary>
        /// Notifies our listeners, that information, embedded in our structure has changed.
        ///</summary>
        /// <remarks>This event is used to inform the client, that something within our hierarchical model has changed.</remarks>
        public event TreeSizeEventHandler<ChangedCause> InstanceChanged;

        /// <summary>
        /// Raises the <see cref="E:NewChild" /> event.
        /// </summary>
        /// <param name="pSender">The sender.</param>
        protected virtual void OnNewChild(IHierarchicalObject pSender)
        {
            if (NewChild != null)
            {
                NewChild(pSender, EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// Raises the status changed event
        /// </summary>
        /// <param name="pCause"></param>
        protected void RaiseInstanceChangedEvent(ChangedCause pCause)
        {
            // if there is no change, return
            if (pCause == ChangedCause.None)
            {
                return;
            }

            // and extract the cause
            if (ChangedCause == ChangedCause.None || ChangedCause != ChangedCause.Deleted)
            {
                ChangedCause = pCause;
            }

            // status has changed
            HasChanged = true;

            // and raise the event
            if (InstanceChanged != null && RaiseChangedEvent && HasChanged)
            {
                EventArgs<ChangedCause> lEventArgs = new EventArgs<ChangedCause>();
                lEventArgs.ReferencedObject = ChangedCause;

                InstanceChanged(this, lEventArgs);
                // upon raising the event, we reset our state
                HasChanged = false;
                ChangedCause = ChangedCause.None;
            }
        }

        //IHierarchicalObject members

        /// <summary>Adds a Byte object to this hierarchcal structure.</summary>
        ///<param name="pSizeData">The class containing the size of the file system object.</param>
        /// <param name="pNotifyParent"> To notify the parent and to update all its infos recursively.</param>
        /// <remarks>Intended for internal use only.</remarks>
        public virtual void Add(BasicSizeData pSizeData, bool pNotifyParent)
        {
            Size.Add(pSizeData);
            RaiseInstanceChangedEvent(ChangedCause.ValueChanged);

            if (pNotifyParent == true && Parent != null)
            {
                Parent.Add(pSizeData, pNotifyParent);
            }
        }

        /// <summary>
        /// Adds a enumerator to this hierarchical structure.
        /// </summary>
        /// <param name="pEnumerator">The enumerator to be added.</param>
        /// <param name="pRecursive">True, if all parents within the hierarchy needs to be updated or not.</param>
        public virtual void Add(IHierarchicalEnumerator pEnumerator, bool pRecursive)
        {
            LastAccessDate = pEnumerator.LastAccessDate();
            LastChangeDate = pEnumerator.LastChangeDate();
            Compression = (pEnumerator.IsCompressed()) ? CompressionStates.Yes : CompressionStates.No;

            AddSizeFromEnumerator(pEnumerator);

            if (pRecursive == true && Parent != null)
            {
                Parent.Add(pEnumerator, pRecursive);
            }
        }
        
        /// <summary>
        /// Adds a child object to this hierarchical structure.
        /// </summary>
        /// <param name="pChildObject">The object to be added.</param>
        /// <param name="pRecursive">True, if all parents within the hierarchy needs to be updated, otherwise false.</param>
        public virtual void Add(IHierarchicalObject pChildObject, bool pRecursive)
        {
            AddToGTree(pChildObject);

            // since in case that a (*.lnk) file has been resolved, there are 
            // two different instances,pointing to the same time, which is already part of
            // the data model - causing a missmatch if we add the second time
            if (pChildObject.Parent != this)
            {
                return;
            }

            AddInformation(pChildObject);

            // and notify our listeners, that somebody was added
            OnNewChild(pChildObject);

            if (pRecursive == true && Parent != null)
            {
                // Only the parents get the delta; this object has already taken the child's
                // figures in AddInformation above.
                Parent.UpdateDelta(pChildObject);
            }
        }

        /// <summary>
        /// Allows to start an update transaction.
        /// </summary>
        /// <param name="pRecursive">True, if all parent elements need to be updated. otherwise false.</param>
        /// <remarks>While we are updating, we don't want to get events from our data structure.</remarks>
        public void BeginUpdate(bool pRecursive)
        {
            if (Parent != null)
            {
                if (pRecursive == true)
                {
                    Parent.BeginUpdate(true);
                }
            }
            RaiseChangedEvent = false;

        }

        /// <summary>
        /// Compare ourself to us, given a comparison criterion.
        /// </summary>
        /// <param name="pOtherObject">The object which needs to be compared against us.</param>
        /// <param name="pComparisonCriterion">The type of semantic which needs to be applied.</param>
        /// <returns>
        /// An integer value, the result of the comparison is, reading as  "this" operator "param".
        /// </returns>
        public virtual int CompareTo(IHierarchicalObject pOtherObject, ViewType pComparisonCriterion)
        {
            switch (pComparisonCriterion)
            {
                case ViewType.None:
                    {
                        // should not be called
                        return (0);
                    }

                case ViewType.Name:
                    {
                        return (String.Compare(DisplayName, pOtherObject.DisplayName, true, System.Globalization.CultureInfo.CurrentCulture));
                    }

                case ViewType.FullPath:
                    {
                        return (String.Compare(FullPath, pOtherObject.FullPath, true, System.Globalization.CultureInfo.CurrentCulture));
                    }

                case ViewType.Owner:
                    {
                        return (String.Compare(Owner, pOtherObject.Owner, true, System.Globalization.CultureInfo.CurrentCulture));
                    }

                case ViewType.Size:
                case ViewType.Allocated:
                case ViewType.Wasted:
                case ViewType.Files:
                case ViewType.Folders:
                    {
                        // Size, allocated, wasted and count columns all compare on the raw long
                        // values, not on formatted text.
                        return (Size.GetPlainValue(pComparisonCriterion).CompareTo(pOtherObject.GetPlainSizeValue(pComparisonCriterion)));
                    }

                case ViewType.LastAccessDate:
                    {
                        return (this.LastAccessDate.CompareTo(pOtherObject.LastAccessDate));
                    }

                case ViewType.LastChangeDate:
                    {
                        return (this.LastChangeDate.CompareTo(pOtherObject.LastChangeDate));
                    }

                case ViewType.CreationDate:
                    {
                        return (this.CreationDate.CompareTo(pOtherObject.CreationDate));
                    }

                case ViewType.Attributes:
                    {
                        return (Attributes.CompareTo(pOtherObject.Attributes));
                    }

                case ViewType.DirectoryLevel:
                    {
                        // Needs Node on both objects; a node that is not in the tree throws here.
                        return (Node.Depth.CompareTo(pOtherObject.Node.Depth));
                    }

                case ViewType.AverageFileSize:
                    {
                        return (0);
                    }

                default:
                    {
                        throw new ArgumentException("Invalid ViewType");
                    }
            }
        }

        /// <summary>
        /// Creates a instance of our current type for a child object.
        /// </summary>
        /// <param name="pEnumerator">The <see cref="IHierarchicalEnumerator"/> used to initialize the instance of our object.</param>
        /// <returns>The child that was created.</returns>
        /// <remarks>This instance is added to the class.</remarks>
        public virtual IHierarchicalObject CreateChild(IHierarchicalEnumerator pEnumerator)
        {
            Type lCurrentType = GetType();

            //this finds the constructor. It has the HierarchicalEnumerator as argument
            System.Reflection.ConstructorInfo lConstructorInfo = lCurrentType.GetConstructor(new Type[] { pEnumerator.GetType(), Root.GetType() });

            // this calls the constructor
            Object lNewItem = lConstructorInfo.Invoke(new Object[] { pEnumerator, Root });

            IHierarchicalObject lNewObject = (IHierarchicalObject)lNewItem;

            // we have to add this childobject to our hierarchy - otherwise it won't be found
            Add(lNewObject, true);

            return (lNewObject);
        }

        /// <summary>
        /// Creates a instance of our current type for a child object.
        /// </summary>
        /// <param name="pType">The type of our hierarchical object working with.</param>
        /// <param name="pDisplayName">the display name of the object.</param>
        /// <param name="pErrorMessage">an optional error message.</param>
        /// <returns></returns>
        /// <remarks>This method is intended for internal use only.
        ///The instance will be added to the current object internally.
        ///</remarks>
        public virtual IHierarchicalObject CreateChild(HierarchicalObjectType pType, string pDisplayName, string pErrorMessage)
        {
            Type lCurrentType = GetType();

            //this finds the constructor
            System.Reflection.ConstructorInfo lConstructorInfo = lCurrentType.GetConstructor(new Type[]{ObjectType.GetType(), Root.GetType(), typeof(string), typeof(string)});

            // this calls the constructor
            Object lNewItem = lConstructorInfo.Invoke(new Object[] { pType, Root, pDisplayName, pErrorMessage });

            IHierarchicalObject lNewObject = (IHierarchicalObject)lNewItem;

            // we have to add this childobject to our hierarchy - otherwise it won't be found
            Add(lNewObject, true);

            return (lNewObject);
        }

        /// <summary>Allows to end an update transaction</summary>
        ///<param name="pRecursive">If true then all parents within the structure need to be updated.</param>
        public void EndUpdate(bool pRecursive)
        {
            if (Parent != null)
            {
                if (pRecursive == true)
                {
                    Parent.EndUpdate(true);
                }
            }

            // Events are re-enabled and one ValueChanged is fired only if an update was actually
            // open; a second EndUpdate call does nothing.
            if (RaiseChangedEvent == false)
            {
                RaiseChangedEvent = true;
                RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
            }
        }

        /// <summary>
        /// Returns a list of children within our hierarchical structure.
        /// </summary>
        /// <returns>
        /// A List of Objects implementing <see cref="IHierarchicalObject"/>.
        /// </returns>
        public List<IHierarchicalObject> GetChildrenList()
        {
            return Node.GetChildReferencedObjectsAsList();
        }


        /// <summary>
        /// Returns the current size value as ulong.
        /// </summary>
        /// <param name="pViewType">The type of size, we would like to retrieve.</param>
        /// <returns></returns>
        public long GetPlainSizeValue(ViewType pViewType)
        {
            return (this.Size.GetPlainValue(pViewType));
        }

        /// <summary>
        /// GetFormattedSizeValue.
        /// </summary>
        /// <param name="pViewType">the type of information which we are asking for (eg. Size, Allocated, ...). </param>
        /// <param name="pUnitType">the unittype in which form we would like to display the content.</param>
        /// <returns>the ViewType plus UnitType information as double.</returns>
        public double GetFormattedSizeValue(ViewType pViewType, UnitType pUnitType)
        {
            return (this.Size.GetFormattedValue(pViewType, pUnitType));
        }

        /// <summary>
        /// GetFormattedString.
        /// </summary>
        /// <param name="pViewType">the type of information which we are asking for (eg. Size, Allocated, Percent, ...). 
        /// Can be used without unittype, percent or other standalone items too.</param>
        /// <returns></returns>
        public virtual string GetFormattedString(ViewType pViewType)
        {
            // use default behaviour - and let use decide later what to do.
            return (GetFormattedString(pViewType, UnitType.Mixed, 2));
        }

        /// <summary>
        /// Returns the formatted string.
        /// </summary>
        /// <param name="pViewType">state which information you would like to query.</param>
        /// <param name="pUnitType">the visual representation of the byte.</param>
        /// <param name="pDecimals">the number of fractions.</param>
        /// <returns>The formatted string.</returns>
        /// <remarks>The returned string is formatted using the regional settings.</remarks> 
        public virtual string GetFormattedString(ViewType pViewType, UnitType pUnitType, int pDecimals)
        {
            string lResult = String.Empty;
            switch (pViewType)
            {
                case ViewType.Size:
                case ViewType.Allocated:
                case ViewType.Wasted:
                case ViewType.Files:
                case ViewType.Folders:
                case ViewType.AverageFileSize:
                    {
                        lResult = this.Size.GetFormattedString(pViewType, pUnitType, pDecimals);
                        break;
                    }

                case ViewType.Name:
                    {
                        lResult = this.DisplayName;
                        break;
                    }

                case ViewType.FullPath:
                    {
                        lResult = this.FullPath;
                        break;
                    }

                case ViewType.PathWithoutName:
                    {
                        lResult = System.IO.Path.GetDirectoryName(FullPath);
                        break;
                    }

                case ViewType.LastAccessDate:
                    {
                        lResult = FormatDate(LastAccessDate);
                        break;
                    }

                case ViewType.LastChangeDate:
                    {
                        lResult = FormatDate(LastChangeDate);
                        break;
                    }

                case ViewType.CreationDate:
                    {
                        lResult = FormatDate(CreationDate);
                        break;
                    }

                case ViewType.Attributes:
                    {
                        lResult = Attributes + String.Empty;
                        break;
                    }

                case ViewType.Filetype:
                    {
                        lResult = "This is currently not supported.";
                        break;
                    }

                case ViewType.DirectoryLevel:
                    {
                        lResult = Node.Depth.ToString(System.Globalization.CultureInfo.CurrentCulture);
                        break;
                    }

                case ViewType.Error:
                    {
                        lResult = this.ErrorMessage;
                        break;
                    }

                case ViewType.Percent:
                    {
                        lResult = HandlePercent(pDecimals);
                        break;
                    }

                case ViewType.Owner:
                    {
                        lResult = this.Owner;
                        break;
                    }
            }
            return (lResult);
        }

        /// <summary>
        /// Returns the formatted string.
        /// </summary>
        /// <param name="pViewType">state which information you would like to query.</param>
        /// <param name="pUnitType">the visual representation of the byte.</param>
        /// <param name="pDecimalPlaces">the number of fractions.</param> 
        /// <param name="pFont">the font.</param>
        /// <param name="pDisplayName">if true the displayName will be added.</param>
        /// <param name="pWithAlignment">if true the output will be aligned.</param>
        /// <returns>The formatted string.</returns>
        /// <remarks>The returned string is formatted using the regional settings.</remarks> 
        public virtual string GetFormattedString(ViewType pViewType, UnitType pUnitType, int pDecimalPlaces, ICysarenFont pFont, Boolean pDisplayName, Boolean pWithAlignment)
        {
            // The width of a single space is measured again only when the font changes;
            // HandlesAlignment divides by this width.
            if (CurrentFont == null || CurrentFont.Equals(pFont) == false)
            {
                CurrentFont = pFont;
                Blankspace = pFont.GetTextWidth(" ");
            }

            string lResult = GetFormattedString(pViewType, pUnitType, pDecimalPlaces);

            return (FormatString(lResult, pViewType, pUnitType, pDisplayName, pWithAlignment)); 

        }



        /// <summary>
        /// true if the current item is a folder.
        /// </summary>
        /// <returns>true of the element is a folder, otherwise false.</returns>
        public bool IsFolder()
        {
            return ((Attributes & TreeSizeFileAttributes.Directory) == TreeSizeFileAttributes.Directory);
        }

        /// <summary>
        /// True if the current item is the root element within this hierarchical tree.
        /// </summary>
        /// <returns>true if the current element is the root element, otherwise false.</returns>
        public bool IsRoot()
        {
            return (object.ReferenceEquals(this.Root.HierarchicalObject, this));
        }

        /// <summary>
        /// This function appends a path delimiter, if required.
        /// </summary>
        /// <param name="pPath">The path we are currently working with.</param>
        /// <returns>the path+delimiter, if required or the unmodified path string.</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification="Should be removed in future versions.")]
        public static string IncludeTrailingPathDelimiter(string pPath)
        {
            if (pPath == null)
            {
                throw new ArgumentNullException("pPath");
            }

            if (pPath.Length > 0)
            {
                // With an empty path the text is returned as it is, so no separator is added to an
                // empty root path.
                if (!pPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    pPath = pPath + System.IO.Path.DirectorySeparatorChar;
                }
            }

            return pPath;
        }

        /// <summary>Removes a object from the data model.</summary>
        /// This is needed for realtime monitoring of the filesystem.
        public void RemoveFromStructure()
        {
            if (Parent != null)
            {
                // The figures are subtracted from all ancestors before the node is detached; once
                // it is detached, Parent would be null and the totals could no longer be
                // corrected.
                Parent.Substract(this, true);
                RaiseInstanceChangedEvent(ChangedCause.Deleted);
                Parent.Node.Nodes.Remove(Node);

            }
        }

        /// <summary>Substracts a child from this tree structure.</summary>
        ///<param name="pSubtrahendObject">The child needs to be substracted.</param>
        ///<param name="pRecursive">True if this needs to be done recursively.</param>
        ///<remarks>Intended for internal use only.</remarks>
        public virtual void Substract(IHierarchicalObject pSubtrahendObject, bool pRecursive)
        {
            // Items hold no children, so they cannot have anything subtracted from them.
            if (ObjectType == HierarchicalObjectType.Item)
            {
                throw new InvalidOperationException();
            }

            if (pRecursive == true && Parent != null)
            {
                Parent.Substract(pSubtrahendObject, pRecursive);
            }

            SubstractSize(pSubtrahendObject);
        }

        /// <summary>
        /// Substracts a specific amount from this item and its parent. 
        /// </summary>
        /// <param name="pSize">the amount of bytes which needs to be removed.</param>
        /// <param name="pAllocatedSize">the amount of bytes which needs to be removed.</param>
        /// <param name="pFolders">the amount of subfolder which needs to be removed.</param>
        /// <param name="pFiles">the amount of files which needs to be removed.</param>
        /// <param name="pRecursive">Need to call itself recursively for all parents.</param>
        /// <remarks>This method is intended for internal use only.</remarks>
        public void Substract(long pSize, long pAllocatedSize, int pFolders, int pFiles, bool pRecursive)
        {
            if (pRecursive == true && Parent != null)
            {
                Parent.Substract(pSize, pAllocatedSize, pFolders, pFiles, pRecursive);
            }

            ((FolderSizeData)Size).Substract(pSize, pAllocatedSize, pFolders, pFiles);
            RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
        }

        /// <summary>
        /// Whenever something has changed at a lower level, we will be notified - and can update ourself.
        /// </summary>
        /// <param name="pSourceObject"></param>
        public void UpdateDelta(IHierarchicalObject pSourceObject)
        {
            AddSizeInfo(pSourceObject);

            LastAccessDate = pSourceObject.LastAccessDate;
            LastChangeDate = pSourceObject.LastChangeDate;
            Compression = pSourceObject.Compression;

            if (Parent != null)
            {
                Parent.UpdateDelta(pSourceObject);
            }
        }

        /// <summary>
        /// Returns the DisplayName as String.
        /// </summary>
        /// <returns>DisplayName.</returns>
        public override string ToString()
        {
            return (DisplayName);
        }

        //private methods

        void AddInformation(IHierarchicalObject pChildObject)
        {
            AddSizeInfo(pChildObject);

            LastAccessDate = pChildObject.LastAccessDate;
            LastChangeDate = pChildObject.LastChangeDate;
        }

        void AddSizeInfo(IHierarchicalObject pChildObject)
        {
            if (ObjectType == HierarchicalObjectType.Item)
            {
                throw new InvalidOperationException();
            }

            long lSize = pChildObject.GetPlainSizeValue(ViewType.Size);
            long lAllocatedSize = pChildObject.GetPlainSizeValue(ViewType.Allocated);

            // A file counts as one file and no folders; a container also counts itself, which adds
            // one folder on top of its own folder count.
            if (pChildObject is ItemData == true)
            {
                ((FolderSizeData)Size).Add(lSize, lAllocatedSize, 0, 1);
            }
            else
            {
                int lFolders = (int)pChildObject.GetPlainSizeValue(ViewType.Folders);
                int lFiles = (int)pChildObject.GetPlainSizeValue(ViewType.Files);

                // we have to count ourself too
                if (pChildObject is ContainerData == true)
                {
                    ((FolderSizeData)Size).Add(lSize, lAllocatedSize, lFolders + 1, lFiles);
                }
                else
                {
                    ((FolderSizeData)Size).Add(lSize, lAllocatedSize, lFolders, lFiles);
                }
            }
            RaiseInstanceChangedEvent(ChangedCause.ValueChanged);
        }

        bool AddToGTree(IHierarchicalObject pChildObject)
        {
            if (pChildObject.Node == null)
            {
                pChildObject.Node = new GTreeNode<IHierarchicalObject>(pChildObject);
            }

            if (pChildObject.Parent == null && pChildObject != Root.HierarchicalObject)
            {
                Node.Nodes.Add(pChildObject.Node);
                return (true);
            }

            return (false);
        }

        static DateTime CompareTime(DateTime pCurrentTime, DateTime pNewTime) 
        {
            // we keep the latest of both dates
            if (pCurrentTime < pNewTime)
            {
                return pNewTime;
            }
            else
            {
                return pCurrentTime;
            }
        }

        static int RoundValue(double pValue)
        {
            // Rounds up only when the fraction is above one half; for example, 5.0 gives 5, 0.6
            // gives 1 and 0.5 gives 0.
            if (((pValue - (int)pValue) * 10.0) > 5)
            {
                return (int)pValue + 1;
            }
            else
            {
                return (int)pValue;
            }

        }

		static int GetSizeStringLength(UnitType pUnitType)
		{
			int lResult = 0;
			switch (pUnitType)
			{
			case UnitType.Byte:
			case UnitType.None:
				{
					// Fixed pixel widths for each unit, used as the target column width when
					// aligning text.
					lResult = 91;
					break;
				}
			case UnitType.Kilo:
				{
					lResult = 75;
					break;
				}
			case UnitType.Mega:
				{
					lResult = 63;
					break;
				}
			case UnitType.Giga:
				{
					lResult = 55;
					break;
				}
			case UnitType.Tera:
				{
					lResult = 47;
					break;
				}
			case UnitType.Peta:
				{
					lResult = 47;
					break;
				}
			case UnitType.Mixed:
				{
					lResult = 68;
					break;
				}
			}
			return lResult;
		}

        static int GetSizeStringLength(ViewType pViewType, UnitType pUnitType)
        {
            int lResult = 0;
            switch (pViewType)
            {
                case ViewType.Size:
                case ViewType.Allocated:
                case ViewType.Wasted:
                    {
                        lResult = GetSizeStringLength(pUnitType);
                        break;
                    }

                case ViewType.Files:
                case ViewType.Folders:
                    {
                        lResult = 35;
                        break;
                    }

                case ViewType.Percent:
                    {
                        lResult = 47;
                        break;
                    }
            }
            return (lResult);
        }

        static string FormatDate(DateTime pDateTime)
        {
            return (pDateTime.ToString("d", System.Globalization.DateTimeFormatInfo.CurrentInfo) + "  " + pDateTime.ToString("t", System.Globalization.DateTimeFormatInfo.CurrentInfo));
        }

        string FormatString(String pText, ViewType pViewType, UnitType pUnitType, Boolean pDisplayName, Boolean pWithAlignment)
        {
            System.Text.StringBuilder lResult = new System.Text.StringBuilder();

            if (pWithAlignment)
            {
                lResult = HandlesAlignment(pText, pViewType, pUnitType);
            }

            lResult.Append(pText);

            if (pDisplayName == true)
            {
                lResult.Append(' ', 2);
                lResult.Append(this.DisplayName);
            }

            return (lResult.ToString());

        }

        System.Text.StringBuilder HandlesAlignment(String pText, ViewType pViewType, UnitType pUnitType)
        {
            System.Text.StringBuilder lResult = new System.Text.StringBuilder();

            int lStringLength = GetSizeStringLength(pViewType, pUnitType);
            int lTextWidth = CurrentFont.GetTextWidth(pText);

            // The padding is the gap between the column width and the text width, turned into a
            // count of spaces; for example, a gap of 20 with a space width of 4 gives 5 spaces.
            int lDiff = lStringLength - lTextWidth;

            if (lDiff < 0)
            {
                lDiff = 0;
            }
            // Blankspace is set only by the font overload of GetFormattedString, which must run
            // before this method.
            int lDiffInt = RoundValue((double)lDiff / Blankspace);

            lResult.Append(' ', lDiffInt);

            return (lResult);
        }

        string HandlePercent(int pDecimalPlaces)
        {
            // if we don't have a parent - we have the root element - 100° percent is right
            // and this will not happen
            double lResult;
            if (Parent == null)
            {
                lResult = 100.0;
            }
            else
            {
                // calculate our fair share of the GetAllocated size
                double lAllocatedSize = GetFormattedSizeValue(ViewType.Allocated, UnitType.Byte);
                double lParentAllocatedSize = Parent.GetFormattedSizeValue(ViewType.Allocated, UnitType.Byte);
                // A parent with zero allocated space gives 0 %, not a division by zero; the result
                // is also capped at 100 %.
                if (lParentAllocatedSize > 0)
                {
                    lResult = (lAllocatedSize / lParentAllocatedSize * 100.0);
                }
                else
                {
                    lResult = 0.0;
                }
            }
            if (lResult > 100.0)
            {
                lResult = 100.0;
            }

            string lText = CommonHelpFunctions.FormatWithDecimalPlaces(lResult, pDecimalPlaces);
            lText = lText + " %";
            return lText;
        }

        void SubstractSize(IHierarchicalObject pSubtrahendObject)
        {
            // substract our data
            if (pSubtrahendObject.ObjectType == HierarchicalObjectType.Item)
            {
                Substract(
                    pSubtrahendObject.GetPlainSizeValue(ViewType.Size),
                    pSubtrahendObject.GetPlainSizeValue(ViewType.Allocated),
                    0,
                    1,
                    false);
            }
            else
            {
                int lFolders = (int)pSubtrahendObject.GetPlainSizeValue(ViewType.Folders);
                // we have to subtract ourself too
                if (pSubtrahendObject.ObjectType == HierarchicalObjectType.Folder)
                {
                    lFolders++;
                }

                Substract(
                        pSubtrahendObject.GetPlainSizeValue(ViewType.Size),
                        pSubtrahendObject.GetPlainSizeValue(ViewType.Allocated),
                        lFolders,
                        (int)pSubtrahendObject.GetPlainSizeValue(ViewType.Files),
                        false               // don't call our parent, this would cause an error
                        );
            }
        }

        /// <summary>Used internaly, when a new child gets added.</summary>
        protected virtual void AddChild(IHierarchicalObject pChildObject)
        {
            AddToGTree(pChildObject);

            // This is needed because shortcuts are not really part of our model.
            // The size was already added
            // it has a reference within the tree
            if (HasError(pChildObject)  == true)
            {
                AddInformation(pChildObject);
            }

            // for shortcuts we don't have to add
            if (pChildObject.ObjectType == HierarchicalObjectType.Folder)
            {
                Add(pChildObject, true);
            }

            // and notify our listeners, that somebody was added
            OnNewChild(pChildObject);
        }

        /// <summary>
        /// Adds all information which is necessary for calculation the size of our structure.
        /// </summary>
        /// <param name="pEnumerator">The enumeration through which the attributes  should be read.</param>
        /// <returns>true if the addition was successful, otherwise false.</returns>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Start to think about this in the future - to refactor it into several classes.")]
        protected virtual bool AddSizeFromEnumerator(IHierarchicalEnumerator pEnumerator)
        {
            // while we are calculating the size first, we don't want the addition to be notified
            if (Root == null)
            {
                throw new InvalidOperationException("Root object is missing.");
            }

            BasicSizeData lFileSize = new BasicSizeData();
            // Sizes are computed with the root's cluster size, which is why a root is required
            // before this point.
            pEnumerator.CalculateObjectSize(lFileSize, Root.ClusterSize);
            // Passing false adds to this object only; parents are updated separately through the
            // Add overloads.
            Add(lFileSize, false);
            return (true);

        }

        /// <summary>
        /// Returns true if there is an element with an error.
        /// </summary>
        /// <param name="pHierarchicalObject">the element which should be checked for an error.</param>
        /// <returns>true if the element has an error message, otherwiese false.</returns>
        protected bool HasError(IHierarchicalObject pHierarchicalObject)
        {
            return (String.IsNullOrEmpty(pHierarchicalObject.GetFormattedString(ViewType.Error)) == false);
        }

        /// <summary>
        /// Initialize our object with display name and attributes.
        /// </summary>
        /// <param name="pEnumerator">The enumerator which should be used to initialize our hierarchical structure.</param>
        /// <remarks>This method is intended for internal use only. It set the attributes for our current object.</remarks>
        protected void InitializeAttributes(IHierarchicalEnumerator pEnumerator)
        {
            // Groups the five setters into a single change event.
            BeginUpdate(false);

            DisplayName = pEnumerator.GetDisplayName();
            LastAccessDate = pEnumerator.LastAccessDate();
            LastChangeDate = pEnumerator.LastChangeDate();
            CreationDate = pEnumerator.CreationDate();
            Attributes = pEnumerator.GetAttributes();

            EndUpdate(false);

            // since we can only retrieve the compression state directly from our item (we can't add it)
            // we have to call it this way
            if (pEnumerator.IsCompressed() == true)
            {
                Size.Compression = CompressionStates.Yes;
            }
            else
            {
                Size.Compression = CompressionStates.No;
            }
        }


        /// <summary>
        /// This is called to initialize our internal size member.
        /// </summary>
        protected virtual void InitializeSize()
        {
            if (ObjectType == HierarchicalObjectType.Item)
            {
                Size = new BasicSizeData();
            }
            else
            {
                Size = new FolderSizeData();
            }
        }
    }
}
