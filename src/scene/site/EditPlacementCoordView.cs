/*
 * A text label that switches itself on and shows grid coordinates, such as (3, 5) as 3,5, or
 * switches itself off.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.site
{
    public class EditPlacementCoordView : View
    {
        public void SetGridCoords(Vector2 coords)
        {
            gameObject.SetActive(true);
            GetComponent<Text>().text = string.Format("{0},{1}", coords.x, coords.y);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
