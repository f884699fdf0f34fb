/*
 * Generic tree holder whose only state is a Root branch, created in the constructor and
 * replaceable only by derived classes.
 */
namespace ZENMETIX.Toolbox.Data.Collections {
    /// <summary>
    /// Implementation of a fully templatized B-Tree
    /// </summary>
    /// <typeparam name="TK">tree key data type</typeparam>
    /// <typeparam name="TV">tree value data type</typeparam>
    /// <remarks>the tree is based on binary branches this means after each split the capacity is half linear to the number of accross splits</remarks>
    public class Tree<TK,TV> {
        #region Constructors and finalizers / dispose methods

        /// <summary>
        /// standard constructor - initialization method
        /// </summary>
        public Tree() {
            // Root is set before any other member can run, so it is never null after construction;
            // only derived classes can replace it through the protected setter.
            Root = new TreeBranch<TK,TV>(null);
        }

        #endregion

        #region Properties

        #region public properties

        /// <summary>
        /// property that provides read access to the tree's leaves
        /// </summary>
        public TreeBranch<TK, TV> Root { get; protected set; }

        #endregion

        #endregion

    }
}
