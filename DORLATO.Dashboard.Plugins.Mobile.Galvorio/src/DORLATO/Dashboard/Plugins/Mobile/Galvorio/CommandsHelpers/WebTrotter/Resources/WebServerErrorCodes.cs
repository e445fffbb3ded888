namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Resources
{
    /// <summary>
    /// The answer of the router to a command that it carried out.
    /// </summary>
    internal static class WebServerErrorCodes
    {
        public const string OK = "OK";
    }
}
