/*
 * Turns progression events with up to three nested tiers, an optional integer score and optional
 * custom fields into calls on GA_Wrapper. Each public NewEvent overload sets the tiers it does not
 * take to null. It passes the score, if any, as a nullable int to the private CreateEvent, the one
 * place that chooses between the scored and unscored wrapper calls. The class holds no state, so
 * the overloads can be called in any order, and the order of Start, Complete and Fail events is
 * left to the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using GameAnalyticsSDK;

namespace GameAnalyticsSDK.Events
{
	/// <summary>
	/// Things to consider when using CreateProgressionEvent:
	/// 
	/// Available http://support.gameanalytics.com/hc/en-us/articles/205225191
	/// 
	/// Passing a value in the parameter 'score' is optional, this MUST be a integer and is used for submitting a score when the progress event have game score as part of its data. Example: Progression:Level01:Complete:1000 where score is 1000
	/// 
	/// You can include sub progression of data this is done by passing up to 3 different progress parameters. Example: Progression:Level01, Progression:Level01:Area1, Progression:Level01:Area1:Progress01. Please see: http://support.gameanalytics.com/hc/en-us/articles/204399873-Updating-from-SDK-version-1-06-to-2-06 and http://support.gameanalytics.com/hc/en-us/articles/204399893-SDK-updates-from-v2-06-to-v3-06
	/// 
	/// There are three event types to mark the beginning and end of progression.
	/// The SDK will automatically add the at the start of each session a progression Fail event. 
	/// This means that the SDK assumes that a player always starts at a progression fail state.
	/// 
	/// That means that Complete events are the most important because all progression starts with that event. Only completed events allow for data to be aggregated and visualised on the progress graphs; and is required for all progression events- Fail events are optional for data collecting purposes.
	/// 
	/// Start (GAProgressionStatus.Start) - When the world/part is first started Ie: The player encounters a door, and pick locks it to continue; option to single handled with the complete call but recommend to have a Fail and Complete event.
	/// 
	/// Complete (GAProgressionStatus.Complete) - Completed world/part Ie: Player successfully picked the lock and opened the door. Both a Complete and Fail event needs to be sent to be counted as a progression attempt.
	/// 
	/// Fail (GAProgressionStatus.Fail) - Player failed or quit the world/part Ie: blew up the door or quit the game.
	/// 
	/// Fail events are optional and only used for tracking number of attempts to complete but can be a great value when looking to find out why players fail at a certain point. You can always compare starts to complete ratio to find spots of extreme fail difficulty.
	/// 
	/// Example code where a player needs to beat 3 levels to complete a world.
	/// 
	/// Example to launch an event for every attempt to complete level one: 
	/// 
	/// If you wish to track what levels of the world they are currently in use the following event with a status of GAProgressionStatus.Start (or if you want to use this as a complete event then change the status to GAProgressionStatus.Complete):
	/// 
	/// GA.API.Events.ProgressionEvent(GAProgressionStatus.Start, "World Name", "level 01", "Optional: Set area of level, enemy boss name or other values");
	///
	/// 
	/// GA.API.Events.ProgressionEvent(GAProgressionStatus.Fail|Complete, "World Name", "level 01");
	/// 
	/// 
	/// To announce that a player has completed a world, and begun a new one:
	/// 
	/// GA.API.Events.ProgressionEvent(GAProgressionStatus.Complete, "World Name"); - marks that all parts completed.
	/// 
	/// GA.API.Events.ProgressionEvent(GAProgressionStatus.Start, "New World Name", "level 01"); - track that a new progression started.
	/// </summary>
	public static class GA_Progression
	{
		/// <summary>
		/// Events the specified progressionStatus and progression01.
		/// </summary>
		/// <param name="progressionStatus">Progression status.</param>
		/// <param name="progression01">Progression01.</param>
		public static void NewEvent (GAProgressionStatus progressionStatus, string progression01, IDictionary<string, object> fields)
		{
			// Single tier with no score: tiers two and three and the score all go down as null, so
			// CreateEvent takes the unscored path.
			CreateEvent(progressionStatus, progression01, null, null, null, fields);
		}

		/// <summary>
		/// Events the specified progressionStatus, progression01 and progression02.
		/// </summary>
		/// <param name="progressionStatus">Progression status.</param>
		/// <param name="progression01">Progression01.</param>
		/// <param name="progression02">Progression02.</param>
		public static void NewEvent (GAProgressionStatus progressionStatus, string progression01, string progression02, IDictionary<string, object> fields)
		{
			// Two tiers with no score, so only the third tier is null. A string and an int are
			// different types, so the compiler picks this overload for NewEvent(status, "World",
			// "Level01", fields) and the int overload below for NewEvent(status, "World", 500,
			// fields).
			CreateEvent(progressionStatus, progression01, progression02, null, null, fields);
		}
		
		/// <summary>
		/// Events the specified progressionStatus, progression01, progression02 and progression03.
		/// </summary>
		/// <param name="progressionStatus">Progression status.</param>
		/// <param name="progression01">Progression01.</param>
		/// <param name="progression02">Progression02.</param>
		/// <param name="progression03">Progression03.</param>
		public static void NewEvent (GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, IDictionary<string, object> fields)
		{
			// All three tiers with a null score, the fullest unscored form.
			CreateEvent(progressionStatus, progression01, progression02, progression03, null, fields);
		}
		
		/// <summary>
		/// Events the specified progressionStatus, progression01 and score.
		/// </summary>
		/// <param name="progressionStatus">Progression status.</param>
		/// <param name="progression01">Progression01.</param>
		/// <param name="score">Score.</param>
		public static void NewEvent (GAProgressionStatus progressionStatus, string progression01, int score, IDictionary<string, object> fields)
		{
			// The int score converts implicitly to int? here, so even a score of 0 is non-null and
			// reaches the scored wrapper call; zero counts as a score, not as no score.
			CreateEvent(progressionStatus, progression01, null, null, score, fields);
		}
		
		/// <summary>
		/// Events the specified progressionStatus, progression01, progression02 and score.
		/// </summary>
		/// <param name="progressionStatus">Progression status.</param>
		/// <param name="progression01">Progression01.</param>
		/// <param name="progression02">Progression02.</param>
		/// <param name="score">Score.</param>
		public static void NewEvent (GAProgressionStatus progressionStatus, string progression01, string progression02, int score, IDictionary<string, object> fields)
		{
			// Example: NewEvent(Complete, "World", "Level01", 1000, fields) becomes
			// CreateEvent(Complete, "World", "Level01", null, 1000, fields), which sends a scored
			// event whose third tier is null.
			CreateEvent(progressionStatus, progression01, progression02, null, score, fields);
		}
		
		/// <summary>
		/// Events the specified progressionStatus, progression01, progression02, progression03 and score.
		/// </summary>
		/// <param name="progressionStatus">Progression status.</param>
		/// <param name="progression01">Progression01.</param>
		/// <param name="progression02">Progression02.</param>
		/// <param name="progression03">Progression03.</param>
		/// <param name="score">Score.</param>
		public static void NewEvent (GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score, IDictionary<string, object> fields)
		{
			// Fullest form: three tiers plus a score, all forwarded unchanged.
			CreateEvent(progressionStatus, progression01, progression02, progression03, score, fields);
		}
		
		/// <summary>
		/// Createies the event.
		/// </summary>
		/// <param name="progressionStatus">Progression status.</param>
		/// <param name="progression01">Progression01.</param>
		/// <param name="progression02">Progression02.</param>
		/// <param name="progression03">Progression03.</param>
		/// <param name="score">Score.</param>
		private static void CreateEvent(GAProgressionStatus progressionStatus,
		                                string progression01, 
		                                string progression02, 
		                                string progression03, 
		                                int? score,
		                                IDictionary<string, object> fields)
		{
			// if a score is submitted then use correct method
			if (score != null)
			{
				// The nullable is non-null on this branch, so the cast to int cannot throw. Tiers
				// that the calling overload left out are still passed as null for GA_Wrapper to
				// handle, and fields is passed exactly as given.
				GA_Wrapper.AddProgressionEventWithScore(progressionStatus, progression01, progression02, progression03, (int)score, fields);
			}
			else
			{
				// Reached only from the three overloads without a score parameter, because every
				// overload that takes a score supplies a value.
				GA_Wrapper.AddProgressionEvent(progressionStatus, progression01, progression02, progression03, fields);
			}
		}
	}
}
