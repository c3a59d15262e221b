/*
 * Base view that lets a subclass choose whether the base View lifecycle hooks run. By default
 * SelfManaged is true, and Awake, OnEnable and Start skip the base calls; a subclass returning
 * false gets them forwarded.
 */
namespace jalnemex.strategy.scene.userInterface
{
using strange.extensions.injector;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BaseUiView : View
{
    public virtual bool SelfManaged
    {
        get { return true; }
    }

    /// <summary>
    /// Fixed to true for every view derived from this class.
    /// </summary>
    public override bool shouldRegister
    {
        get
        {
            return true;
        }
    }

    protected override void Awake()
    {
        if (!this.SelfManaged)
        {
            base.Awake();
        }
    }

    protected override void OnEnable()
    {
        if (!this.SelfManaged)
        {
            base.OnEnable();
        }
    }

    protected override void Start()
    {
        if (!this.SelfManaged)
        {
            base.Start();
        }
    }
}
}
