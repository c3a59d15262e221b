/*
 * Holds the defence log popup's buttons and plate container, and turns plate data into on-screen
 * plates. SetLogs instantiates LogPlatePrefab once per entry, in list order, and initializes that
 * plate's LogPlate component with the entry. Existing plates are kept, so each call appends.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using System.Collections.Generic;
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;
    using UnityEngine;
    using UnityEngine.UI;

    public class DefenceLogView : SoundView
    {
        [SerializeField]
        public GameObject LogPlatePrefab;

        [SerializeField]
        public Transform LogContainer;

        [SerializeField]
        public Button CloseButton;

        [SerializeField]
        public Button BackgroundButton;
        
        [SerializeField]
        public Button AttackLog;

        public DefenceLogView(){}

        public void SetLogs(List<LogPlateData> datas)
        {
            foreach (LogPlateData d in datas)
            {
                AddNewDefenseLog(d);
            }
        }

        private void AddNewDefenseLog(LogPlateData data)
        {
            GameObject plateObj = Instantiate(LogPlatePrefab);
            plateObj.transform.SetParent(LogContainer);
            // SetParent keeps the world transform by default, so local position and scale are
            // reset. This puts the plate at the container's origin with unit scale.
            plateObj.transform.localPosition = Vector3.zero;
            plateObj.transform.localScale = Vector3.one;

            LogPlate plate = plateObj.GetComponent<LogPlate>();
            plate.Initialize(data);

        }

    }
}
