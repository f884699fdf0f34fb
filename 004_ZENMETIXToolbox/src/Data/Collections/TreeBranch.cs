/*
 * Implements a tree in which each node keeps its children in a SortedList keyed by TK, along with
 * an optional Value and a link to its parent in Root. A node is addressed by a list of keys read
 * downward from the node asked. Get walks that path and can create missing nodes, and Search walks
 * it with a replaceable step delegate. Path rebuilds the key list from the top node down to this
 * one.
 */
namespace ZENMETIX.Toolbox.Data.Collections
{
    using System.Collections.Generic;
    using System.Linq;

    public class TreeBranch<TK, TV>
    {
        public TreeBranch(TreeBranch<TK, TV> root)
        {
            Root = root;
            Branches = new SortedList<TK, TreeBranch<TK, TV>>();
        }

        public SortedList<TK, TreeBranch<TK, TV>> Branches { get; protected set; }

        public TV Value { get; set; }

        public TreeBranch<TK, TV> Root { get; protected set; }

        public bool HasBranches => Branches.Any();

        ~TreeBranch()
        {
            if (Root != null)
            {
                // When the garbage collector finalizes this node, it detaches itself from its
                // parent's Branches.
                Root.RemoveBranch(this);
            }
        }

        public bool AddBranch(TK key, TreeBranch<TK, TV> branch)
        {
            // An existing entry under the same key is replaced. The branch's Root is not set here,
            // so the caller must create the branch with this node as its parent, as InternalGet
            // does.
            Branches[key] = branch;
            return true;
        }

        public bool RemoveBranch(TreeBranch<TK, TV> branch)
        {
            if (branch.Root == this)
            {
                branch.Root = null;
                int index = Branches.IndexOfValue(branch);
                if (index > -1)
                {
                    Branches.RemoveAt(index);
                }
                // Returns true whenever the branch names this node as its parent, even if the
                // branch was not found in Branches.
                return true;
            }
            return false;
        }

        public delegate Result SearchMethod(TreeBranch<TK, TV> branch, IList<TK> elementList, int listIndex, SearchMethod method);

        protected Result DefaultSearch(TreeBranch<TK, TV> branch, IList<TK> elementList, int listIndex, SearchMethod method)
        {
            if(elementList == null || elementList.Count <= listIndex)
            {
                return new Result() { Found = true, Value = branch };
            }
            if(!branch.Branches.ContainsKey(elementList[listIndex]))
            {
                return new Result();
            }
            // The delegate passes itself on, so every level uses the method the caller gave to
            // Search.
            return method(branch.Branches[elementList[listIndex]], 
                          elementList, listIndex + 1, 
                          method);
        }

        public Result Search(IList<TK> elementList, SearchMethod search)
        {
            return search(this, elementList, 0, search);
        }

        public class Result
        {
            public bool Found { get; set; }
            public TreeBranch<TK,TV> Value { get; set; }

            public Result()
            {
                Found = false;
                Value = null;
            }
        }

        protected TreeBranch<TK, TV> InternalGet(IList<TK> elementList, int listIndex, bool createOnDemand)
        {
            // A null list, or an index past the end, means the path is used up and this node is
            // the target. An empty list therefore addresses the node Get was called on.
            if(elementList == null || elementList.Count <= listIndex)
            {
                return this;
            }

            TK element = elementList[listIndex];
            TreeBranch<TK, TV> nextBranch = null;

            // search for existing branch
            if(Branches.ContainsKey(element))
            {
                nextBranch = Branches[element];
            }

            // create branch on demand
            if(nextBranch == null & createOnDemand)
            {
                // Example: Get(["a","b"], true) on an empty node creates a, then b under a, and
                // returns b. With false, it returns null at the missing a.
                nextBranch = new TreeBranch<TK,TV>(this);
                if(!AddBranch(element, nextBranch))
                {
                    nextBranch = null;
                }
            }
            
            // return null if branch couldn't be found or creted on demand
            if(nextBranch == null)
            {
                return null;
            }

            // step down
            return nextBranch.InternalGet(elementList, listIndex + 1, createOnDemand);
        }

        public TreeBranch<TK, TV> Get(IList<TK> elementList, bool createOnDemand)
        {
            return InternalGet(elementList, 0, createOnDemand);
        }

        public TreeBranch<TK, TV> Get(TK element, bool createOnDemand)
        {
            return InternalGet(new List<TK> { element }, 0, createOnDemand);
        }

        public IList<TK> Path()
        {
            List<TK> result = new List<TK>();
            InternalPath(result);
            return result;
        }

        protected void InternalPath(IList<TK> list)
        {
            if(Root != null)
            {
                Root.InternalPath(list);
                int index = Root.Branches.IndexOfValue(this);
                if(index > -1)
                {
                    // The key is found by this node's position among its parent's values. The
                    // recursion adds the ancestors' keys first, so a node reached through a and
                    // then b yields [a, b].
                    list.Add(Root.Branches.Keys[index]);
                }
            }
        }
    }
}
