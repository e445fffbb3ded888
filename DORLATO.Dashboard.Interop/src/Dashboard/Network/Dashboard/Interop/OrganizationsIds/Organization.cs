/*
 * Holds an organization's name and its id strings in a form XmlSerializer can read and write.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Interop.OrganizationsIds
{
    public class Organization : INamedElement
    {
        private readonly List<string> m_Ids;

        private string m_Name;

        public Organization()
        {
            m_Ids = new List<string>();
        }

        [XmlAttribute]
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
            }
        }

        /// <summary>
        /// The getter-only list is created in the constructor and is never null; deserialization
        /// fills this same instance in place, one Id element per entry.
        /// </summary>
        [XmlArrayItem("Id")]
        public List<string> Ids
        {
            get { return m_Ids; }
        }
    }
}
