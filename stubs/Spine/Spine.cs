// Stand-in for the Spine runtimes (spine-csharp and spine-unity, skeletal animation): a plain
// renderer stand-in that keeps the animation settings the scripts write; nothing is drawn.
using System;
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		bool flip;

		/// <summary>Mirrors the skeleton horizontally; FlipX and flipX are the same value.</summary>
		public bool FlipX
		{
			get => flip;
			set => flip = value;
		}

		public bool flipX
		{
			get => flip;
			set => flip = value;
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
		[NonSerialized] public Skeleton skeleton = new Skeleton();

		public Skeleton Skeleton => skeleton;
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		public bool loop;
		public float timeScale = 1;

		/// <summary>The animation playing now; setting it starts that animation.</summary>
		public string AnimationName { get; set; }
	}

	public abstract class SpineAttributeBase : PropertyAttribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineAnimation : SpineAttributeBase
	{
		public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false) { }
	}
}
