/*
 * Holds one page of static playlist items for data-contract serialization, plus a match count that
 * is set independently of the array. The list setter replaces a null assignment with an empty
 * array, so code reading the property after construction or any assignment gets an empty array
 * rather than null.
 */
namespace Renmevik.Library.Web
{
   using System.Runtime.Serialization;
   using Library.Base;

   [DataContract]
   public class PlaylistItemListPage
   {
      private StaticPlaylistItemBasic[] m_playlistItemList;

      public PlaylistItemListPage()
      {
         this.TotalMatchCount = 0;
         this.PlaylistItemList = new StaticPlaylistItemBasic[0];
      }

      [DataMember]
      public StaticPlaylistItemBasic[] PlaylistItemList
      {
         get { return m_playlistItemList; }
         set
         {
            m_playlistItemList = value;
            if (m_playlistItemList == null)
            {
               m_playlistItemList = new StaticPlaylistItemBasic[0];
            }
         }
      }

      [DataMember]
      public long TotalMatchCount { get; set; }
   }
}
