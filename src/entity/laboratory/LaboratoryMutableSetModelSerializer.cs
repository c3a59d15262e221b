/*
 * Binds the set serializer to laboratory models. SaveLaboratorySetModelCommand uses it to turn
 * LaboratoryInstances into one string.
 */
using jalnemex.core;
using jalnemex.strategy.serialization;
using UnityEngine;
using jalnemex.strategy.strings;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.entity.laboratory
{
	public class LaboratoryMutableSetModelSerializer : SetModelSerializer<LaboratoryMutableModel>
	{}

}
