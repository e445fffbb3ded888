/*
 * Decides whether a setting needs changing by comparing the stored value with the wanted one, then
 * writes it or, for a null value, deletes it.
 */
using System;

namespace DORLATO.DashBoard.Optimizer
{
    internal class SettingsUpdaterService<T>
    {
        public IValueConverter<T> Converter { get; set; }
        public ISettingsPersistanceService<T> Helper { get; set; }

        public bool CanChange(Setting<T> setting, out T oldValue)
        {
            oldValue = Helper.Read(setting);

            // When nothing is stored, a change is needed only if a value is wanted; null over null
            // is left alone.
            if (oldValue == null)
            {
                if (setting.Value == null)
                    return false;
                else
                    return true;
            }

            return !Converter.AreEqual(oldValue, setting.Value);
        }

        public PersistanceAction Change(Setting<T> setting)
        {
            if (setting.Value == null)
            {
                Helper.Delete(setting);
                return PersistanceAction.Delete;
            }

            Helper.Write(setting);
            return PersistanceAction.Set;
        }
    }
}
