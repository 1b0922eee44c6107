/*
 * Checks that a SkeletonUtilityConstraint under a SkeletonUtility gets DoUpdate once per engine
 * step, and none while its object is inactive.
 */
using Spine.Unity;
using UnityEngine;
using Xunit;

public class SpineConstraintTests
{
	class CountingConstraint : SkeletonUtilityConstraint
	{
		public int updates;

		public override void DoUpdate()
		{
			// Only counts, so updates equals the number of DoUpdate calls.
			updates++;
		}
	}

	[Fact]
	public void ConstraintIsUpdatedEachFrameOnlyWhileEnabled()
	{
		Engine.Reset();
		var skeleton = new GameObject("skeleton");
		skeleton.AddComponent<SkeletonUtility>();
		var bone = new GameObject("bone");
		bone.transform.SetParent(skeleton.transform);
		var constraint = bone.AddComponent<CountingConstraint>();

		Engine.Step();
		Engine.Step();
		Assert.Equal(2, constraint.updates);

		bone.SetActive(false);
		Engine.Step();
		Assert.Equal(2, constraint.updates);

		bone.SetActive(true);
		Engine.Step();
		Assert.Equal(3, constraint.updates);
	}
}
