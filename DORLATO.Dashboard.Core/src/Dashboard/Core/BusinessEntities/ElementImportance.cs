namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// How early an exported plug-in is loaded: ElementImportanceSorter puts the higher values
    /// first. Low is what a type found without an ExportedPluginAttribute gets.
    /// </summary>
    public enum ElementImportance
    {
        Low
    }
}
