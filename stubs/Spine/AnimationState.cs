// Stand-in for the Spine runtime (Spine): not the real package. AnimationState plays named animations with no skeleton; each lasts a fixed short time.
using System.Collections.Generic;

namespace Spine
{
	public class TrackEntry
	{
		public int TrackIndex;
		public bool Loop;
		internal float time;
	}

	public class AnimationState
	{
		// Every animation lasts this long (seconds of game time).
		public const float Duration = 0.5f;

		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public event TrackEntryDelegate Complete;

		List<TrackEntry> tracks = new List<TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			tracks.RemoveAll(e => e.TrackIndex == trackIndex);
			var entry = new TrackEntry { TrackIndex = trackIndex, Loop = loop };
			tracks.Add(entry);
			return entry;
		}

		// Complete fires at the end of each loop; a non-looping entry then stops.
		public void Update(float delta)
		{
			foreach (TrackEntry e in tracks.ToArray())
			{
				e.time += delta;
				if (e.time >= Duration)
				{
					e.time -= Duration;
					if (!e.Loop)
					{
						tracks.Remove(e);
					}
					Complete?.Invoke(e);
				}
			}
		}
	}
}
