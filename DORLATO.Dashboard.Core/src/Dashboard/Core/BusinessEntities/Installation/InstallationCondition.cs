/*
 * Pairs a comparison, Operator and Value, both XML attributes, with an InstallationAction. Because
 * Action has no XmlAttribute, XmlSerializer writes it as a child element. Each setter passes its
 * property name to NotifyObject.SetProperty.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [Serializable, XmlType("Condition")]
    public class InstallationCondition : NotifyObject
    {
        private InstallationAction _action;
        private InstallationConditionOperator _operator;
        private string _value;

        #region Properties

        [XmlAttribute]
        public string Value
        {
            get { return _value; }
            set { SetProperty("Value", ref _value, value); }
        }

        [XmlAttribute]
        public InstallationConditionOperator Operator
        {
            get { return _operator; }
            set { SetProperty("Operator", ref _operator, value); }
        }

        public InstallationAction Action
        {
            get { return _action; }
            set { SetProperty("Action", ref _action, value); }
        }
        #endregion

        /// <summary>
        /// Operator starts as Equal, so a condition whose XML omits the Operator attribute compares
        /// for equality.
        /// </summary>
        public InstallationCondition()
        {
            Operator = InstallationConditionOperator.Equal;
        }
    }
}
