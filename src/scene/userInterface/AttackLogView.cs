/*
 * Turns a list of LogPlateData into on-screen plates. It creates one prefab instance per entry
 * under LogContainer and initializes its LogPlate component. Existing plates are never removed, so
 * repeated calls append.
 */
using System.Collections.Generic;
using jalnemex.strategy.sound;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class AttackLogView : SoundView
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
        public Button DefenceLog;

        public void SetLogs(List<LogPlateData> datas)
        {
            foreach (LogPlateData logPlate in datas)
            {
                AddNewAttackLog(logPlate);
            }
        }

        private void AddNewAttackLog(LogPlateData data)
        {
            GameObject go = Instantiate(LogPlatePrefab);
            // SetParent with one argument keeps the world position, so local position and scale
            // are reset next to put the plate at the container's origin at unit scale.
            go.transform.SetParent(LogContainer);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            LogPlate logPlate = go.GetComponent<LogPlate>();
            logPlate.Initialize(data);
        }
    }
}
