/*
 * Carries one page of playlist summaries for data-contract serialization, together with a total
 * count that nothing here ties to the array length. Assigning null to the list stores an empty
 * array instead, so the getter returns an empty array rather than null after any assignment.
 */
namespace Renmevik.Library.Web
{
   using System.Runtime.Serialization;
   using Library.Base;

   [DataContract]
   public class PlaylistInfoListPage
   {
      private PlayListBasicInfo[] m_playlistList;

      public PlaylistInfoListPage()
      {
         this.TotalCount = 0;
         this.PlaylistInfoList = new PlayListBasicInfo[0];
      }

      [DataMember]
      public PlayListBasicInfo[] PlaylistInfoList
      {
         get { return m_playlistList; }
         set
         {
            m_playlistList = value;
            if (m_playlistList == null)
            {
               m_playlistList = new PlayListBasicInfo[0];
            }
         }
      }

      [DataMember]
      public long TotalCount { get;  set; }
   }
}
