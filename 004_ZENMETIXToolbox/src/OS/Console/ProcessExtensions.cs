/*
 * Runs console programs with no window and stdout redirected, through thin wrappers over
 * System.Diagnostics.Process, plus helpers that join arguments, list processes and kill a process
 * by name. Exec and Execute block until the child exits and return all of its stdout; Execute also
 * returns the exit code inside a ProcessResponse. Start returns as soon as the child is launched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace ZENMETIX.Toolbox.OS.Console
{
    public static class ParameterList
    {
        /// <summary>
        /// Joins the items with single spaces and adds no quoting, so an item holding a space
        /// becomes several arguments: {"-a","b c"} gives "-a b c". A null list gives "".
        /// </summary>
        public static string Generate(IEnumerable<string> parameters)
        {
            StringBuilder sb = new StringBuilder();

            if (parameters != null)
            {
                foreach (var p in parameters)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(" ");
                    }
                    sb.Append(p);
                }
            }
            return sb.ToString();
        }
    }
    public static class Process
    {
        public static string Exec(string file, string parameters)
        {
            // UseShellExecute must be false, or Process.Start refuses the output redirection.
            ProcessStartInfo psi = new ProcessStartInfo(file, parameters)
            {
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };

            using System.Diagnostics.Process p = new System.Diagnostics.Process() { StartInfo = psi };

            p.Start();

            // Stdout is read to the end before WaitForExit; otherwise a child that fills the pipe
            // would block while this side waits for it to exit.
            var r = p.StandardOutput.ReadToEnd();
            
            p.WaitForExit();

            return r;
        }

        public static void Start(string file, string parameters)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, parameters)
            {
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };

            // The process object is neither disposed nor returned, so the caller gets no handle to
            // the child.
            System.Diagnostics.Process p = new System.Diagnostics.Process() { StartInfo = psi };

            p.Start();
            // Starts asynchronous reading of the redirected output so the child does not stall on
            // a full pipe; no OutputDataReceived handler is attached here.
            p.BeginOutputReadLine();
        }

        public static ProcessResponse Execute(string file, string parameters)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, parameters)
            {
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };

            using System.Diagnostics.Process p = new System.Diagnostics.Process() { StartInfo = psi };

            p.Start();

            var r = p.StandardOutput.ReadToEnd();

            p.WaitForExit();

            // ExitCode is read after WaitForExit, the point from which it is available.
            return new ProcessResponse(p.ExitCode, r);
        }

        public static List<System.Diagnostics.Process> GetProcesses()
        {
            return new List<System.Diagnostics.Process>(System.Diagnostics.Process.GetProcesses());
        }

        public static void Kill(String procName)
        {
            var processes = System.Diagnostics.Process.GetProcessesByName(procName);

            // Only the first process with that name is killed, even when several match.
            if (processes.Any())
            {
                processes[0].Kill();
            }
        }
    }
}
