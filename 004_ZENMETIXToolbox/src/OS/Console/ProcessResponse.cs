/*
 * Holds a child process's exit code and captured stdout; Successful is true only for exit code 0.
 */
using System;

namespace ZENMETIX.Toolbox.OS.Console
{
    public class ProcessResponse
    {
        public ProcessResponse(int exitCode, string result)
        {
            ExitCode = exitCode;
            Result = result;
        }

        public bool Successful => ExitCode == 0;

        public int ExitCode { get; set; }
        public string Result { get; set; }

    }
}
