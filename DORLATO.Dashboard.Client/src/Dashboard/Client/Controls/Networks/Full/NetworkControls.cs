namespace DORLATO.Dashboard.Client.Controls.Networks.Full
{
    /// <summary>
    /// The Wi-Fi control of the Full view's networks panel; it is the Light view's one.
    /// </summary>
    public class WifiControl : Light.WifiControl
    {
    }

    /// <summary>
    /// The mobile control of the Full view's networks panel; it is the Light view's one.
    /// </summary>
    public class MobileControl : Light.MobileControl
    {
    }
}
