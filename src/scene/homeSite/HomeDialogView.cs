/*
 * Switches five serialized dialog group objects (storage, collector, army camp, training center
 * and research) on or off together.
 */
using System;
using jalnemex.core.extensions;
using jalnemex.core.ui;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.missions;
using jalnemex.strategy.services;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.homesite
{
    public class HomeDialogView : View
    {
        [SerializeField] private GameObject StorageDialogs;
        [SerializeField] private GameObject CollectorDialogs;
        [SerializeField] private GameObject ArmyCampDialogs;
        [SerializeField] private GameObject TrainingCenterDialogs;
        [SerializeField] private GameObject ResearchDialogs;

        public void SetDialogsActive(bool active)
        {
            // Each group gets the same flag through the TrySetActive extension, in field order.
            StorageDialogs.TrySetActive(active);
            CollectorDialogs.TrySetActive(active);
            ArmyCampDialogs.TrySetActive(active);
            TrainingCenterDialogs.TrySetActive(active);
            ResearchDialogs.TrySetActive(active);
        }
    }
}
