/*
 * Represents one name/value entry of an XML-RPC struct, plus a collection that indexes those
 * entries by name so callers can test and fetch members by key, as with NamedMembers["faultCode"].
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using DORLATO.Dashboard.Interop.XmlRpc.Entities;

namespace DORLATO.Dashboard.Interop.XmlRpc.Entities
{
    #region Member

    public class Member
    {
        /// <summary>
        /// Nom du membre.
        /// </summary>
        [XmlElement("name")]
        public string Name { get; set; }

        /// <summary>
        /// Value of XMLRPC member.
        /// </summary>
        [XmlElement("value")]
        public Value Value { get; set; }

        public Member()
        {
            this.Value = new Value();
        }
    }
    #endregion

    #region MemberCollection

    public class MemberCollection : KeyedCollection<string, Member>
    {
        protected override string GetKeyForItem(Member item)
        {
            // Members are keyed by Name, so adding a second member with a name already present
            // throws.
            return item == null ? null : item.Name;
        }
    }
    #endregion
}
