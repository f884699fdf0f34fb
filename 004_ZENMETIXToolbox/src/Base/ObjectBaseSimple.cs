#region Usings

#endregion

namespace ZENMETIX.Toolbox.Base
{
    public class ObjectBaseSimple : System.MarshalByRefObject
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
