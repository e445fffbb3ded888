/*
 * Picks the value a services-bar item passes as its command parameter, one way only. A GUI command
 * gives its Parameter directly. A Show command gives the Element inside its ShowCommandParameter,
 * or null when the parameter is of another type, since the break falls through to the final
 * return. Any other command type gives its raw Parameter, and any other value gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;

namespace DORLATO.Dashboard.Client.Converters
{
    internal class ServicesBarCommandParameterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Client.BusinessEntities.GuiServicesBarItemCommand guiItemCommand = value as Client.BusinessEntities.GuiServicesBarItemCommand;
            if (guiItemCommand != null)
            {
                return guiItemCommand.Parameter;
            }

            ServicesBarItemCommand itemCommand = value as ServicesBarItemCommand;
            if (itemCommand != null)
            {
                switch (itemCommand.Type)
                {
                    case ServicesBarItemCommandType.Show:
                        var showCommandParameter = itemCommand.Parameter as ShowCommandParameter;
                        if (showCommandParameter != null)
                        {
                            return showCommandParameter.Element;
                        }
                        break;
                    default:
                        return itemCommand.Parameter;
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
