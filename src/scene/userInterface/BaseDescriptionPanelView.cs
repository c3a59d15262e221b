/*
 * Shows a list of label/value rows on a fixed set of InfoDescriptionPanel objects. Unused panels
 * are hidden, rows beyond the panel count are dropped, and the header object is hidden whenever
 * rows are set.
 */
namespace jalnemex.strategy.scene.userInterface
{
using jalnemex.core;
using jalnemex.strategy.scene;
using System.Collections;
using System.Collections.Generic;
using jalnemex.core.repositories;
using System;
using strange.extensions.injector;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

public class BaseDescriptionPanelView : BaseUiView
{
    public TextMeshProUGUI Header;
    public InfoDescriptionPanel[] Panels;

    /// <summary>
    /// Example: with 3 panels and 2 rows, panel 2 is hidden and panels 0 and 1 are activated and
    /// filled. With 2 panels and 3 rows, the third row is not shown.
    /// </summary>
    public void SetViewData(IList<DescriptionPanelViewData> viewDatas)
    {
        if (this.Header != null)
        {
            // The header is hidden on every call, including calls from the ViewData overload.
            this.Header.gameObject.SetActive(false);
        }

        // With no panel array nothing else changes, apart from the header being hidden.
        if(this.Panels == null)
        {
            return;
        }

        // The first pass only hides panels whose index has no row.
        for (int i = 0; i < this.Panels.Length; i++)
        {
            if (i < viewDatas.Count)
            {
                continue;
            }
            InfoDescriptionPanel infoDescriptionPanel = this.Panels[i];
            infoDescriptionPanel.gameObject.SetActive(false);
        }

        for (int i = 0; i < viewDatas.Count; i++)
        {
            // Stops once the rows outrun the panels.
            if (this.Panels.Length <= i)
            {
                return;
            }
            DescriptionPanelViewData viewData = viewDatas[i];
            InfoDescriptionPanel infoDescriptionPanel = this.Panels[i];
            infoDescriptionPanel.gameObject.SetActive(true);
            infoDescriptionPanel.SetLabelText(viewData.LabelText);
            infoDescriptionPanel.SetValueText(viewData.ValueText);
        }
    }

    /// <summary>
    /// Assigns the header text and then passes the rows to the list overload, which hides the
    /// header object.
    /// </summary>
    public void SetViewData(ViewData viewData)
    {
        this.Header.text = viewData.Header;
        this.SetViewData(viewData.ViewDatas);
    }

    public class ViewData
    {
        public string Header;
        public List<DescriptionPanelViewData> ViewDatas;
    }
}
}
