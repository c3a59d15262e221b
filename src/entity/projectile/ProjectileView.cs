/*
 * Data for drawing a projectile: type, origin and target world positions, a path string, and spawn
 * and damage times. It also holds arc height for arcing shots, sprite-sheet rows, columns and
 * frame delay, a particle, and renderers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.entity.projectile {
	public class ProjectileView {
		public ProjectileType  ProjectileType;
		public Vector3         TargetWorldPosition;
		public Vector3         OriginWorldPosition;
		public string          Path;
		public System.DateTime SpawnTimestamp;
		public System.DateTime DamageTimestamp;
		
		// arc projectile attributes
		public float           ArcHeight;
        
		// sprite projectile attributes
		public int             TileRows;
		public int             TileColumns;
		public float           TileTimeSwitchDelay;
        public ParticleSystem.Particle Particle;
        
        public List <Renderer> Renderers;
	}
}
