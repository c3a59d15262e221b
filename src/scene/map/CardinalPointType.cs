/*
 * Map points: centre C, C with one direction, the eight compass directions, then C with two or
 * three.
 */
namespace jalnemex.strategy.scene.map
{
	public enum CardinalPointType
	{
		None,
		C,
		CN,
		CE,
		CS,
		CW,
		N,
		NE,
		E,
		SE,
		S,
		SW,
		W,
		NW,
		CNS,
		CEW,
		CNSE,
		CNSW,
		CENW,
		CESW,
		CSNE,
		CSNW,
		CWNE,
		CWSE
	}
}
