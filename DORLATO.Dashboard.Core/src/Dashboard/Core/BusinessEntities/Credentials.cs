/*
 * Holds a user name and password as plain settable properties to satisfy ICredential.
 */
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class Credentials : ICredential
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
