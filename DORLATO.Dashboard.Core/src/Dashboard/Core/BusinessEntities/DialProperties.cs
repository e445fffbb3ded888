namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Represent an acquisition of the RasPhonebookEntry structure, loaded from the
    /// Windows Connection Manager Phonebook
    /// </summary>
    public class DialProperties : Credentials
    {
        public string Domain { get; set; }

        public string PhoneNumber { get; set; }

        public string EntryName { get; set; }        
    }
}
