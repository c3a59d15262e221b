// Stand-in for DG.Tweening.Tween: a timed change run by DOTween's updater; it renders its state at a time,
// fires its callbacks and, once complete, is killed.
namespace DG.Tweening
{
	public delegate void TweenCallback();

	public delegate void TweenCallback<in T>(T value);

	public abstract class Tween
	{
		internal TweenCallback onComplete;
		internal TweenCallback onKill;

		internal float duration;
		internal int loops = 1;
		internal Ease ease;
		internal bool active = true;
		internal bool isSequenced;
		internal bool startedUp;
		internal bool complete;
		internal int completedLoops;
		internal float elapsed;

		internal float FullDuration
		{
			get { return loops < 0 ? duration : duration * loops; }
		}

		internal virtual void Startup()
		{
		}

		internal abstract void Render(float loopTime, int loop);

		internal virtual void Rewind()
		{
		}

		// Moves the tween to time t (over all its loops) and fires what that passes.
		internal void Goto(float t)
		{
			if (!startedUp)
			{
				startedUp = true;
				Startup();
			}
			bool end = duration <= 0f || (loops >= 0 && t >= FullDuration);
			int loop;
			float local;
			if (end)
			{
				t = FullDuration;
				loop = loops > 1 ? loops - 1 : 0;
				local = duration;
			}
			else
			{
				loop = (int)(t / duration);
				local = t - loop * duration;
			}
			while (completedLoops < loop && active)
			{
				Render(duration, completedLoops);
				completedLoops++;
				Rewind();
			}
			if (!active)
			{
				return;
			}
			Render(local, loop);
			elapsed = t;
			if (end && !complete && active)
			{
				complete = true;
				onComplete?.Invoke();
				if (!isSequenced)
				{
					DoKill();
				}
			}
		}

		internal void DoComplete()
		{
			if (loops < 0)
			{
				Render(duration, completedLoops);
			}
			else
			{
				Goto(FullDuration);
			}
		}

		internal virtual void DoKill()
		{
			if (!active)
			{
				return;
			}
			active = false;
			DOTween.running.Remove(this);
			onKill?.Invoke();
		}
	}
}
