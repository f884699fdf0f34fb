/*
 * Wraps one stream in a binary reader and a binary writer that share the stream's position.
 */
namespace ZENMETIX.Toolbox.Data.Properties
{
    using System.IO;

    public class PropertyBinaryRW
    {
        protected BinaryReader mBinaryReader_;
        protected BinaryWriter mBinaryWriter_;
        protected Stream mStream_;

        public PropertyBinaryRW(Stream stream)
        {
            mStream_ = stream;
            mBinaryReader_ = new BinaryReader(mStream_);
            mBinaryWriter_ = new BinaryWriter(mStream_);
        }

        public bool Read(Property<object> prop)
        {
            if (mStream_ == null)
            {
                return false;
            }

            // Consumes one byte from the stream as a boolean; the value read is discarded.
            mBinaryReader_.ReadBoolean();
            return true;
        }
    }
}
