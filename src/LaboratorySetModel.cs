using System.Collections.Generic;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;

/// <summary>
/// The laboratories, keyed by entity ID, kept double-buffered: while dirty, additions and removals
/// go to a copy, which replaces the live set on flush. Also holds the dialog type of each
/// laboratory entity type and the one state machine that every laboratory's transitions run
/// through.
/// </summary>
public class LaboratorySetModel : IDoubleBuffer
{
	/// <summary>
	/// Entity types counted as laboratories, compared with the entity type comparer.
	/// </summary>
	public static HashSet<EntityType> EntityTypes = new HashSet<EntityType>(EntityTypeEqualityComparer.Default)
	{
		EntityType.ArmyLaboratory
    };

	private bool _isDirty;
	private Dictionary<int, LaboratoryMutableModel> _laboratoryInstances = new Dictionary<int, LaboratoryMutableModel>();
	private Dictionary<int, LaboratoryMutableModel> _laboratoryInstancesBuffer;

	public Dictionary<EntityType, DialogType> EntityTypeToReseachDialogType;

	public LaboratoryFiniteStateMachine LaboratoryStateMachine;

	/// <summary>
	/// The buffer while dirty, else the live set; setting replaces the live set.
	/// </summary>
	public Dictionary<int, LaboratoryMutableModel> LaboratoryInstances
	{
		get { return IsDirty ? _laboratoryInstancesBuffer : _laboratoryInstances; }
		set { _laboratoryInstances = value; }
	}

	public bool IsDirty
	{
		get { return _isDirty; }
		set
		{
			// Setting true copies the live set into the buffer; setting false promotes the buffer.
			if (_isDirty != value)
			{
				if (value)
					_laboratoryInstancesBuffer = new Dictionary<int, LaboratoryMutableModel>(_laboratoryInstances);
				else
					_laboratoryInstances = _laboratoryInstancesBuffer;
			}

			_isDirty = value;
		}
	}

	public void Add(LaboratoryMutableModel model)
	{
		IsDirty = true;
		LaboratoryInstances.Add(model.ID, model);
	}

	public void RemoveArmyLaboratory(int entityID)
	{
		IsDirty = true;
		LaboratoryInstances.Remove(entityID);
	}

	public void FlushBuffer()
	{
		IsDirty = false;
	}

	/// <summary>
	/// Drops the pending changes; the live set stays as it was.
	/// </summary>
	public void DiscardBuffer()
	{
		_isDirty = false;
		_laboratoryInstancesBuffer = null;
	}

	/// <summary>
	/// Runs the command from the laboratory's own state and keeps the state it leads to; an ID
	/// that is no laboratory is ignored.
	/// </summary>
	public void ExecuteLaboratoryStateTransition(int entityID, LaboratoryCommandType command)
	{
		LaboratoryMutableModel laboratory;
		if (LaboratoryInstances.TryGetValue(entityID, out laboratory))
		{
			LaboratoryStateMachine.Initialize(laboratory.StateType);
			LaboratoryStateMachine.ExecuteTransition(command);
			laboratory.StateType = LaboratoryStateMachine.State;
		}
	}
}
