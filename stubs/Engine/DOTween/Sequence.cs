// Stand-in for DG.Tweening.Sequence: tweens and callbacks placed on one timeline and played together.
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		private class Item
		{
			public float time;
			public Tween tween;
			public TweenCallback callback;
			public bool reached;
		}

		private readonly List<Item> items = new List<Item>();
		private float lastStart;
		private float rendered = -1f;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		public Sequence Append(Tween tween)
		{
			return Insert(duration, tween);
		}

		public Sequence Join(Tween tween)
		{
			return Insert(lastStart, tween);
		}

		/// <summary>
		/// Nothing is checked before the insert. DOTween logs an error and skips the insert when
		/// the sequence has already started, or the tween is inactive or already nested. This stub
		/// nests the tween anyway.
		/// </summary>
		public Sequence Insert(float atPosition, Tween tween)
		{
			DOTween.running.Remove(tween);
			tween.isSequenced = true;
			items.Add(new Item { time = atPosition, tween = tween });
			lastStart = atPosition;
			if (atPosition + tween.FullDuration > duration)
			{
				duration = atPosition + tween.FullDuration;
			}
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			return InsertCallback(duration, callback);
		}

		public Sequence InsertCallback(float atPosition, TweenCallback callback)
		{
			items.Add(new Item { time = atPosition, callback = callback });
			if (atPosition > duration)
			{
				duration = atPosition;
			}
			return this;
		}

		internal override void Render(float loopTime, int loop)
		{
			float time = duration > 0f ? duration * EaseCurve.Evaluate(ease, loopTime / duration) : loopTime;
			foreach (Item item in items.ToArray())
			{
				if (!active)
				{
					return;
				}
				if (item.tween != null)
				{
					float local = time - item.time;
					if (local < 0f && !item.reached)
					{
						continue;
					}
					item.reached = true;
					float full = item.tween.FullDuration;
					item.tween.Goto(local < 0f ? 0f : local > full ? full : local);
				}
				else if (item.time <= time && item.time > rendered)
				{
					item.callback?.Invoke();
				}
			}
			rendered = time;
		}

		internal override void Rewind()
		{
			rendered = -1f;
			foreach (Item item in items)
			{
				item.reached = false;
				if (item.tween != null)
				{
					item.tween.complete = false;
					item.tween.completedLoops = 0;
				}
			}
		}

		internal override void DoKill()
		{
			if (!active)
			{
				return;
			}
			foreach (Item item in items)
			{
				item.tween?.DoKill();
			}
			base.DoKill();
		}
	}
}
