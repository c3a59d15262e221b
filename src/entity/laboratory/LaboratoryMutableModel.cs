/*
 * Holds the changeable state of one laboratory: its machine state, the research running in it, the
 * target and the end time. A new model starts Idle, with no research, target -1 and
 * DateTime.MinValue as the end time.
 */
using jalnemex.strategy.serialization;
using UnityEngine;
using System;

namespace jalnemex.strategy.entity.laboratory
{
	public class LaboratoryMutableModel 
	{
		#region Properties

		public LaboratoryStateType StateType { get; set; }
		public ResearchType Research { get; set; }
		public int TargetID { get; set; }
        public DateTime ResearchEndTime { get; set; }

        public int ID { get; private set; }
        #endregion

        public LaboratoryMutableModel (int id)
		{
			this.ID = id;
			this.StateType = LaboratoryStateType.Idle;
			this.Research = ResearchType.None;
			this.TargetID = -1;
		    this.ResearchEndTime = DateTime.MinValue;
		}

        #region
        /// <summary>
        /// Records the research and its end time from the local clock. It does not change
        /// StateType; callers move the laboratory to Researching with a separate state transition.
        /// For example, a duration of 90 sets the end time 90 minutes after now.
        /// </summary>
        public void AddResearch(ResearchType research, int targetID, float durationInMinutes)
        {
            this.Research = research;
            this.TargetID = targetID;
            this.ResearchEndTime = System.DateTime.Now.AddMinutes(durationInMinutes);
        }

        /// <summary>
        /// Clears only the research type and target. StateType and ResearchEndTime keep their
        /// values.
        /// </summary>
        public void RemoveResearch()
        {
            this.Research = ResearchType.None;
            this.TargetID = -1;
        }

        /// <summary>
        /// Turns negative once the end time has passed. With the default end time of
        /// DateTime.MinValue it is a large negative span.
        /// </summary>
        public TimeSpan GetResearchTimespanLeft()
        {
            return this.ResearchEndTime.Subtract(System.DateTime.Now);
        }
        #endregion
    }
}
