/*
 * Allocates a fixed-size byte array and keeps a separately settable ActualLength that starts at
 * zero.
 */
using System;

namespace ZENMETIX.Toolbox.Data.Collections {
    /// <summary>
    /// ByteRing - fixed size byte based ringbuffer implementation
    /// </summary>
    public class ByteRing {
        /// <summary>
        /// backend - array of bytes
        /// </summary>
        protected Byte[] mData_;
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="size">size of the ring buffer in bytes</param>
        public ByteRing(int size) {
            // A negative size makes the array allocation throw OverflowException, and zero gives
            // an empty buffer.
            mData_ = new Byte[size];
            ActualLength = 0;
        }

        /// <summary>
        /// the actual contained length
        /// </summary>
        public int ActualLength { get; set; }
    }
}
