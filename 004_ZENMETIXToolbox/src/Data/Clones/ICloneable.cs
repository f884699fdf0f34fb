/*
 * Returns a copy typed as T; the type parameter is covariant.
 */
namespace ZENMETIX.Toolbox.Data.Clones
{
    public interface ICloneable<out T>
    {
        T Clone();
    }
}
