using System;
using Bentley.MstnPlatformNET;

namespace TELREBEX
{
    /// <summary>
    /// The add-in that MicroStation loads; its keyins are in commands.xml and KeyinCommands.
    /// </summary>
    [AddIn(MdlTaskID = "TELREBEX")]
    internal sealed class TELREBEXAddIn : AddIn
    {
        private TELREBEXAddIn(IntPtr mdlDesc) : base(mdlDesc)
        {
        }

        protected override int Run(string[] commandLine)
        {
            return 0;
        }
    }
}
