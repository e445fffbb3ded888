/*
 * Gathers the application's factories behind settable properties, so one object gives access to
 * the helper, admin, client, library, list, window, authenticator, single-instance, message-box
 * and core UI factories. It also carries two configuration path strings and read-only user
 * settings.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;

    public interface IFactory
    {
        IHelpersFactory Helpers { get; set; }

        IAdminHelpersFactory AdminHelpers { get; set; }

        /// <summary>
        /// Has the same type as AdminHelpers, so either slot accepts the same kind of factory.
        /// </summary>
        IAdminHelpersFactory AdminProxyHelpers { get; set; }

        ISpecificHelpersFactory SpecificHelpers { get; set; }

        IClientFactory Client { get; set; }

        ILibraryFactory Library { get; set; }

        IListsFactory Lists { get; set; }

        IWindowsFactory WindowsFactory { get; set; }

        IAuthenticatorFactory Authenticator { get; set; }

        ISingleInstanceFactory SingleInstance { get; set; }

        IMsgBoxFactory MsgBoxFactory { get; set; }

        ICoreUIFactory CoreUI { get; set; }

        string LocalUserConfigurationPath { get; set; }

        string AllUsersConfigurationPath { get; set; }

        UserSettings UserSettings { get; }
    }
}
