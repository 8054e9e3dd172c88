// Stand-in for the hospital system's sign-in (not part of this code): SignIn.axd copies HoCode,
// PHCode (or the alternate pharmacy unit CAPHOuCode), UserCode and UserName from its query string into
// the session. No password, no check.
using System.Web;
using System.Web.SessionState;

public class SignIn : IHttpHandler, IRequiresSessionState
{
    public bool IsReusable
    {
        get { return true; }
    }

    public void ProcessRequest(HttpContext context)
    {
        foreach (string key in new[] { "HoCode", "PHCode", "CAPHOuCode", "UserCode", "UserName" })
        {
            context.Session[key] = context.Request.QueryString[key];
        }
        context.Response.ContentType = "text/plain";
        context.Response.Write("Signed in as " + context.Request.QueryString["UserName"]);
    }
}
