/*
 * Checks that a composition of two video tracks hands each track its own media and turns a
 * composition position into a position within that track. Both tracks are DispatchProxy recorders,
 * which capture the Source each is given and the SetPosition calls each receives.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Renmevik.Component.Media;
using Renmevik.Component.MonoDroidMedia;
using Renmevik.Component.MonoDroidMedia.Glx;
using Xunit;

namespace Renmevik.Tests.DroidMedia
{
	public class CompositionVideoElementTests
	{
		/// <summary>A track element that writes down what it is told.</summary>
		public class TrackElement : DispatchProxy
		{
			public List<string> Calls = new List<string>();
			public MediaPathList Source;

			protected override object Invoke(MethodInfo method, object[] args)
			{
				if (method.Name == "set_Source")
					Source = (MediaPathList)args[0];
				else if (method.Name == "SetPosition")
					Calls.Add("SetPosition " + args[0]);
				// Calls that return a value type get that type's default value, because handing
				// back null for such a return would make the proxy call fail.
				return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
			}
		}

		class TwoTracks : CompositionVideoElementBase
		{
			public TwoTracks(IInternalTrackVideoElement left, IInternalTrackVideoElement right)
			{
				// The two recorders fill the base class's track slots, 0 and 1.
				m_videoElements[0] = left;
				m_videoElements[1] = right;
			}
		}

		[Fact]
		public void EachTrackGetsItsMediaAndIsPositionedByWhereItStartsInTheComposition()
		{
			var left = DispatchProxy.Create<IInternalTrackVideoElement, TrackElement>();
			var right = DispatchProxy.Create<IInternalTrackVideoElement, TrackElement>();
			var composition = new TwoTracks(left, right);

			// The right track's range arrives before the source names its media.
			Assert.False(composition.SetTrackRange("right", 3000, 9000));
			composition.Source = new MediaPathList("left", "/l.mp4", "right", "/r.mp4");
			// Once Source names the tracks, a track range can be set, unlike the earlier call for
			// the right track, which returned false.
			Assert.True(composition.SetTrackRange("left", 1000, 9000));
			composition.SetCompositionRange(1000, 9000);

			Assert.Equal("/l.mp4", ((TrackElement)(object)left).Source.GetPath(0));
			// Each track gets a list whose first entry is its own media.
			Assert.Equal("right", ((TrackElement)(object)right).Source.GetId(0));

			// The left track starts with the composition at 1000, so it gets positions unchanged;
			// the right starts at 3000, so 5000 maps to 5000 − 2000 = 3000, and 1000 maps to
			// −1000, which becomes 0.
			composition.SetPosition(5000, PositioningMode.Exact);
			composition.SetPosition(1000, PositioningMode.Exact);
			Assert.Equal(new[] { "SetPosition 5000", "SetPosition 1000" }, ((TrackElement)(object)left).Calls);
			// 2000 later in the composition; never before its own start
			Assert.Equal(new[] { "SetPosition 3000", "SetPosition 0" }, ((TrackElement)(object)right).Calls);
		}
	}
}
