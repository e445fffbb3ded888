/*
 * Modal window that starts a Windows service and shows its progress. RunService gives waitControl
 * a step generator and then blocks in ShowModal. The generator yields each step reported by
 * WindowsServicesVerifier, stops early once the window is closed, and closes the window itself
 * when the steps run out. OnClosed sets waitControl.IsClosed so the wait control also learns that
 * the window is gone.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Client.PrerequistesVerifier;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// Interaction logic for ServiceWindow.xaml
    /// </summary>
    public partial class ServiceWindow : BaseWindow
    {
        public static readonly DependencyProperty TaskManagerProperty = DependencyProperty.Register("TaskManager", typeof(ITaskManager), typeof(ServiceWindow), new UIPropertyMetadata(null));
        
        public ServiceWindow():
            base()
        {
            InitializeComponent();
        }

        public IProcessHelper ProcessHelper
        {
            get;set;
        }

        public bool IsServiceRuning(string serviceName)
        {          
            // The status comes from a controller created for this call only. ServiceController
            // throws on Status access when no service has this name.
            ServiceController service = new ServiceController(serviceName);
            return service.Status == ServiceControllerStatus.Running;
        }
        public void RunService(string serviceName)
        {
            waitControl.Handle(serviceName, serviceName2 => RunServiceImpl(serviceName2));
            ShowModal();
        }

        private IEnumerable<string> RunServiceImpl(string serviceName)
        {
            // IsClosed is checked before each step is yielded. Closing the window therefore
            // cancels the run, and no further steps are pulled.
            foreach (string step in WindowsServicesVerifier.RunService(serviceName))
            {
                if (IsClosed)
                    break;
                yield return step;
            }
            // Close goes through BaseWindow.Invoke and is skipped if the user already closed the
            // window.
            if (!IsClosed)
                BaseWindow.Invoke(Close);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            waitControl.IsClosed = true;
        }

    }
}
