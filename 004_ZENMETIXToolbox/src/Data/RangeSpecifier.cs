namespace ZENMETIX.Toolbox.Data
{
    public class RangeSpecifier
    {

        #region == PUBLIC SUBCLASSES ==

        public enum EnumDirection
        {
            Forward = 0, Backward = 1
        }

        #endregion

        public RangeSpecifier()
        {
            Direction = EnumDirection.Forward;
            StartPos = 0;
            Length = 0;
            ToEnd = true;
        }

        #region == PUBLIC PROPERTIES ==

        /// <summary>
        /// The element to start from (array item index).
        /// </summary>
        public uint StartPos { get; set; }

        /// <summary>
        /// Count forwards & upwards or backwards & downwards.
        /// </summary>
        public EnumDirection Direction { get; set; }

        /// <summary>
        /// Number of elements to extract.
        /// </summary>
        public uint Length { get; set; }

        /// <summary>
        /// Flag: Override 'Length', take all until end of array.
        /// </summary>
        public bool ToEnd { get; set; }

        #endregion


        public bool IsFullRange()
        {
            return StartPos == 0 && ToEnd;
        }

    }
}
