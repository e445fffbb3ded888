namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Kind of password a device asks for; it picks the name shown in the password windows.
    /// Read from XML settings by name (for example &lt;PasswordType&gt;Password&lt;/PasswordType&gt;).
    /// </summary>
    public enum PasswordType
    {
        Password = 0,
        Pin,
        Puk,
        Flash,
        Activation,
    }
}
