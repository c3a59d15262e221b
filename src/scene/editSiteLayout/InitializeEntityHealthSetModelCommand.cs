/*
 * Replaces the health set model's instance map with a new, empty dictionary keyed by game entity.
 * Keys are matched through GameEntityEqualityComparer, so two keys count as the same entity
 * whenever that comparer says so. Running the command again drops every health model held before.
 */
using System.Collections.Generic;
using jalnemex.strategy.core;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using UnityEngine.Networking;
using UnityEngine;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using jalnemex.strategy.entity;
using strange.extensions.implicitBind.api;

namespace jalnemex.strategy.scene.editSiteLayout
{
    public class InitializeEntityHealthSetModelCommand : Command
    {
        #region Dependency

        [Inject]
        public ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject]
        public EntityHealthSetModel EntityHealthSetModel { get; set; }
        #endregion

        #region Methods

        public override void Execute()
        {
            EntityHealthSetModel.Instances = new Dictionary<GameEntity, EntityHealthMutableModel>(new GameEntityEqualityComparer());
        }
        #endregion
    }
}
