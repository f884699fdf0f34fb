/*
 * Calls a parameterless delegate and hands back its result.
 */
namespace ZENMETIX.Toolbox.Data.Extensions
{
    public static class DispatchExtension
    {
        public delegate T DispatchMethod<out T>();


        public static T Dispatch<T>(DispatchMethod<T> self) { return self(); }
    }
}
