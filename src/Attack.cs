/// <summary>
/// Immutable pair of an attack's destruction and deployed-army values, set once in the constructor
/// and exposed read-only.
/// </summary>
public class Attack
{
	private float _destruction;
	private float _deployedArmy;

	public Attack(float destruction, float deployedArmy)
	{
		_destruction = destruction;
		_deployedArmy = deployedArmy;
	}

	public float Destruction
	{
		get
		{
			return _destruction;
		}
	}

	public float ArmyDeployed
	{
		get
		{
			return _deployedArmy;
		}
	}
}
