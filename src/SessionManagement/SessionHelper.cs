/*
 * Keeps the signed-in user and admin in the ASP.NET session under fixed keys; a getter returns
 * null when nothing, or another type, is stored.
 */
using System.Web;
using DATAMODEL;

namespace DalviDor.SessionManagement
{
    public static class SessionHelper
    {
        public static USER UserSession
        {
            get { return HttpContext.Current.Session["UserSession"] as USER; }
            set { HttpContext.Current.Session["UserSession"] = value; }
        }

        public static USER AdminSession
        {
            get { return HttpContext.Current.Session["AdminSession"] as USER; }
            set { HttpContext.Current.Session["AdminSession"] = value; }
        }

        public static void ResetSession()
        {
            // Clear empties the values at once for the rest of this request, and Abandon ends the
            // session after the request.
            HttpContext.Current.Session.Clear();
            HttpContext.Current.Session.Abandon();
        }
    }
}
