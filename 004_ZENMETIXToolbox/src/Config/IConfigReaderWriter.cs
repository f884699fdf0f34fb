namespace ZENMETIX.Toolbox.Config
{
    /// <summary>
    /// a generic interface definition for read and write operations
    /// from/to some kind of configuration source
    /// </summary>
    public interface IConfigReaderWriter<T>
        where T : class
    {
        void Write(T obj);
        T Read();
    }
}
