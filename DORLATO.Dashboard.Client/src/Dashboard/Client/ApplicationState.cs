/*
 * Names the application's lifecycle stages, from none through loaded to closing.
 */
namespace DORLATO.Dashboard.Client
{
    public enum ApplicationState
    {
        None,
        Initializing,
        Loaded,
        AskingClose,
        Closing
    }
}
