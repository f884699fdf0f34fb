using System;
using System.Collections.Generic;
using System.Linq;
using ConfigImport.Attributes;

namespace ConfigImport {
    /// <summary>
    /// The interface to implement by componente configurators. This is
    /// useful for configurators that has to fulfill different configs from
    /// different parts, e.g. BIOS, SMM Handler, exc. needs for a board.
    /// </summary>
    public interface IConfigImport {
        /// <summary>
        /// A config import is depend on the specific workspace type. For this ne name should be presented.
        /// </summary>
        string GuiName { get; }
        /// <summary>
        /// This is one of the most important funktions. The main Import/Export Workspace Confit interface
        /// used to load a board spedific components.
        /// </summary>
        /// <param name="workspacePath">The path to the workspace. Used as root for all paths listet below.</param>
        /// <param name="validate">If true, some checks are made</param>
        /// <returns></returns>
        Dictionary<Type, List<object>> LoadComponentConfigs(string workspacePath, bool validate);
    }
}
