#region Usings

#endregion

using ZENMETIX.Toolbox.Base;

namespace ZENMETIX.Toolbox.Base.Delegates
{
    #region Public and Private Declarations

    /// <summary>
    /// Delegate for member functions without parameter list and no return value 
    /// </summary>
    public delegate void EmptyDelegate();

    /// <summary>
    /// Delegate for consumer results e.g. fetch
    /// </summary>
    /// <typeparam name="T">transported type</typeparam>
    public delegate void ConsumerDelegate<in T>(T inData);

    /// <summary>
    /// Delegate for producer results e.g. push 
    /// </summary>
    /// <typeparam name="T">transported type</typeparam>
    public delegate T ProducerDelegate<out T>();


    /// <summary>
    /// Generic delegate with +input & +return values
    /// </summary>
    /// <typeparam name="TR">Return type</typeparam>
    /// <typeparam name="TI">Input type</typeparam>
    public delegate TR GenericDelegate<out TR, in TI>(TI invalue);

    #endregion

    public static class Delegates
    {
        #region Public Methods

        public static TR SafeExecute<TR, TI>(this GenericDelegate<TR, TI> self, TI delegateData, TR defaultResult)
        {
            try
            {
                return null != self
                    ? self(delegateData)
                    : defaultResult;
            }
            catch (System.Exception)
            {
                return defaultResult;
            }
        }

        #endregion
    }
}
