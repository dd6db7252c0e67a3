// Stand-in for the content manager's API: only what this project calls of its URI type.
using System;
using System.Text.RegularExpressions;

namespace Tridion.ContentManager
{
    /// <summary>
    /// A TCM URI such as "tcm:0-12-65552": publication, item, optional type and version.
    /// </summary>
    public class TcmUri
    {
        private static readonly Regex m_Pattern = new Regex(@"^tcm:(\d+)-(\d+)(-\d+)?(-v\d+)?$", RegexOptions.IgnoreCase);

        public TcmUri(string uri)
        {
            Match match = m_Pattern.Match(uri ?? string.Empty);
            if (!match.Success)
                throw new ArgumentException(string.Format("'{0}' is not a TCM URI", uri), "uri");
            ItemId = int.Parse(match.Groups[2].Value);
        }

        public int ItemId { get; private set; }
    }
}
