/*
 * Manages projectile views for one resource path: views are spawned with an int id, looked up by
 * projectile id, listed into a caller's buffer, updated each call and cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalnemex.core.pools;
using strange.extensions.mediation.impl;
using jalnemex.strategy.entity.projectile;

namespace jalnemex.strategy.core.particles
{
    public interface IParticleHost{
        IResourceProvider ResourceProvider { get; set; }
        string Path { get; set; }
        void Update();
        void Spawn( ProjectileView projectileView, int id );
        void Clear();
        bool GetProjectileViews( IList< ProjectileView > buffer );
        ProjectileView FindByProjectileID( int id );
	}
}
