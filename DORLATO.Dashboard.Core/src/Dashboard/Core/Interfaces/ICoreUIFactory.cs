/*
 * Exposes a UICultureHelper property and a method that creates one.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ICoreUIFactory
    {
        IUICultureHelper UICultureHelper { get; }
        IUICultureHelper CreateUICultureHelper();
    }
}
