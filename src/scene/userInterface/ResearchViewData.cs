/*
 * Plain data carrier for one research panel: its type, name, level limits, lock and progress
 * flags, and a count text, with no behavior of its own.
 */
using jalnemex.strategy.entity.laboratory;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
	public class ResearchViewData
	{
		public ResearchType Type;
		public string Name;
		public int Level;
		public int MaxLevel;
		public int RequiredLevel;
		public string ResearchIconPath;
		public bool FirstTimeLock;
		public bool MultiResearch;
		public bool LevelMaxed;
		public bool InProgress;
		public string ResearchCount;
	}
}
