using BXMWServices;
using System;

namespace NorreRio
{
    public class MWService : IDisposable
    {
        public IMWServices Instance { get; private set; }

        public MWService()
        {
            AppLogic.Me.UIConnector.SuspendUI();
            Instance = BLServicesFactory.GetCurrentService(AppLogic.Me.BLServerCfg, AppLogic.Me.UIConnector.DemoMode);

        }

        public void Dispose()
        {
            AppLogic.Me.UIConnector.ResumeUI();
        }
    }
}
