/*
 * Names result codes zero as S_OK and one as S_FALSE.
 */
namespace ZENMETIX.Toolbox.OS.Win32
{
    public enum Win32ErrorCodes 
    {
        S_OK = 0x00,
       
        S_FALSE = 0x01,

    }
}
