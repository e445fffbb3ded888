/*
 * Keeps a name-keyed catalog of theme resource dictionaries and swaps them into the application's
 * resources when the current theme changes. AddTheme registers entries, and SelectTheme sets the
 * current theme, falling back through GetThemeOrDefault. The resulting change event is marshalled
 * to the UI thread, where the new theme's dictionary is loaded on first use and installed before
 * the old one is taken out.
 */
using System;
using System.Windows;
using DORLATO.Dashboard.Client.BusinessEntities;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.CoreUI.Helpers;

namespace DORLATO.Dashboard.Client.Helpers
{
    public class ThemesHelper : NotifyObject
    {
        ///////		Public members

        public ThemesInfo ThemesInfo { get; private set; }

        public ThemesHelper()
        {
            // The handler is attached once here, so every later assignment to CurrentTheme,
            // whether from SelectTheme or elsewhere, triggers the resource swap.
            this.ThemesInfo = new ThemesInfo();
            this.ThemesInfo.CurrentThemeChanges += this.ThemesInfo_CurrentThemeChanges;
        }



        public void SelectTheme(string name)
        {
            this.ThemesInfo.CurrentTheme = GetThemeOrDefault(name);
        }

        public ThemeInfo GetThemeOrDefault(string name)
        {
            ThemeInfo themeInfo;
            // An exact name match wins; otherwise the loop below picks a fallback.
            if (this.ThemesInfo.Themes.TryGetValue(name, out themeInfo))
                return themeInfo;

            themeInfo = null;
            // Takes the first enumerated theme, and any theme flagged as default replaces it, so
            // the last default seen wins. For example, with A (not default) and B (default), B is
            // returned. With no themes, null is returned.
            foreach (var pair in this.ThemesInfo.Themes)
            {
                if (themeInfo == null || pair.Value.IsDefaultTheme)
                    themeInfo = pair.Value;
            }

            return themeInfo;
        }

        public void AddTheme(string name, string path, bool isDefaultTheme = false)
        {
            try
            {
                // The path is parsed as a relative URI, which Application.LoadComponent later
                // resolves.
                ThemeInfo themeInfo = new ThemeInfo
                                      {
                                          Name = name,
                                          Uri = new Uri(path, UriKind.Relative),
                                          IsDefaultTheme = isDefaultTheme
                                      };

                this.ThemesInfo.Themes.Add(name, themeInfo);
            }
            catch (Exception ex)
            {                
                // Any exception while building the URI or adding the entry is logged and
                // swallowed, so the theme is simply not registered.
                TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.Gui, ex);
            }            
        }


        private void ThemesInfo_CurrentThemeChanges(object sender, ElementChangedEventArgs<ThemeInfo> e)
        {
            UIInvoker.InvokeInApp(()=>ChangeTheme(e));
        }

        ///////		Internal methods

        private void ChangeTheme(ElementChangedEventArgs<ThemeInfo> e)
        {
            // The new theme is installed before the old one is removed, so the application is not
            // left without theme resources in between.
            UpdateTheme(e.New);
            RemoveTheme(e.Old);
        }


        private void RemoveTheme(ThemeInfo themeInfo)
        {
            if (themeInfo == null || themeInfo.ResourceDictionary == null || Application.Current.Resources == null)
                return;

            // Mirrors UpdateTheme: a dictionary that was installed as the root Resources is
            // detached by clearing Resources, and a merged one is removed from MergedDictionaries.
            if (Application.Current.Resources == themeInfo.ResourceDictionary)
                Application.Current.Resources = null;
            else
                Application.Current.Resources.MergedDictionaries.Remove(themeInfo.ResourceDictionary);
        }

        private void UpdateTheme(ThemeInfo themeInfo)
        {
            if (themeInfo == null)
                return;

            // The loaded dictionary is cached on the ThemeInfo, so switching back to this theme
            // reuses it instead of loading it again.
            if (themeInfo.ResourceDictionary == null)
                themeInfo.ResourceDictionary = Application.LoadComponent(themeInfo.Uri) as ResourceDictionary;

            if (Application.Current.Resources == null)
                Application.Current.Resources = themeInfo.ResourceDictionary;
            else
                Application.Current.Resources.MergedDictionaries.Add(themeInfo.ResourceDictionary);
        }
    }
}
