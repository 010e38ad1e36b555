/*
 * Supplies character descriptors for text drawing and rasterises missing glyphs into font atlases
 * on a background thread. RequestCharDescriptors returns the descriptors that are already drawn
 * and uploaded, queues new printable characters and signals the thread. The thread drains the
 * queue into the atlases, adding atlases when they fill. UpdateTextures uploads dirty atlases and
 * collects their ids. One lock guards the map and the queue; a second keeps drawing and uploading
 * apart.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Renmevik.Component.MonoDroidMedia.Classic;
using Android.Opengl;
using Android.Graphics;
using Renmevik.Common;
using Renmevik.Math;

namespace Renmevik.Component.MonoDroidMedia.Glx
{

	public class GlFontManager : DisposableObject
	{
		//
		// Construction
		//
		public GlFontManager()
		{
			m_charDescriptorMap		= new Dictionary<int, CharDescriptor> ();
			m_missingCharDescriptors= new List<CharDescriptor> ();
			m_fontAtlases			= new List<GlFontAtlas> ();
		}

		protected override void DisposeDerived()
		{
			for (int i = 0; i < m_fontAtlases.Count; i++)
			{
				GlFontAtlas atlas = m_fontAtlases[i];
				atlas.Dispose();
			}
		}

		public void ReleaseGlObjects()
		{
			for (int i = 0; i < m_fontAtlases.Count; i++)
			{
				GlFontAtlas atlas = m_fontAtlases[i];
				atlas.ReleaseGlObjects();
			}
			foreach (KeyValuePair<int, CharDescriptor> kvpDesc in m_charDescriptorMap)
			{
				CharDescriptor desc	= kvpDesc.Value;
				desc.TextureId	= -1;
			}
		}
			

		//
		// Methods
		//
		public void StartAtlasThread()
		{
			// While a thread is still recorded, the start is rescheduled through the dispatcher
			// after a delay of 10 and counted in the retry counters.
			if (m_atlasThread != null)
			{
				ExtendedDispatcher.Dispatcher.TimedInvoke(10, new Action(StartAtlasThread));
				m_retryCount++;
				m_maxRetryCount = System.Math.Max(m_retryCount, m_maxRetryCount);
				return;
			}
			m_atlasThread = new Thread(DoAtlasLoop);
			m_atlasThread.Name = "FontManager";
			m_atlasThread.Start();
		}

		public void StopAtlasThread()
		{
			m_retryCount = 0;
			m_exitRequestedEvent.Set();
		}
			

		private void DoAtlasLoop()
		{
			CreateFontAtlas(FontAtlasType.Alpha8);

			// Index 0 is the chars-requested event and index 1 the exit event. WaitAny reports the
			// lowest signalled index, so pending characters are drawn before exit when both events
			// are set.
			var waitHandles = new WaitHandle[] { m_charsRequestedEvent, m_exitRequestedEvent};

			while (true)
			{
				int waitIndex = WaitHandle.WaitAny(waitHandles);

				if (waitIndex == 1)
					break;
				
				if (waitIndex == 0)
				{
					// The queue is copied and cleared under the queue lock, so requests can keep
					// queuing while drawing runs under the render lock.
					var charDescriptors = new List<CharDescriptor>();
					lock (m_queueSyncObject)
					{
						charDescriptors.AddRange(m_missingCharDescriptors);
						m_missingCharDescriptors.Clear();
					}

					lock (m_renderSyncObject)
					{
						AddAndDrawMissingCharsToBitmap(0, charDescriptors);
					}
				}
			}
		}

		public void UpdateTextures(List<int> atlasTextureIds)
		{
			// TryEnter skips this call instead of blocking while the atlas thread draws; the ids
			// list is then left unchanged.
			bool gotLock	= Monitor.TryEnter(m_renderSyncObject);

			if (!gotLock)
				return;

			try
			{
				// Ids are added in atlas order; an atlas with nothing uploaded yet adds -1.
				for (int i = 0; i < m_fontAtlases.Count; i++)
				{
					GlFontAtlas fontAtlas		= m_fontAtlases[i];
					bool		textureUpdated	= fontAtlas.UpdateTexture();
					atlasTextureIds.Add(fontAtlas.TextureId);
				}
				
			}
			catch (System.Exception)
			{
			}

			Monitor.Exit(m_renderSyncObject);
		}

		public bool RequestCharDescriptors(string	text,
		                                   bool		measureOnly,
		                                   List<CharDescriptor>	destList)
		{
			bool result = false;

			bool charsRequested	= false;
			lock (m_queueSyncObject)
			{
				result = RequestCharDescriptorsPrivate(text, measureOnly, destList);

				if (m_missingCharDescriptors.Count > 0)
				{
					charsRequested = true;
				}
			}

			if (charsRequested)
				m_charsRequestedEvent.Set();
			
			return result;
		}

		/// <summary>
		/// Returns true only if every character is non-printable, zero-width or already on a
		/// texture. destList gets those ready descriptors, so a false result leaves the caller with
		/// a partial list.
		/// </summary>
		private bool RequestCharDescriptorsPrivate(string				text,
		                                                     bool		measureOnly,
		                                                     List<CharDescriptor>	destList)
		{
			bool allSharsFound	= true;
			bool drawNeeded		= true;

			int n = 1;
			for (int i = 0; i < text.Length; i += n)
			{
				// A surrogate pair is read as one codepoint and advances the index by 2, so a
				// character outside the basic plane gets a single descriptor.
				int codepoint = char.ConvertToUtf32(text, i);

				n		= char.IsSurrogatePair(text, i) ? 2 : 1;

				string c = text.Substring(i, n);

				CharDescriptor desc;
				if (!m_charDescriptorMap.TryGetValue(codepoint, out desc))
				{
					desc = new CharDescriptor();
					desc.Codepoint		= codepoint;
					desc.Char			= c;
					desc.CharLength		= n;
					// Registering at once means later requests find the descriptor and never queue
					// it twice.
					m_charDescriptorMap.Add(desc.Codepoint, desc);

					if (desc.IsPrintable)
					{
						m_missingCharDescriptors.Add(desc);
						drawNeeded		= false;
						allSharsFound = false;
					}
					else
					{
						// Non-printable characters get empty rectangles and are never drawn; on
						// first sight only newlines go to destList.
						desc.BitmapRect			= new Rect2(0.0, 0.0, 0.0, 0.0);
						desc.LayoutBitmapRect	= new Rect2(0.0, 0.0, 0.0, 0.0);
						desc.UVRect				= new Rect2(0.0, 0.0, 0.0, 0.0);
						if (desc.IsNewline)
							destList.Add(desc);
					}
				}
				else if (!desc.IsPrintable || desc.HasZeroWidth || desc.TextureId >= 0)
				{
					destList.Add(desc);
				}
				else
					drawNeeded		= false;
					
			}

			return drawNeeded;
		}

		/// <summary>
		/// After each atlas, the list narrows to descriptors that still have no atlas id and a
		/// nonzero width.
		/// </summary>
		private void AddAndDrawMissingCharsToBitmap(int firstAtlasIndex, List<CharDescriptor> missingCharDescriptors)
		{
			int	num_ToAddAndDraw = missingCharDescriptors.Count;

			int	num_Added	= 0;
			for (int i = firstAtlasIndex; i < m_fontAtlases.Count; i++)
			{
				GlFontAtlas atlas			= m_fontAtlases[i];
				int drawnCharCount			= atlas.DrawCharsToBitmap(missingCharDescriptors);
				num_Added += drawnCharCount;
				if (drawnCharCount >= missingCharDescriptors.Count)
				{
					missingCharDescriptors.Clear();
					break;
				}

				var	rejectedCharDescriptors	= new List<CharDescriptor>();
				for (int j = 0; j < missingCharDescriptors.Count; j++)
				{
					CharDescriptor desc		= missingCharDescriptors[j];
					if (desc.AtlasId < 0 && !desc.HasZeroWidth)
						rejectedCharDescriptors.Add(desc);
				}
				missingCharDescriptors	= rejectedCharDescriptors;
			}

			// Leftovers get a new atlas of the first leftover's type, and the method recurses from
			// that atlas only.
			if (missingCharDescriptors.Count > 0)
			{
				FontAtlasType atlasType		= missingCharDescriptors[0].AtlasType;
				CreateFontAtlas(atlasType);
				AddAndDrawMissingCharsToBitmap(m_fontAtlases.Count - 1, missingCharDescriptors);
			}
		}

		private GlFontAtlas	CreateFontAtlas(FontAtlasType type)
		{
			// The atlas id equals its list index, which is the value a descriptor's AtlasId refers
			// to.
			int numAtlases			= m_fontAtlases.Count;

			// Alpha8 atlases are 1024 pixels square and others 512, all drawn at a text size of
			// 100.
			int	atlasSize			= type == FontAtlasType.Alpha8 ? 1024 : 512;
			GlFontAtlas result		= new GlFontAtlas(type, numAtlases, atlasSize, atlasSize, 100, DrawingCanvas.BestFontSize);
			m_fontAtlases.Add(result);

			return result;
		}

		private List<GlFontAtlas>				m_fontAtlases;
		private Dictionary<int, CharDescriptor>	m_charDescriptorMap;
		private List<CharDescriptor>	m_missingCharDescriptors;
		private Thread					m_atlasThread;
		private int						m_maxRetryCount;
		private int						m_retryCount;


		//
		// Synchronization
		//
		Object m_queueSyncObject	= new Object();
		Object m_renderSyncObject	= new Object();
		private AutoResetEvent	m_exitRequestedEvent	= new AutoResetEvent(false);
		private AutoResetEvent	m_charsRequestedEvent	= new AutoResetEvent(false);
	}
}
