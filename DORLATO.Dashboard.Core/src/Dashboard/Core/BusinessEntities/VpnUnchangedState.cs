namespace DORLATO.Dashboard.Core.BusinessEntities
{
  //summary	
  //	Describes the state of the VPN connection.
  //	
  public class VpnUnchangedState
  {
    /// <summary>
    /// Connection state this record describes, paired with whether to react to it.
    /// </summary>
    public ConnectionState State { get; set; }

    //value	
    //	If true, the application reacts automatically.
    //
    public bool DoAutomaticReaction { get; set; }
  }
}
