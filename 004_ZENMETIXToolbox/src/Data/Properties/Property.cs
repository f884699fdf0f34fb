/*
 * Holds a named value of type T together with a long id from ObjectWithId. Constructors given no
 * id store -1.
 */
namespace ZENMETIX.Toolbox.Data.Properties
{
    using Base;
    using Clones;

    public class Property<T> : ObjectWithId<long>, ICloneable<Property<T>>
    {
        protected string mName_;
        protected T mValue_;

        public Property(string name) : this(name, default(T), -1)
        {
        }

        public Property(string name, T value) : this(name, value, -1)
        {
        }

        public Property(string name, long id) : this(name, default(T), id)
        {
        }

        public Property(string name, T value, long id)
        {
            mId_ = id;
            Name = name;
            Value = value;
        }

        public string Name
        {
            get { return mName_; }
            set { mName_ = value; }
        }

        public T Value
        {
            get { return mValue_; }
            set { mValue_ = value; }
        }

        /// <summary>
        /// The value is copied as is, so a reference-type value is shared between the original and
        /// the clone.
        /// </summary>
        public Property<T> Clone()
        {
            return new Property<T>(Name, mValue_, mId_);
        }
    }
}
