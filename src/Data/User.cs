/*
 * Serializable user record in which Id and Name are data members while IsAdmin and FileNameId are
 * not, with FileNameId derived lazily from Id read as a TCM URI.
 */
using System.Runtime.Serialization;

using Tridion;

namespace Dormedor.Extensions.Data
{
    [DataContract()]
    public class User
    {
        private string m_FileNameId;

        #region Properties
        [DataMember]
        public string Id { get; set; }

        public string FileNameId
        {
            get{
                // Computed once and then kept, so a later change to Id leaves it as it was; for
                // example, Id "tcm:0-11-65552" gives "11".
                if (GenericExtensions.IsEmpty(m_FileNameId))
                {
                    m_FileNameId = new Tridion.ContentManager.TcmUri(this.Id).ItemId.ToString();
                }

                return m_FileNameId;
            }
        }

        [DataMember]
        public string Name { get; set; }

        public bool IsAdmin { get; set; }

        #endregion Properties
    }
}
