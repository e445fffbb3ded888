namespace DORLATO.DashBoard.Core.BusinessEntities.ServicesBar
{
    /// <summary>
    /// Services bar command that opens Url in the browser. Written in XML as
    /// <c>&lt;Command xsi:type="NavigateCommand"&gt;&lt;Url&gt;…&lt;/Url&gt;&lt;/Command&gt;</c>.
    /// </summary>
    public class NavigateCommand : ServicesBarItemCommand
    {
        public NavigateCommand()
        {
            Type = ServicesBarItemCommandType.Navigate;
        }

        public string Url { get; set; }
    }
}
