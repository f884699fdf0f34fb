/*
 * HTTP status codes by name; casting a member to int gives its number, for example PartialOK gives
 * 206.
 */
namespace ZENMETIX.Toolbox.Web.Http
{
    public enum HttpCode
    {
        WriteContinue = 100,
        SwitchingProtocols = 101,
        OK = 200,
        PartialOK = 206,
        MovedPermanent = 301,
        MovedTemporarily = 302,
        SeeOther = 303,
        TemporaryRedirect = 307,
        BadRequest = 400,
        Forbidden = 403,
        NotFound = 404,
        InternalServerError = 500,
        NotImplemented = 501
    }
}
