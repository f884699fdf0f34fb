/*
 * IValueHolder exposes a value; IAtom adds whether one is held and clearing it.
 */
namespace ZENMETIX.Toolbox.Data.Values
{
    public interface IAtom<out T> : IValueHolder<T>
    {
        bool HasValue { get; }
        void Clean();
    }

    public interface IValueHolder<out T>
    {
        T Value { get; }
    }
}
