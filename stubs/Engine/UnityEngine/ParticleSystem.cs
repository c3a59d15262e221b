// Stand-in for UnityEngine.ParticleSystem: nothing is drawn, but particles are kept: Emit adds them, they age
// with Time.time (moving by their velocity) and die at the end of their lifetime; Get/SetParticles read and
// write them; Play/Stop keep the playing state for main.duration (or for ever when looping).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private readonly List<Particle> particles = new List<Particle>();
		private float simulatedTime = float.NaN;
		private bool playing;
		private float playStart;
		internal float duration = 5f;
		internal bool loop = true;
		internal float startLifetime = 5f;
		internal int rowIndex;

		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float remainingLifetime { get; set; }
			public float startLifetime { get; set; }
		}

		public struct EmitParams
		{
			internal bool hasPosition;
			internal bool hasLifetime;
			private Vector3 positionValue;
			private float lifetimeValue;

			public Vector3 position
			{
				get { return positionValue; }
				set { positionValue = value; hasPosition = true; }
			}

			public float startLifetime
			{
				get { return lifetimeValue; }
				set { lifetimeValue = value; hasLifetime = true; }
			}

			public Vector3 velocity { get; set; }
		}

		public struct MainModule
		{
			private readonly ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public float duration
			{
				get { return system.duration; }
				set { system.duration = value; }
			}

			public bool loop
			{
				get { return system.loop; }
				set { system.loop = value; }
			}
		}

		public struct TextureSheetAnimationModule
		{
			private readonly ParticleSystem system;

			internal TextureSheetAnimationModule(ParticleSystem system)
			{
				this.system = system;
			}

			public int rowIndex
			{
				get { return system.rowIndex; }
				set { system.rowIndex = value; }
			}
		}

		public struct SubEmittersModule
		{
			public bool enabled
			{
				get { return false; }
			}

			public int subEmittersCount
			{
				get { return 0; }
			}

			public ParticleSystem GetSubEmitterSystem(int index)
			{
				throw new ArgumentOutOfRangeException(nameof(index));
			}

			public ParticleSystemSubEmitterType GetSubEmitterType(int index)
			{
				throw new ArgumentOutOfRangeException(nameof(index));
			}
		}

		public MainModule main
		{
			get { return new MainModule(this); }
		}

		public TextureSheetAnimationModule textureSheetAnimation
		{
			get { return new TextureSheetAnimationModule(this); }
		}

		/// <summary>
		/// Always reports no sub-emitters, whatever Unity's inspector would hold for this system.
		/// </summary>
		public SubEmittersModule subEmitters
		{
			get { return new SubEmittersModule(); }
		}

		public bool isPlaying
		{
			get { return playing && (loop || Time.time - playStart < duration); }
		}

		public int particleCount
		{
			get
			{
				Simulate();
				return particles.Count;
			}
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			playing = true;
			playStart = Time.time;
			if (withChildren)
			{
				foreach (var child in ChildSystems())
				{
					child.Play(false);
				}
			}
		}

		/// <summary>
		/// Clears only this system. Unity's Clear() also clears the child systems, as Clear(true)
		/// does.
		/// </summary>
		public void Clear()
		{
			particles.Clear();
		}

		public bool IsAlive()
		{
			return IsAlive(true);
		}

		public bool IsAlive(bool withChildren)
		{
			if (isPlaying || particleCount > 0)
			{
				return true;
			}
			if (withChildren)
			{
				foreach (var child in ChildSystems())
				{
					if (child.IsAlive(false))
					{
						return true;
					}
				}
			}
			return false;
		}

		public void Emit(int count)
		{
			// Particles emitted this way start at the transform's position with zero velocity.
			// Unity places them by the shape module and gives them the start speed.
			Emit(new EmitParams(), count);
		}

		public void Emit(EmitParams emitParams, int count)
		{
			Simulate();
			for (int i = 0; i < count; i++)
			{
				float lifetime = emitParams.hasLifetime ? emitParams.startLifetime : startLifetime;
				particles.Add(new Particle
				{
					position = emitParams.hasPosition ? emitParams.position : transform.position,
					velocity = emitParams.velocity,
					remainingLifetime = lifetime,
					startLifetime = lifetime
				});
			}
		}

		public int GetParticles(Particle[] buffer)
		{
			Simulate();
			int count = Math.Min(buffer.Length, particles.Count);
			particles.CopyTo(0, buffer, 0, count);
			return count;
		}

		public void SetParticles(Particle[] buffer, int size)
		{
			Simulate();
			particles.Clear();
			for (int i = 0; i < size && i < buffer.Length; i++)
			{
				if (buffer[i].remainingLifetime > 0f)
				{
					particles.Add(buffer[i]);
				}
			}
		}

		private void Simulate()
		{
			float now = Time.time;
			float dt = float.IsNaN(simulatedTime) ? 0f : now - simulatedTime;
			simulatedTime = now;
			if (dt <= 0f)
			{
				return;
			}
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				var p = particles[i];
				p.remainingLifetime -= dt;
				if (p.remainingLifetime <= 0f)
				{
					particles.RemoveAt(i);
					continue;
				}
				p.position += p.velocity * dt;
				particles[i] = p;
			}
		}

		private IEnumerable<ParticleSystem> ChildSystems()
		{
			foreach (var system in GetComponentsInChildren<ParticleSystem>(true))
			{
				if (system != this)
				{
					yield return system;
				}
			}
		}
	}
}
