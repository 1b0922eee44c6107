// Stand-in for the Spine Unity runtime (Spine.Unity): not the real package. Skeleton components without rendering; animations advance in Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		[NonSerialized] public Spine.AnimationState state;

		public Spine.AnimationState AnimationState => state ?? (state = new Spine.AnimationState());

		void Update()
		{
			AnimationState.Update(Time.deltaTime);
		}
	}

	public class SkeletonGraphic : MonoBehaviour
	{
		/// <summary>
		/// Does nothing in this stub, whereas the real SkeletonGraphic builds its skeleton and mesh
		/// here.
		/// </summary>
		public void Initialize(bool overwrite)
		{
		}
	}

	public class SkeletonUtilityBone : MonoBehaviour
	{
	}

	public class SkeletonUtility : MonoBehaviour
	{
		List<SkeletonUtilityConstraint> constraints = new List<SkeletonUtilityConstraint>();

		public void RegisterConstraint(SkeletonUtilityConstraint constraint)
		{
			constraints.Add(constraint);
		}

		public void UnregisterConstraint(SkeletonUtilityConstraint constraint)
		{
			constraints.Remove(constraint);
		}

		void Update()
		{
			foreach (SkeletonUtilityConstraint c in constraints.ToArray())
			{
				c.DoUpdate();
			}
		}
	}
}
