/*
 * Shows a rating by switching each child slot between its first and second sub-object.
 */
using UnityEngine;

public class BattleSelectionStars : MonoBehaviour {

	public void SetStars(int stars)
    {
        int i = 0;

        foreach(RectTransform child in transform)
        {
            // Example: stars 2 over three slots turns on sub-object 1 in slots 0 and 1 only.
            if(i < stars)
            {
                child.GetChild(0).gameObject.SetActive(false);
                child.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                child.GetChild(0).gameObject.SetActive(true);
                child.GetChild(1).gameObject.SetActive(false);
            }

            i++;
        }
    }
}
