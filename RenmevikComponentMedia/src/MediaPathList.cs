using System;
using System.Collections.Generic;
using Renmevik.Model.Session;

namespace Renmevik.Component.Media
{
	/// <summary>
	/// List of media paths and their media id.
	/// The media compnent can be initialized with a MediaPathList so all media of all sources
	/// are known simultaneously. 
	/// This helps 
	///  - to parallelize operations
	///  - to apply correctly multi-media information in composition mode 
	///  (such as aggregating the framerate of multiple medias)
	/// </summary>
	public class MediaPathList
	{
		// remote path = http path or lan?
		public static bool IsRemote(System.Uri uri)
		{
			// Only http and https count as remote; file or network-share paths return false.
			string scheme = uri.Scheme;
			if (scheme == MediaSchemes.HttpScheme || scheme == MediaSchemes.HttpsScheme)
				return true;
			
			return false;
        }
		
		public static bool IsRemote(string path)
		{
            // A relative or malformed path makes the Uri constructor throw; it is reported as not
            // remote.
            try
            {
			    System.Uri uri = new System.Uri(path);
			    return IsRemote(uri);
            }
            catch (Exception)
            {
                return false;
            }
        }

		// we store one arrays of media id and one array of media paths.
		// indicies in the arrays correspond.
		// we could alternatively use a list of MediaIdPathInfo, but then we would lose the access to the array
		// in a single array
		private readonly string[] m_ids;
		/// <summary>
		/// Parallel to m_ids: index i of both arrays describes the same media. Both are null
		/// together for a medialess list.
		/// </summary>
		private readonly string[] m_paths;

		// we probably don't want to allow these constructors, but we need them in the transition through the VideoPlayer
		private MediaPathList()
		{
			// Always throws, so no list can be built without stating its media.
			throw new MediaComponentException("MediaPathList only allowed with 1 or 2 media");
		}

        // constructs a medialess media path list
        public MediaPathList(int mediaCount)
        {
        	// only allow medialess media path list
	        if (mediaCount == 0)
	        {
		        m_ids = null;
		        m_paths = null;
	        }
	        else
	        {
		        // Any count other than 0 throws; media-bearing lists must use the path
		        // constructors.
		        throw new MediaComponentException("MediaPathList(int mediaCount) only allowed with 0 media");
	        }
        }

        // single media start
        public MediaPathList(string id, string singlePath)
        {
            m_ids = new string[1];
            m_paths = new string[1];

            m_ids[0]=id;
            m_paths[0]=singlePath;
        }
       
        // composition mode start
        public MediaPathList(string id0, string path0, string id1, string path1)
        {
            m_ids = new string[2];
            m_paths = new string[2];

            m_ids[0]=id0;
            m_ids[1]=id1;
            m_paths[0]=path0;
            m_paths[1]=path1;
        }
        
        public bool IsEqual(MediaPathList other)
		{
			// Compares paths only; ids are ignored. Throws if other is null.
			if (this.MediaCount != other.MediaCount)
				return false;

			for (int i = 0; i < this.MediaCount; ++i)
			{
				if (m_paths[i] != other.m_paths[i])
					return false;
			}
			return true;
		}

		public bool IsEqual(string path)
		{
			// Only valid for a single-media list; medialess or two-media lists throw.
			if (MediaCount != 1)
				throw new MediaComponentException("MediaPathList.IsEqual: this.MediaCount != 1");
			bool isEqual = (path == m_paths[0]);
			return isEqual;
		}

        // query 

		public int MediaCount
		{
			get
			{
				if (m_paths == null)
					return 0;
				// Always 0, 1 or 2 given the constructors.
				return m_paths.Length;
			}
		}

		public string GetId(int index)
		{
			// A medialess list throws for every index.
			if (m_ids == null || index < 0 || index >= m_ids.Length)
				throw new MediaComponentException("MediaPathList.GetId(): invalid index");
			return m_ids[index];
		}

		// index in
		// m_ids[], m_paths[]
		// throws if medialess or not a valid index
		public string GetPath(int index)
		{
			if (m_paths == null || index < 0 || index >= m_paths.Length)
				throw new MediaComponentException("MediaPathList.GetPath(): invalid index");
			return m_paths[index];
		}

		public bool IsMedialess
		{
			get
			{
				return m_paths == null;
			}
		}

		// opening any remote media is considered to be remote
		public bool IsAnyRemote
		{
			get
			{
				// A medialess list is never remote.
				if (MediaCount == 0)
					return false;
				for (int i = 0; i < MediaCount; ++i)
				{
					if (MediaPathList.IsRemote(m_paths[i]))
						return true;
				}
				return false;
			}
		}

		// is with buffer as restult of progressive download?
		public bool IsAnyBuffer
		{
			get
			{
				if (MediaCount == 0)
					return false;
				for (int i = 0; i < MediaCount; ++i)
				{
					if (MediaDescriptor.IsBuffer(m_paths[i]))
						return true;
				}
				return false;
			}
		}

		// one path is windows media
		public bool IsAnyWMV
		{
			get
			{
				// Unlike IsAnyRemote and IsAnyBuffer, a medialess list throws here instead of
				// returning false. A null path would throw on ToLower.
				if (MediaCount == 0)
					throw new MediaComponentException("MediaPathList.IsWMV: this.MediaCount == 0");
				for (int i = 0; i < MediaCount; ++i)
				{
					if (m_paths[i].ToLower().EndsWith(".wmv"))
						return true;
				}
				return false;
			}
		}

		public override string ToString()
		{
			if (IsMedialess)
				return "(medialess)";
			string str = String.Empty;
			for (int i = 0; i < MediaCount; ++i)
			{
				// Example output for two media: "[0]:a.mp4  [1]:[null]".
				str += String.Format("[{0}]:{1}", i, m_paths[i] != null ? m_paths[i] : "[null]");
				if (i < MediaCount-1)
					str += "  ";
			}
			return str;
		}
	}
}
