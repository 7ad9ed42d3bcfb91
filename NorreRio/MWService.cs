/*
 * Wraps a BLServicesFactory service and suspends the UI from construction until Dispose resumes
 * it, so it is used in using blocks.
 */
using BXMWServices;
using System;

namespace NorreRio
{
    public class MWService : IDisposable
    {
        public IMWServices Instance { get; private set; }

        public MWService()
        {
            Instance = BLServicesFactory.GetCurrentService(AppLogic.Me.BLServerCfg, AppLogic.Me.UIConnector.DemoMode);
            AppLogic.Me.UIConnector.SuspendUI();

        }

        public void Dispose()
        {
            AppLogic.Me.UIConnector.ResumeUI();
        }
    }
}
