/*
 * Holds the window transparency setting as a change-notifying property, with one shared instance
 * created by the static constructor; AllowsTransparency starts as true.
 */
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.UI.Windows
{
    public class WindowStyleInfo : NotifyObject
    {
        private static readonly WindowStyleInfo _instance;
        static WindowStyleInfo()
        {
            _instance = new WindowStyleInfo();
        }

        public static WindowStyleInfo Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// The public constructor still allows separate instances besides the shared one.
        /// </summary>
        public WindowStyleInfo()
        {
            AllowsTransparency = true;
        }

        private bool _allowsTransparency;
        public bool AllowsTransparency
        {
            get
            {
                return this._allowsTransparency;
            }
            set
            {
                this.SetProperty("AllowsTransparency", ref this._allowsTransparency, value);
            }
        }

    }
}
