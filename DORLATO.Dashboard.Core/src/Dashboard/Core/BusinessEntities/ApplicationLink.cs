namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// A tool offered to the user: a label read from the resources for the current culture, and
    /// the link (a file, a control panel applet or a folder) that is launched.
    /// </summary>
    public class ApplicationLink
    {
        public CultureAwareLabel Name { get; set; }

        public string Link { get; set; }
    }
}
