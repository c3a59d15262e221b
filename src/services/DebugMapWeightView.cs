/*
 * Shows one text label per weight. When Elements is null or empty, Display instantiates one Prefab
 * copy per cost under this transform at the matching position. Later calls only rewrite the texts,
 * so the labels keep their first positions.
 */
using jalnemex.core.extensions;
using jalnemex.core.pools;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;

namespace jalnemex.strategy.services
{
    public class DebugMapWeightView : View
    {
        protected List<TextMesh> Elements;

        public GameObject Prefab;

        public DebugMapWeightView()
        {
        }

        public void Display(int[] costs, List<Vector2> positions)
        {
            if (Elements.IsNullOrEmpty())
            {
                Elements = new List<TextMesh>(costs.Length);

                for (int i = 0; i < costs.Length; ++i)
                {
                    GameObject gameObject = GameObject.Instantiate(Prefab);
                    gameObject.transform.SetParent(this.transform, false);
                    gameObject.transform.position = positions[i];
                    TextMesh textMesh = gameObject.GetComponent<TextMesh>();
                    // Sorting order 1000 draws labels above map sprites with lower orders.
                    gameObject.GetComponent<MeshRenderer>().sortingOrder = 1000;
                    Elements.Add(textMesh);
                }
            }

            for (int i = 0; i < costs.Length; i++)
            {
                Elements[i].text = costs[i].ToString();
            }
        }
    }
}
