/*
 * Declares an abstract class with no members of its own.
 */
namespace ZENMETIX.Toolbox.Security.Access.Loader
{
    using ZENMETIX.Toolbox.Base;

    public abstract class AccessRuleLoaderBase : ObjectBaseSimple
    {       
    }
}
