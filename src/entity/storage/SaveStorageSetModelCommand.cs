/*
 * Serializes every storage instance and writes the resulting string to the StorageModels resource.
 * Execute only calls Save, which is public and does the same work.
 */
using jalnemex.strategy.strings;
using jalnemex.strategy.services;
using UnityEngine;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.storage {
	public class SaveStorageSetModelCommand : Command {
		[Inject]
		public ResourceSaverService               ResourceSaverService { get; set; }
		
		[Inject]
		public StorageMutableSetModelSerializer  StorageMutableSetModelSerializer { get; set; }
		
		[Inject]
		public StorageSetModel                    StorageSetModel { get; set; }
		
		public override void Execute () {
			Save ();
		}
		
		public void Save () {
			string data = StorageMutableSetModelSerializer.Serialize (StorageSetModel.Instances);
			ResourceSaverService.SaverFileString (ResourceType.StorageModels, data);
		}
	}
}
