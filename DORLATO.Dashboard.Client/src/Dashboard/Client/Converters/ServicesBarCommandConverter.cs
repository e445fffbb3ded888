/*
 * Converts services-bar command objects into commands for WPF bindings, in one direction only. A
 * GUI item's own command is passed through, a plain item is mapped by its type to the
 * navigate-link, VPN or show command, and anything else yields null.
 */
using Gui = DORLATO.Dashboard.CoreUI.Commands.Gui;
using System;
using System.Globalization;
using System.Windows.Data;
using DORLATO.Dashboard.ClientCommands;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using DORLATO.Dashboard.CoreUI.Commands;

namespace DORLATO.Dashboard.Client.Converters
{
    internal class ServicesBarCommandConverter : IValueConverter
    {
        /// <summary>
        /// Maps a services-bar command to the routed command that executes it; command types
        /// without a mapping yield null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Client.BusinessEntities.GuiServicesBarItemCommand guiItemCommand = value as Client.BusinessEntities.GuiServicesBarItemCommand;
            // GUI commands already carry their own command object.
            if (guiItemCommand != null)
            {
                return guiItemCommand.Command;
            }

            ServicesBarItemCommand itemCommand = value as ServicesBarItemCommand;
            if (itemCommand != null)
            {
                // Each handled type returns at once, so there is no fall-through between cases.
                switch (itemCommand.Type)
                {
                    case ServicesBarItemCommandType.Link:
                        return Gui.NavigateLink;

                    case ServicesBarItemCommandType.Vpn:
                        return VpnCommands.ManageVpn;

                    case ServicesBarItemCommandType.Show:
                        return Gui.Show;
                }
            }

            // Reached for a null value, for any other value type, and for item types without a
            // case.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting a command back into a bar item is not supported, so calling this always
            // throws.
            throw new NotSupportedException();
        }
    }
}
