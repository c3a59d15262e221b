/*
 * Keeps a column of alert messages under one parent transform, creating one prefab instance for
 * each message. Once five alert views are held, the oldest is dropped before a new one is added.
 * Two parallel lists track the instances and their AlertView components, and both start empty
 * again on every enable.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using jalnemex.strategy.alerts;

namespace jalnemex.strategy.scene.userInterface
{
    public class AlertSetView : View
    {
        [SerializeField] public GameObject Prefab;
        [SerializeField] private Transform _alertTransform;

        private int _activeMessagesCount;
        private List<GameObject> _msg;
        private List<AlertView> _alertViews;
        
        protected override void OnEnable()
        {
            base.OnEnable();
            // Recreating the lists on enable drops references to alerts made before a disable, so
            // those alerts no longer count toward the limit of five.
            _msg = new List<GameObject>();
            _alertViews = new List<AlertView>();
        }

        internal void SetMessage(string msgText, AlertType alertType)
        {
            // With five alert views held, the oldest is removed first, so the count returns to
            // five after the new alert is added.
            if (_alertViews.Count >= 5)
            {
                DeleteHidenAlert();
            }

            CreateNewAlert(msgText, alertType);
        }

        internal void DeleteHidenAlert()
        {
            // Index 0 holds the oldest entry, because new alerts are appended to both lists and
            // placed as the last sibling.
            GameObject msgForDestroy = _msg[0];
            AlertView alertViewForDestroy = _alertViews[0];
            _msg.Remove(msgForDestroy);
            _alertViews.Remove(alertViewForDestroy);
            Destroy(msgForDestroy);
            Destroy(alertViewForDestroy);
        }

        internal void CreateNewAlert(string msgText, AlertType alertType)
        {
            if (Prefab != null)
            {
                GameObject createdMsg = Instantiate(Prefab);
                createdMsg.transform.SetParent(_alertTransform);
                // Local position and scale are reset after parenting, so the instance sits at the
                // parent's origin at unit size.
                createdMsg.transform.localPosition = Vector3.zero;
                createdMsg.transform.localScale = Vector3.one;
                createdMsg.transform.SetAsLastSibling();

                AlertView alertView = createdMsg.GetComponent<AlertView>();
                if (alertView != null)
                {
                    _alertViews.Add(alertView);
                    alertView.SetMessage(msgText);
                    alertView.SetMessageType(alertType);
                }
                _msg.Add(createdMsg);
            }
        }
    }
}
