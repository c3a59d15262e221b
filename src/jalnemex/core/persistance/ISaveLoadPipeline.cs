/*
 * A parameterless Load and Save pair.
 */
using UnityEngine;

namespace jalnemex.core.persistance
{
	public interface ISaveLoadPipeline
	{
		void Load();
		void Save();
	}
}
