// Stand-in for DOTween (DG.Tweening, tweening plug-in): a small working replacement. DOScale and
// DOMove move a transform linearly from its value at the call to the end value over the duration,
// in scaled time, driven once per frame by Engine.AddUpdater.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		protected float duration, elapsed;
	}

	public abstract class Tweener : Tween
	{
	}

	sealed class Vector3Tweener : Tweener
	{
		readonly Transform target;
		readonly Func<Vector3> getter;
		readonly Action<Vector3> setter;
		readonly Vector3 start, end;
		readonly bool snapping;

		public Vector3Tweener(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration, bool snapping)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.end = end;
			this.duration = duration;
			this.snapping = snapping;
			start = getter();
			Engine.AddUpdater(Tick);
		}

		bool Tick()
		{
			if (target == null)
				return false;
			elapsed += Time.deltaTime;
			if (duration <= 0 || elapsed >= duration)
			{
				setter(end);
				return false;
			}
			float t = elapsed / duration;
			float x = start.x + (end.x - start.x) * t;
			float y = start.y + (end.y - start.y) * t;
			float z = start.z + (end.z - start.z) * t;
			if (snapping)
			{
				x = MathF.Round(x);
				y = MathF.Round(y);
				z = MathF.Round(z);
			}
			setter(new Vector3(x, y, z));
			return true;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Vector3Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new Vector3Tweener(target, () => target.position, v => target.position = v, endValue, duration, snapping);
		}
	}
}
