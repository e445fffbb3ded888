/*
 * A factory yields a first-instance or single-instance helper; each helper reads the session user
 * name, shows or closes the app, and stops.
 */
using System;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface ISingleInstanceFactory
    {
        ISingleInstanceHelper CreateFirstInstanceHelper();
        ISingleInstanceHelper CreateSingleInstanceHelper();
    }

    public interface ISingleInstanceHelper
    {
        String GetSessionUserName();

        bool ShowApp();

        bool CloseApp();
    
        void Stop();
    }
}
