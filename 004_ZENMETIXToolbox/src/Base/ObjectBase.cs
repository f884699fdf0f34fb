#region Usings

using ZENMETIX.Toolbox.IO.Logging;

#endregion

namespace ZENMETIX.Toolbox.Base
{

    public class ObjectBase :  Logable
    {
        #region Public Methods

        /// <summary>
        /// Return null as the initial lease for the life of ObjectBase.
        /// This makes this remote object live forever.
        /// </summary>
        /// <returns>
        /// null
        /// </returns>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #endregion
    }
}
