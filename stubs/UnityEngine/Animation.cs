// Stand-in for the Unity engine: Animation (named clips of fixed length, advanced with scaled time).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		public string name;
		public float length, time;
		public bool enabled;
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public sealed class Animation : Behaviour
	{
		private List<AnimationState> mStates = new List<AnimationState>();
		private bool mPlayOnAwake;

		// Prefab attributes: clips="Name:seconds,..." and play="true" (the first clip on Awake).
		internal string clips
		{
			set
			{
				mStates = value.Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(c => c.Split(':'))
					.Select(p => new AnimationState { name = p[0].Trim(), length = p.Length > 1 ? float.Parse(p[1], CultureInfo.InvariantCulture) : 0f }).ToList();
			}
		}
		internal bool play { set { mPlayOnAwake = value; } }

		public AnimationState this[string iName] { get { return mStates.Find(s => s.name == iName); } }
		public bool isPlaying { get { return mStates.Any(s => s.enabled); } }

		public bool Play() { return mStates.Count > 0 && Play(mStates[0].name); }
		// As the engine: the others stop; a clip already playing goes on without rewinding.
		public bool Play(string iName)
		{
			AnimationState aState = this[iName];
			if (aState == null) return false;
			foreach (AnimationState s in mStates) if (s != aState) Stop(s);
			aState.enabled = true;
			return true;
		}
		private static void Stop(AnimationState iState) { iState.enabled = false; iState.time = 0f; }

		// A clip stops at its length.
		internal void Advance(float iDeltaTime)
		{
			foreach (AnimationState s in mStates.Where(s => s.enabled))
			{
				s.time += iDeltaTime;
				if (s.time >= s.length - 1e-4f) Stop(s);
			}
		}

		internal override void EngineAwake() { if (mPlayOnAwake) Play(); }
		internal override void OnCloned() { mStates = mStates.Select(s => s.Copy()).ToList(); }
	}
}
