/*
 * Bindable, XML-serializable description of one services bar entry: label, tooltip, style, enabled
 * flag, view availability and an attached command. Scalar settings are XML attributes, while
 * Command, which has no attribute, is written as a child element. Every setter passes its property
 * name to SetProperty. Clone gives a copy whose Command is a separate clone, so editing the copy's
 * command leaves the original untouched.
 */
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities.ServicesBar
{
    public class ServicesBarItem : NotifyObject, ICloneable<ServicesBarItem>
    {
        private ServicesBarItemStyle _style;
        private string _toolTip;
        private string _label;
        private bool _isEnabled;
        private ServicesBarItemCommand _command;
        private bool _availableOnFullView;
        private bool _availableOnLightView;
        private bool _hideWhenNotAvailable;

        #region Properties

        [XmlAttribute]
        public ServicesBarItemStyle Style
        {
            get { return _style; }
            set { SetProperty("Style", ref _style, value); }
        }

        [XmlAttribute]
        public string ToolTip
        {
            get { return _toolTip; }
            set { SetProperty("ToolTip", ref _toolTip, value); }
        }

        [XmlAttribute]
        public string Label
        {
            get { return _label; }
            set { SetProperty("Label", ref _label, value); }
        }

        [XmlAttribute]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty("IsEnabled", ref _isEnabled, value); }
        }

        public ServicesBarItemCommand Command
        {
            get { return _command; }
            set { SetProperty("Command", ref _command, value); }
        }

        [XmlAttribute]
        public bool AvailableOnFullView
        {
            get { return _availableOnFullView; }
            set { SetProperty("AvailableOnFullView", ref _availableOnFullView, value); }
        }

        [XmlAttribute]
        public bool AvailableOnLightView
        {
            get { return _availableOnLightView; }
            set { SetProperty("AvailableOnLightView", ref _availableOnLightView, value); }
        }

        [XmlAttribute]
        public bool HideWhenNotAvailable
        {
            get { return _hideWhenNotAvailable; }
            set { SetProperty("HideWhenNotAvailable", ref _hideWhenNotAvailable, value); }
        }

        #endregion

        /// <summary>
        /// Enabled and available in both views by default, while HideWhenNotAvailable stays false;
        /// on reading, XmlSerializer overrides only the values whose attributes are present.
        /// </summary>
        public ServicesBarItem()
        {
            IsEnabled = true;
            AvailableOnFullView = true;
            AvailableOnLightView = true;
        }

        public ServicesBarItem Clone()
        {
            // MemberwiseClone copies the string, bool and enum fields directly but would share the
            // Command reference, which the next step replaces.
            var copy = (ServicesBarItem)MemberwiseClone();
            // A null Command stays null instead of being cloned.
            if (copy.Command != null)
                copy.Command = Command.Clone();
            return copy;
        }
    }
}
