using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;

namespace DORLATO
{
    /// <summary>
    /// The operator, fallback flag and banners of one ads variant, set by its plug-in.
    /// </summary>
    internal sealed partial class AdsSupportService
    {
        public string GetOperatorCode() { return opCode; }

        public void SetOperatorCode(string value) { opCode = value; }

        public bool GetIsDefault() { return IsDefault; }

        public void SetIsDefault(bool value) { IsDefault = value; }

        public void SetUpdateInfo(AdsUpdateInfo value) { updateInfo = value; }

        /// <summary>
        /// Points each banner without an image at the image of its name among this assembly's
        /// resources (Resources/).
        /// </summary>
        public void Initialize()
        {
            if (updateInfo == null || updateInfo.Items == null)
            {
                return;
            }

            foreach (Advertisement item in updateInfo.Items)
            {
                if (string.IsNullOrEmpty(item.Image) && !string.IsNullOrEmpty(item.Name))
                {
                    item.Image = Resources.GetLinkedResourcePath("Resources", item.Name);
                }
            }
        }
    }

    /// <summary>
    /// The strings of this assembly are hidden behind numbers and are not decoded here: each
    /// lookup gives back the number it is given, as text.
    /// </summary>
    internal static class CallerVerifier
    {
        public static string GetString(int id)
        {
            return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
