/*
 * Copies the inspector-set Version into static V when Start runs, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GameVersionManager : MonoBehaviour
{
	public string Version;
	public static string V = string.Empty;

	void Start ()
	{
		GameVersionManager.V = Version;
	}
}
