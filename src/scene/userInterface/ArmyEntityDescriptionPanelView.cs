/*
 * Fills an inspector-assigned array of ArmyStatisticPanel rows by index, setting the label, the
 * value, or both on the panel at that position.
 */
using jalnemex.strategy.entity;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class ArmyEntityDescriptionPanelView : View
    {
        [SerializeField] private ArmyStatisticPanel[] _propertyPanels;

        /// <summary>
        /// The index must lie within the assigned array, since it is used without a bounds check.
        /// </summary>
        internal void SetEntityPropertyLabelText(int index, string text)
        {
            this._propertyPanels[index].SetLabelText(text);
        }
        internal void SetEntityPropertyValueText(int index, string text)
        {
            this._propertyPanels[index].SetValueText(text);
        }
        internal void SetEntityPropertyPanelData(int index, string labelText, string valueText)
        {
            this._propertyPanels[index].SetLabelText(labelText);
            this._propertyPanels[index].SetValueText(valueText);
        }
    }
}
