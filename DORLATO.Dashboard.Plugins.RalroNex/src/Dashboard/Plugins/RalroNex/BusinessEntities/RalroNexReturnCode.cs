/*
 * Return codes compared against RalroNexResult.ReturnCode: zero is success, 1 means internet
 * access is already available, and negative values are failures. For the connectivity check, zero
 * means a login page was found.
 */
namespace DORLATO.Dashboard.Plugins.RalroNex.BusinessEntities
{
    public enum RalroNexReturnCode
    {
        AUTH_ERROR_NONE = 0,
        AUTH_ERROR_ALREADY_CONNECTED = 1,
        AUTH_ERROR_LOGIN = -1,
        AUTH_ERROR_RADIUS_SERVER = -2,
        AUTH_ERROR_HTTP_REQUEST = -3,
        AUTH_ERROR_POST_REQUEST = -4,
        AUTH_ERROR_HTTP_REQUEST_TIMEOUT = -6,
        AUTH_ERROR_UNEXPECTED_RESPONSE = -11,
        AUTH_ERROR_NETADMIN = -12,
        AUTH_ERROR_INTERNAL_GW = -13,
        AUTH_UNEXPECTED_RESP_CODE = -15,
        AUTH_ERROR_LOGOFF_URL_MISSING = -16,
        AUTH_ERROR_USERNAME_INVALID = -17,
        AUTH_ERROR_REDIRECT_AUTHENTICATE = -18,
        AUTH_ERROR_HTTP_REQUEST_DNS = -19,
        CANUSEWIFI_ERROR = -20,
    }
}
