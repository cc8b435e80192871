/*
 * Closes the get-full-version view. A touch logs a "close" analytics event and broadcasts
 * "mg_gfvCloseUIView", which GFVController handles. Touches are refused while that controller is
 * already closing. Escape acts as a touch unless a parental gate is showing.
 */
using FullInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

[DisallowMultipleComponent]
public class GFVCloseView : ButtonWidget
{
    #region Serialized Fields
    [InspectorMargin(16), InspectorCategory("Action"), InspectorHeader("Закрытие Get Full Version UIView:")]
    public bool callUnloadAssets;
    #endregion Serialized Fields

    #region ButtonWidget overrides
    protected override bool DoBreakTouch()
    {
        var op = base.DoBreakTouch();
        if (!op)
        {
            // Even when the base allows the touch, it is broken while a close is pending, so
            // repeated presses during the close delay do nothing.
            op = GFVController.instance.isClosingView;
        }
        return op;
    }

    protected override void DoTouch()
    {
        if (GFVController.instance.isClosingView)
        {
            return;
        }
        // The event is named after GetFullVersionButton, so close events are grouped with that
        // button's touch and open events.
        var eventName = typeof(GetFullVersionButton).Name;
        var data = new Dictionary<string, object>();
        data.Add("action", "close");
        Analytics.CustomEvent(eventName, data);

        Messenger.Broadcast("mg_gfvCloseUIView");
    }

    protected override void DoDestroy()
    {
        if (callUnloadAssets)
        {
            Resources.UnloadUnusedAssets();
        }
    }

    // закрытие по "назад"
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && !AppState.instance.isShowParentalGate)
        {
            Input.ResetInputAxes();
            Touch();
        }
    }
    #endregion ButtonWidget overrides
}
