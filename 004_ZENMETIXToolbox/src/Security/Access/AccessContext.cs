/*
 * Holds an access context name as its string Id.
 */
namespace ZENMETIX.Toolbox.Security.Access
{
    using ZENMETIX.Toolbox.Base;

    public class AccessContext : ObjectWithId<string>
    {
        public AccessContext(string context)
        {
            mId_ = context;
        }
    }
}
