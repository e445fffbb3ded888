/*
 * Names the SMS panel views: read, write, phone book.
 */
namespace DORLATO.DashBoard.Client
{
    public enum SmsControlView
    {
        ReadSms,
        WriteSms,
        PhoneBook
    }
}
