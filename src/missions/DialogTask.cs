/*
 * Never completes by state, since IsCompleted is false; it finishes only when the base subtask
 * chain runs past its last step and calls Finished.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.userInterface;
using UnityEngine;

namespace jalnemex.strategy.missions
{
	public class DialogTask : Task
	{

		public DialogTask()
		{
		}

		public override void Setup()
		{
		}

		public override void Register()
		{
			Debug.Log("sdasd");
		}

		public override void Unregister()
		{
		}

		public override bool IsCompleted()
		{
			return false;
		}

		public override void Finished()
		{
			OnDone(this);
		}
	}
}
