/*
 * Starts a Windows service behind a modal wait window. RunService gives waitControl the service
 * name and a step iterator, then shows the window modally. The iterator yields each step from
 * WindowsServicesHelper, stops early once the window is closed, and closes the window when it is
 * done. WindowsServicesHelper must be set before either public method is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.UI.Windows
{
    /// <summary>
    /// Interaction logic for ServiceWindow.xaml
    /// </summary>
    public partial class ServiceWindow : BaseWindow
    {
        public ServiceWindow()
        {
            InitializeComponent();
        }

        public IWindowsServicesHelper WindowsServicesHelper { get; set; }

        public bool IsServiceRuning(string serviceName)
        {
            return this.WindowsServicesHelper.IsReady(serviceName);
        }

        public void RunService(string serviceName)
        {
            this.waitControl.Handle(serviceName, RunServiceImpl);
            this.ShowModal();
        }

        /// <summary>
        /// This is a lazy iterator, so nothing runs until waitControl enumerates it.
        /// </summary>
        private IEnumerable<ServiceRunStep> RunServiceImpl(string serviceName)
        {
            foreach (var step in this.WindowsServicesHelper.RunService(serviceName))
            {
                if (this.IsClosed)
                {
                    break;
                }

                yield return step;
            }

            this.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            this.waitControl.IsClosed = true;
        }
    }
}
