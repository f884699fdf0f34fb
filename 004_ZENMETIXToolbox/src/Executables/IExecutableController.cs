/*
 * Controls a process or service: start and stop, with or without a timeout, and report status.
 */
using System;

namespace ZENMETIX.Toolbox.Executables
{
    public interface IExecutableController
    {
        bool IsService();

        void Start();
        void Start(TimeSpan timeout);
        void Stop();
        void Stop(TimeSpan timeout);

        ExecutableStatus GetStatus();
    }
}
