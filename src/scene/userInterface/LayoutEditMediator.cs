/*
 * Builds the palette of placeable entities for a layout editor and relays user actions as signals.
 * On register it walks every EntityType value, skips unit and projectile types and a few named
 * exclusions, and creates one EntityPanel for each remaining type. Clicking a panel dispatches
 * AddEntitySignal with that panel's type, and the view's save event dispatches SaveLayoutSignal. A
 * panel shows an icon when its type has an info-view model and is not an obstacle; otherwise it
 * shows the enum name as text.
 */
using System.Collections.Generic;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.scene.editDefaultLayout;
using jalnemex.strategy.scene.userInterface.siteEdit;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface {
    public class LayoutEditMediator : Mediator {

        [Inject]
        public LayoutEditView View { get; set; }
        
        [Inject]
        public SaveLayoutSignal SaveLayoutSignal { get; set; }
        
        [Inject]
        public ObstacleSetModel ObstacleSetModel { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoSetModel { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }
        
        [Inject] 
        public UnitService UnitService { get; set; }
        
        [Inject]
        public ProjectileService ProjectileService { get; set; }
        
        [Inject]
        public AddEntitySignal AddEntitySignal { get; set; }
        
        
        public override void OnRegister() {
            View.SaveButtonClicked += HandleSaveButtonClicked;
            
            LoadData();
        }
        
        public override void OnRemove() {
            View.SaveButtonClicked -= HandleSaveButtonClicked;
        }

        private void HandleSaveButtonClicked() {
            SaveLayoutSignal.Dispatch();
        }

        private void LoadData() {
            
            EntityType[] entityTypes = EnumParser.GetElementsOfEnum<EntityType>();
            List < EntityType > list = new List<EntityType>(entityTypes);
            Dictionary < EntityType, EntityInfoViewImmutableModel > dicModels = EntityInfoSetModel.EntityInfoViewDescriptions;
            
            for (int i = 0; i < list.Count; i++) {
                EntityType eType = list[i];
                
                // A type gets a panel only if neither service lists it and it is not one of the
                // three named exclusions. For example, any type returned by GetAllUnitTypes is
                // skipped even if it has an icon model.
                if (!UnitService.GetAllUnitTypes().Contains(eType) 
                    && !ProjectileService.GetProjectileTypes().Contains(eType)
                    && eType != EntityType.None
                    && eType != EntityType.RocketLauncherUnit
                    && eType != EntityType.AllianceHome) {
                        
                    EntityPanel entityPanel = View.CreateButton();
                    entityPanel.SetType(eType);
                    // Each panel sends its stored type back when clicked, and
                    // HandleNewEntityRequested turns that into an AddEntitySignal.
                    entityPanel.OnClick += HandleNewEntityRequested;
                    
                    // Obstacle types fall through to the text label even when an info model exists
                    // for them. For icons, sprite index 0 of the model is used.
                    if (dicModels.ContainsKey((eType)) && !ObstacleSetModel.EntityTypes.Contains(eType)) {
                        EntityInfoViewImmutableModel eiv = dicModels[eType];
                        entityPanel.SetIcon(eiv.GetSprite(0));
                        
                    } else {
                        entityPanel.SetText(eType.ToString());
                    }
                }
            }
        }
        
        private void HandleNewEntityRequested(EntityType entityType) {
            AddEntitySignal.Dispatch(entityType);
        }
    }
}
