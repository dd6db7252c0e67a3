// Stand-in for the content manager's user service: it answers from the users listed in the
// application's appSettings, as <add key="user:LOGIN" value="TCM URI,privileges" /> (1 is an administrator).
using System;
using System.Configuration;

namespace www.sdltridion.com.ContentManager.R6
{
    public class UserData
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public int Privileges { get; set; }
    }

    public class SessionAwareCoreService2010Client : IDisposable
    {
        private string m_Login;

        public void Impersonate(string userName)
        {
            m_Login = userName;
        }

        public UserData GetCurrentUser()
        {
            string entry = ConfigurationManager.AppSettings["user:" + m_Login];
            if (entry == null)
                throw new InvalidOperationException(string.Format("Unknown user '{0}'", m_Login));
            string[] parts = entry.Split(',');
            return new UserData { Id = parts[0].Trim(), Title = m_Login, Privileges = int.Parse(parts[1]) };
        }

        public void Dispose()
        {
        }
    }
}
