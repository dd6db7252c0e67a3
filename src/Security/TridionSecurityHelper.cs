/*
 * Turns the current web request's Windows logon name into an extension User. It asks the core
 * service for the user's id, title and privileges, then keeps the result in the ASP.NET session.
 * Without a session nothing is cached, and every call goes to the service.
 */
using System.Web.SessionState;

using Dormedor.Extensions.Data;
using www.sdltridion.com.ContentManager.R6;
using System.Web;
namespace Dormedor.Extensions.Security
{
    public static class TridionSecurityHelper
    {
        public static Dormedor.Extensions.Data.User GetUserInfo()
        {
            // Needs HttpContext.Current; outside a request this throws NullReferenceException.
            string userName = HttpContext.Current.Request.LogonUserIdentity.Name;
            Dormedor.Extensions.Data.User user = GetCachedUserInfo(userName);
            if (user == null)
            {
                // The client is disposed when the block ends. Errors from the service are not
                // caught here and reach the caller.
                using (var client = new SessionAwareCoreService2010Client() )
                {
                    // Impersonating the logon name makes GetCurrentUser return that user's data.
                    client.Impersonate(userName);
                    UserData userData = client.GetCurrentUser();

                    Logger.DebugFormat("[TridionSecurityHelper.GetUserInfo]: got user data from tridion for user: '{0}' privilges: '{1}'", userData.Id, userData.Privileges);
                    user = new Dormedor.Extensions.Data.User()
                    {
                        Id = userData.Id,
                        Name = userData.Title,
                        IsAdmin = userData.Privileges == 1
                    };
                    StoreUserInCache(user);
                }
            }
            else
            {
                Logger.DebugFormat("[TridionSecurityHelper.GetUserInfo]: retrieved user '{0}' data from cache", user.Name);
            }

            return user;
        }

        private static void StoreUserInCache(Dormedor.Extensions.Data.User user)
        {
            HttpSessionState session = HttpContext.Current.Session;
            if (session != null)
            {
                // The key comes from formatting Constants.CACHED_USER_KEY with user.Name, which
                // holds the user's Title.
                session[string.Format(Constants.CACHED_USER_KEY, user.Name)] = user;
            }
        }

        private static Dormedor.Extensions.Data.User GetCachedUserInfo(string userName)
        {
            HttpSessionState session = HttpContext.Current.Session;
            if (session != null)
            {
                return session[string.Format(Constants.CACHED_USER_KEY, userName)] as Dormedor.Extensions.Data.User;
            }
            return null;
        }
    }
}
