/*
 * Configuration lifecycle: initialize, destroy, check availability, and list validation messages.
 */
using System.Collections.Generic;

namespace ZENMETIX.Toolbox.WebManager.Configuration
{
    public interface IApplicationConfiguration
    {
        void Initialize();
        void Destroy();

        bool IsAvailable();
        IList<string> Validate();
    }
}
