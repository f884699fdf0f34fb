/*
 * Declares an attribute with no data; without AttributeUsage it fits any target.
 */
namespace ZENMETIX.Toolbox.Data.Injection
{
    using System;

    public class InjectionAttribute : Attribute
    {
        public InjectionAttribute()
        {
        }
    }
}
