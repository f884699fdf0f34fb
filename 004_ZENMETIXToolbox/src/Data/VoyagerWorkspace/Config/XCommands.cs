/*
 * Holds the command list that the Config attribute binds to the name cmd.
 */
using ConfigImport.Attributes;
using System.Collections.Generic;

namespace ZENMETIX.Toolbox.Data.VoyagerWorkspace.Config
{
   public class XCommands
   {
      [Config("cmd", true, true)]
      public List<XCommand> Commands { get; set; }
   }
}
