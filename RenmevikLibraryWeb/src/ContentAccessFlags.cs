namespace Renmevik.Library.Web
{
   using Library.Base;
   using System;
   using Library.Common;

   /// <summary>
   /// Hold infos about content access restriction for a given identifier.
   /// </summary>
   [Flags]
   public enum ContentAccessFlags
   {
      /// <summary>
      /// Flags may be combined; CONTENT_EXISTS | HAS_READ_ACCESS_RIGHT equals 3.
      /// </summary>
      NONE = 0x00,
      CONTENT_EXISTS = 0x01,
      HAS_READ_ACCESS_RIGHT = 0x02,
      /// <summary>
      /// Readable content: it exists and the user has the right to read it.
      /// </summary>
      Read = CONTENT_EXISTS | HAS_READ_ACCESS_RIGHT
   }
}
