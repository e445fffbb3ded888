using System.Xml.Serialization;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
  /// <summary>
  /// Holds information of a user account, the password is exposed as ASCII bytes
  /// </summary>
  public class UserAccount
  {
    private string username;
    /// <summary>
    /// Only this string holds the password; Password is computed from it on every read and written
    /// back into it.
    /// </summary>
    private string stringPassword;
    private int passwordType;

    /// <summary>
    /// Initializes a new instance of the <see cref="UserAccount"/> class.
    /// </summary>
    public UserAccount() {}

    /// <summary>
    /// Gets or sets the <see cref="Username"/> value
    /// </summary>
    /// <value>The username.</value>
    public string Username
    {
      get { return username; }
      set { username = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="StringPassword"/> value
    /// </summary>
    /// <value>The string password.</value>
    [XmlIgnore]
    public string StringPassword
    {
      // Kept out of XML so the password is serialized only once, as the byte array under Password.
      get { return stringPassword; }
      set { stringPassword = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="Password"/> value
    /// </summary>
    /// <value>The password.</value>
    public byte[] Password
    {
      get
      {
        if (StringPassword != null)
        {
          // ASCII encoding turns each non-ASCII character into '?', so such passwords do not
          // round-trip.
          return System.Text.Encoding.ASCII.GetBytes(StringPassword);
        }
        // A null string gives a null array, not an empty one.
        return null;
      }
      set
      {
        if (value != null)
        {
          // Bytes above 127 decode as '?', so an array that does not hold plain ASCII is changed
          // when stored.
          StringPassword = System.Text.Encoding.ASCII.GetString(value);
        }
        else
        {
          // Null clears the string, so Password then reads back as null.
          StringPassword = null;
        }
      }
    }

    /// <summary>
    /// How Password is given: the login status tells which type the device expects.
    /// </summary>
    public int PasswordType
    {
      get { return passwordType; }
      set { passwordType = value; }
    }
  }
}
