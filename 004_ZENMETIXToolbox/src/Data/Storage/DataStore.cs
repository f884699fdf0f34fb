/*
 * Keeps an in-memory graph of objects and directed, optionally typed links, both identified by TID
 * values that a derived class creates through CreateNodeId. Objects live in one sorted table. Each
 * link is indexed three ways, by its own id, under its source and under its target, and AddLink
 * and DeleteLinksForObjectWithNodeId keep those three views in step. CreateLink checks both ends,
 * may reject duplicates, builds the link through the overridable GenerateLink and registers it
 * with AddLink. RootObject and RootNodeId stay null until Connect runs, and deletion can cascade
 * along outgoing links.
 */
using System;
using System.Collections.Generic;


namespace ZENMETIX.Toolbox.Data.Storage
{
    public static class DataStoreObjectExtensions
    {
        /// <summary>
        /// Valid only when both the object and its Id are non-null; CreateLink uses this so null
        /// ids never reach the sorted tables.
        /// </summary>
        public static bool IsValid<TID> (this IDataStoreObject<TID> self)  where TID : class, IComparable<TID>
        {
            return (self != null && self.Id != null);
        }
    }

    /// <summary>
    /// A link is itself an IDataStoreObject with its own id; AddLink stores it in mLinks_, apart
    /// from the objects added through AddObject.
    /// </summary>
    public class DataStoreLink<TID> : IDataStoreObject<TID> where TID : class, IComparable<TID>
    {
        protected string mName_;
        protected TID mID_;

        protected TID mSource_;
        protected TID mTarget_;
        protected TID mReferenceType_;

        public DataStoreLink()
        {
            // TID is a reference type, so a new link starts with a null Id until one is assigned.
            mID_ = default(TID);
        }

        public virtual TID Source { get { return mSource_; } set { mSource_ = value; } }
        public virtual TID Target
        {
            get { return mTarget_; } 
            set { mTarget_ = value; }
        }

        public virtual TID ReferenceType
        {
            get { return mReferenceType_; }
            set {mReferenceType_ = value;}
        }

        public virtual TID Id { get { return mID_; } set { mID_ = value; } }
        public virtual string Name { get { return mName_; } set { mName_ = value; } }
    }

    

    public abstract class DataStore<TID> : INodeIdFactory<TID> where TID : class,IComparable<TID>
    {
        /// <summary>
        /// Placeholder root created by Connect; it carries only an id and a name and is not put
        /// into mObjects_.
        /// </summary>
        protected class DummyObject : IDataStoreObject<TID>
        {
            public DummyObject(TID id, string name)
            {
                Id = id;
                Name = name;
            }

            public TID Id { get; protected set; }
            public string Name { get; protected set; }
        }

        #region Exceptions

        public class DataStoreException : Exception
        {
            public DataStoreException() : base() { }
            public DataStoreException(String message) : base(message) { }
            public DataStoreException(String message, Exception innerException) : base(message, innerException) { }
            public DataStoreException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        }
        
        #endregion

       

        /// <summary>
        /// Live per-source and per-target link lists. The same link instance sits in one list of
        /// each table and in mLinks_, so a removal must touch all three.
        /// </summary>
        protected readonly SortedList<TID, List<DataStoreLink<TID>>> mLinksSourceId_;
        protected readonly SortedList<TID, List<DataStoreLink<TID>>> mLinksTargetId_;
        protected readonly SortedList<TID, DataStoreLink<TID>> mLinks_;

        /// <summary>
        /// Objects keyed by Id; SortedList orders its keys through IComparable and throws on a null
        /// key.
        /// </summary>
        protected readonly SortedList<TID, IDataStoreObject<TID>> mObjects_;

        /// <summary>
        /// Set by Connect.
        /// </summary>
        protected ushort mNamespaceIndex_ = 0;



        /// <summary>
        /// Derived stores supply new ids, used for the root object and for each generated link.
        /// </summary>
        public abstract TID CreateNodeId();

        public abstract TID CreateNodeId(string idString);  
          
     
        public DataStore()
        {
            mObjects_ = new SortedList<TID, IDataStoreObject<TID>>();
            mLinksSourceId_ = new SortedList<TID, List<DataStoreLink<TID>>>();
            mLinksTargetId_ = new SortedList<TID, List<DataStoreLink<TID>>>();
            mLinks_ = new SortedList<TID, DataStoreLink<TID>>();
        }

        #region Member


        public TID RootNodeId
        {
            get
            {
                if (RootObject == null) return null;
                return RootObject.Id;
            }
        }
        public IDataStoreObject<TID> RootObject { get; protected set; }
        
        
        #endregion Member



        #region Connection

        /// <summary>
        /// Replaces any earlier root with a new dummy on every call and always returns true.
        /// </summary>
        public bool Connect(ushort namespaceIndex)
        {
            RootObject = new DummyObject(CreateNodeId(),"root_dummy");
			mNamespaceIndex_ = namespaceIndex;
			return true;
        }
        #endregion Connection



        #region Basic Datastore Member

        public enum DataStoreResult : int
        {
            Ok = 0,
            Error = 1,
            LinkAlreadyExists = 2,
            ParameterError = 3
        }
       
        /// <summary>
        /// Replaces any existing object with the same Id and leaves its links alone; a null Id
        /// throws.
        /// </summary>
        public IDataStoreObject<TID> AddObject(IDataStoreObject<TID> obj)
        {
            mObjects_[obj.Id] = obj;
            return obj;
        }

        /// <summary>
        /// Deletes the targets of obj's outgoing links but keeps obj itself. The list is copied
        /// first: deleting a target with link removal also removes entries from obj's live source
        /// list, which would break the enumeration.
        /// </summary>
        public void DeleteChilds(IDataStoreObject<TID> obj, bool removeLinks, bool recursive)
        {
            List<DataStoreLink<TID>> links = new List<DataStoreLink<TID>>(GetLinksForSource(obj.Id));
            links.ForEach(p => _DeleteObjectForNodeId(p.Target, removeLinks, recursive));
        }
        public void DeleteObject(IDataStoreObject<TID> obj, bool removeLinks, bool recursive)
        {
            _DeleteObjectForNodeId(obj.Id, removeLinks, recursive);
        }

        /// <summary>
        /// Returns null for an unknown id; a null id throws from SortedList.
        /// </summary>
        public IDataStoreObject<TID> GetObject(TID id)
        {
			IDataStoreObject<TID> res = null;
		
			if (!mObjects_.TryGetValue(id, out res))
			{
				return null;
			}
			
            return res;
        }

        protected void _DeleteObjectForNodeId(TID objId, bool removeLinks, bool recursive)
        {
            // The links go before the recursion, so a cycle leads back to an object without links
            var links = GetLinksForSource(objId);
            mObjects_.Remove(objId);
            // Recursion forces link removal, so a cascading delete leaves no links to deleted
            // objects. With both flags false, the links stay indexed while their ends no longer
            // resolve through GetObject.
            removeLinks = recursive || removeLinks;
            if (removeLinks)
                DeleteLinksForObjectWithNodeId(objId);
            // Example, deleting A in the cycle A→B→A: removing A's links also drops B→A from B's
            // source list, so the recursion into B finds no links and stops.
            if (recursive)
                links.ForEach(p => _DeleteObjectForNodeId(p.Target, true, true));
        }

        #endregion Basic Datastore Member



        #region Link Member


        /// <summary>
        /// Overridable factory; each new link gets a new id from CreateNodeId.
        /// </summary>
        protected virtual DataStoreLink<TID> GenerateLink(TID source, TID target, string name)
        {
            return new DataStoreLink<TID>
            {
                Id = CreateNodeId(),
                Source = source,
                Target = target,
                Name = name
            };
        }
        protected virtual DataStoreLink<TID> GenerateLink(TID source, TID target, string name, TID type)
        {
            return new DataStoreLink<TID>
            {
                Id = CreateNodeId(),
                Source = source,
                Target = target,
                Name = name,
                ReferenceType = type
            };
        }

        /// <summary>
        /// The duplicate test matches on target and, when type is non-null, on type as well. With
        /// A→B of type T1 present, a request for A→B with a null type returns LinkAlreadyExists,
        /// while one with type T2 adds a second link. Invalid ends return ParameterError, and a
        /// null from GenerateLink throws DataStoreException. The ends are not checked against
        /// mObjects_.
        /// </summary>
        public DataStoreResult CreateLink(IDataStoreObject<TID> src, IDataStoreObject<TID> target, string linkname, TID type, bool checkForExisting)        
        {
            if (src.IsValid() && target.IsValid())
            {
                if (checkForExisting)
                {
                    var links = GetLinksForSource(src.Id);
                    foreach (var lnk in links)
                    {
                        if (Equals(lnk.Target, target.Id))
                        {
                            if (type == null || Equals(type, lnk.ReferenceType))
                                return DataStoreResult.LinkAlreadyExists;
                        }
                    }
                }
                // The typed overload is used even when type is null, which leaves ReferenceType
                // null.
                var link = GenerateLink(src.Id, target.Id, linkname, type);
                if (link == null)
                    throw new DataStoreException("Can't create link");
                AddLink(link);
                return DataStoreResult.Ok;
            }

            return DataStoreResult.ParameterError;
        }

        public DataStoreLink<TID> GetLink(TID nodeID)
        {
            DataStoreLink<TID> item = null;
            mLinks_.TryGetValue(nodeID, out item);
            return item;
        }

        /// <summary>
        /// Creates the per-source and per-target lists on first use, then adds the link to both and
        /// to mLinks_ under its id.
        /// </summary>
        protected virtual void AddLink(DataStoreLink<TID> link)
        {
            if (!mLinksSourceId_.ContainsKey(link.Source))
                mLinksSourceId_[link.Source] = new List<DataStoreLink<TID>>();
            if (!mLinksTargetId_.ContainsKey(link.Target))
                mLinksTargetId_[link.Target] = new List<DataStoreLink<TID>>();
            mLinksSourceId_[link.Source].Add(link);
            mLinksTargetId_[link.Target].Add(link);

            mLinks_[link.Id] = link;
        }

        /// <summary>
        /// Clears outgoing links first, from mLinks_ and from each target's list, then incoming
        /// ones, from mLinks_ and from each source's list, and removes objId's own entries from
        /// both tables. Lists of other ids that become empty stay in the tables.
        /// </summary>
        protected void DeleteLinksForObjectWithNodeId(TID objId)
        {
            GetLinksForSource(objId).ForEach(p => { mLinks_.Remove(p.Id); GetLinksForTarget(p.Target).Remove(p); });
            mLinksSourceId_.Remove(objId);
            GetLinksForTarget(objId).ForEach(p => { mLinks_.Remove(p.Id); GetLinksForSource(p.Source).Remove(p); });
            mLinksTargetId_.Remove(objId);
        }

        public List<DataStoreLink<TID>> GetLinksForObjectAsSource(IDataStoreObject<TID> block)
        {
            return GetLinksForSource(block.Id);
        }
        /// <summary>
        /// Returns the stored live list, so a caller that changes it changes the index. An unknown
        /// id gets a new empty list that is not stored.
        /// </summary>
        public List<DataStoreLink<TID>> GetLinksForSource(TID srcId)
        {
            List<DataStoreLink<TID>> links;
            if (!mLinksSourceId_.TryGetValue(srcId, out links))
            {
                return new List<DataStoreLink<TID>>();
            }
            return links;
        }

        public List<DataStoreLink<TID>> GetLinksForObjectAsTarget(IDataStoreObject<TID> block)
        {
            return GetLinksForTarget(block.Id);
        }

        public List<DataStoreLink<TID>> GetLinksForTarget(TID srcId)
        {
            List<DataStoreLink<TID>> links;
            if (!mLinksTargetId_.TryGetValue(srcId, out links))
            {
                return new List<DataStoreLink<TID>>();
            }
            return links;
        }


        public List<DataStoreLink<TID>> GetLinksForObjectAsSource(IDataStoreObject<TID> block, TID referenceType)
        {
            return GetLinksForSource(block.Id, referenceType);
        }
        /// <summary>
        /// Filters into a new list using object.Equals, so a null referenceType selects untyped
        /// links.
        /// </summary>
        public List<DataStoreLink<TID>> GetLinksForSource(TID srcId, TID referenceType)
        {
            var res = new List<DataStoreLink<TID>>();
            var links = GetLinksForSource(srcId);
            links.ForEach(p => 
            {
                if (Equals(p.ReferenceType, referenceType))
                    res.Add(p);
            });
            return res;
        }

        public List<DataStoreLink<TID>> GetLinksForObjectAsTarget(IDataStoreObject<TID> block, TID referenceType)
        {
            return GetLinksForTarget(block.Id, referenceType);
        }
        /// <summary>
        /// Applies the same filter to incoming links.
        /// </summary>
        public List<DataStoreLink<TID>> GetLinksForTarget(TID srcId, TID referenceType)
        {
            var res = new List<DataStoreLink<TID>>();
            var links = GetLinksForTarget(srcId);
            links.ForEach(p =>
            {
                if (Equals(p.ReferenceType, referenceType))
                    res.Add(p);
            });
			return res;
        }

        #endregion Link Member

    }
}
