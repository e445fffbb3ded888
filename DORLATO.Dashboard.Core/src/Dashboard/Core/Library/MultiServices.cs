/*
 * A composite service that starts, suspends and stops each of its registered child services
 * whenever it is started, suspended or stopped itself. The children run either one after another
 * or through a parallel actions loop, depending on ParallelActions. Register builds each child
 * with its parameterless constructor.
 */
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using Factory = DORLATO.DashBoard.Core.Factory;


namespace DORLATO.Dashboard.Core.Library
{
    public class MultiServices : MinimalService
    {
        public IThreadSafeList<IService> Services { get; private set; }
        public bool ParallelActions { get; set; }

        public override string FriendlyName
        {
            get { return "MultiServices"; }
        }

        public MultiServices()
        {
            Services = Factory.Instance.Lists.CreateThreadSafeList<IService>(false, false);
        }

        /// <summary>
        /// Each call adds a new instance, so registering the same type twice gives two separate
        /// services.
        /// </summary>
        public void Register<T>()
            where T : MinimalService, new()
        {
            T service = new T();
            Services.Add(service);
        }

        /// <summary>
        /// Children are started before the base handler runs, and suspend and stop keep that same
        /// order.
        /// </summary>
        protected override void OnStarted()
        {
            ForAllServices(delegate(IService service)
            {
                service.Start();
            });
            base.OnStarted();
        }

        protected override void OnSuspended()
        {
            ForAllServices(delegate(IService service)
            {
                service.Suspend();
            });
            base.OnSuspended();
        }

        protected override void OnStopped()
        {
            ForAllServices(delegate(IService service)
            {
                service.Stop();
            });
            base.OnStopped();
        }

        /// <summary>
        /// With ParallelActions set, the action runs over Services through an actions loop;
        /// otherwise it runs in list order on the calling path.
        /// </summary>
        private void ForAllServices(Common.Procedure<IService> action)
        {
            if (ParallelActions)
            {
                IActionsLoop actionsLoop = Factory.Instance.Helpers.CreateActionsLoop();
                actionsLoop.ParallelForEach(Services, action, false);
            }
            else
                Services.ForEach(action);
        }
    }
}
