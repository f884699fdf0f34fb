/*
 * Two base classes that hold an id of any type. ObjectWithId stores it plainly.
 * LogableObjectWithId derives from ObjectBase and calls a hook after each ID assignment.
 */
#region Usings

using ZENMETIX.Toolbox.Base;

#endregion

namespace ZENMETIX.Toolbox.Base
{
    public class ObjectWithId<T> : ObjectBaseSimple
    {
        #region Protected Attributes

        protected T mId_;

        #endregion

        #region Public Properties

        ///<summary>
        /// Id
        /// </summary>
        public virtual T Id
        {
            get { return mId_; }
            set { mId_ = value; }
        }

        #endregion
    }

    public class LogableObjectWithId<T> : ObjectBase
    {
        #region Protected Attributes

        protected T mID_;

        #endregion

        #region Public Properties

        ///<summary>
        /// ID
        /// </summary>
        public virtual T ID
        {
            get { return mID_; }
            // The hook runs on every assignment, even when the new value equals the old one. It
            // runs after mID_ is updated, so reading ID inside an override gives the new value.
            set
            {
                // Remember old id
                T old = mID_;

                // Assign new id
                mID_ = value;

                // Call member function
                IdHasChanged(old, mID_);
            }
        }

        #endregion

        /// <summary>
        /// Does nothing by default. Subclasses override it to react to an id change.
        /// </summary>
        protected virtual void IdHasChanged(T oldId, T newId) { }
    }
}
