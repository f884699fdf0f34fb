/*
 * Initializes and returns an object of a class type.
 */
namespace ZENMETIX.Toolbox.Protocol
{
    public interface IInitialization<out T>
        where T : class
    {
        T Initialize();
    }
}
