/*
 * ConsumptionOptions holds observable consumption settings for one connection through
 * NotifyObject. UsageOptions lays out one of them for each connection kind and each roaming
 * situation. Every setter hands its field, the new value and the property name as a string to
 * SetProperty, so that string must be kept in step with the property name.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.Usage
{
    public class ConsumptionOptions : NotifyObject
    {
        #region Private Members

        private int _initDay;
        private float _warningLevel;
        private float _maxConsumption;
        private UnitType _consumptionType;

        #endregion

        #region Public Properties

        public int InitDay
        {
            get 
            { 
                return _initDay; 
            }
            set 
            { 
                SetProperty("InitDay", ref _initDay, value);
            }
        }

        public float WarningLevel
        {
            get 
            { 
                return _warningLevel; 
            }
            set 
            { 
                SetProperty("WarningLevel", ref _warningLevel, value);
            }
        }

        public float MaxConsumption
        {
            get
            {
                return _maxConsumption;
            }
            set 
            {
                SetProperty("MaxConsumption", ref _maxConsumption, value);
            }
        }
        
        public UnitType ConsumptionType
        {
            get 
            { 
                return _consumptionType; 
            }
            set 
            { 
                SetProperty("ConsumptionType", ref _consumptionType, value); 
            }
        }
        #endregion
    }

    /// <summary>
    /// Adds no members; it only fixes the six-way layout, as in options.Abroad.Mobile.WarningLevel.
    /// </summary>
    public class UsageOptions : ConnectionsInfoByRoamingSituation<ConsumptionOptions>
    {        
    }
}
