/*
 * A button that opens the store page for the full version. DoBreakTouch refuses the touch if the
 * widget cannot execute, or if a UI view is showing and checkShowUIView is set. It also refuses
 * while widgets are locked, unless ignoreLockWidget is set. With checkFullVersion it further
 * refuses when tracking is on and the full-version app is installed, broadcasting "mg_fvtAction"
 * with CreateUIView instead. DoTouch logs a "touch" event, then logs "open", opens the URI and
 * broadcasts the close message, either at once or inside the parental gate callback.
 */
using FullInspector;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

[DisallowMultipleComponent]
public class GetFullVersionButton : ButtonWidget
{
    #region Serialized Fields
    [InspectorMargin(16), InspectorCategory("Action"), InspectorHeader("Переход в стор на полную версию приложения")]
    public bool checkShowUIView;

    [InspectorCategory("Action"), InspectorTooltip("Если false то позволяет блокировать обработку Touch через AppState.instance.lockWidgets")]
    public bool ignoreLockWidget;

    [InspectorCategory("Action"), InspectorTooltip("Отпралять сообщение в PM: MG_GFV_BUTTON_DO_TOUCH")]
    [InspectorShowIf("usingPlayMaker")]
    public bool broadcastDoTouchPMEvent;
    [InspectorCategory("Action")]
    public bool checkFullVersion = true;
    
    #endregion Serialized Fields
    
    #region implementation
    private bool StartFVT()
    {
        var settings = AppSettings.instance;
        if (!settings.appInfo.trackFullVersion)
        {
            return false;
        }

        // Returns true, and so breaks the touch, only when tracking is enabled and the
        // full-version app is found on the device. Otherwise the store flow goes on.
        if (SysUtilsProxy.AppIsInstalled(settings.appInfo.GetFullVersionAppUrl()))
        {
            Messenger.Broadcast<FVTAction>("mg_fvtAction", FVTAction.CreateUIView);
            return true;
        }
        return false;
    }
    #endregion implementation

    #region ButtonWidget overrides
    protected override bool DoBreakTouch()
    {
        var appState = AppState.instance;
        if (!widgetSettings.canExecute || (checkShowUIView && appState.isShowUIView) || (appState.lockWidgets && !ignoreLockWidget))
        {
            return true;
        }

        if (checkFullVersion)
        {
            return StartFVT();
        }

        return false;
    }

    protected override void DoTouch()
    {
        // With a sender recorded by GFVController, the name gains its suffix. For example, a
        // sender named "Menu" gives "GetFullVersionButton-Menu".
        var eventName = GetType().Name;

        GameObject sender = GFVController.instance.senderEvent;
        string senderName = string.Empty;
        var targetName = gameObject.name;
        if (sender != null)
        {
            senderName = sender.name;
            eventName = eventName + "-" + senderName;
        }
        senderName = senderName.ToUnityAnalytics();
        targetName = targetName.ToUnityAnalytics();

        var touchData = new Dictionary<string, object>();
        touchData.Add("target", targetName);
        touchData.Add("action", "touch");
        Analytics.CustomEvent(eventName, touchData);

        if (widgetSettings.parentalGate)
        {
            var parentalGate = AppState.instance.parentalGateSvc;

            // The open, close and PlayMaker steps are deferred into the callback handed to the
            // gate. They match the else branch step for step.
            parentalGate.CreateUIView(p =>
            {
                var data = new Dictionary<string, object>();
                data.Add("target", targetName);
                data.Add("action", "open");
                Analytics.CustomEvent(eventName, data);
                MgCommonUtils.OpenUriWithAudit(this, AppSettings.instance.appInfo.GetFullVersionUri());
                // GFVController ignores this message when no view is open, so the button also
                // works outside the view.
                Messenger.Broadcast("mg_gfvCloseUIView");
                if (broadcastDoTouchPMEvent) 
                {
                    PlayMakerFSM.BroadcastEvent("MG_GFV_BUTTON_DO_TOUCH");
                }
            });
        }
        else
        {
            var data = new Dictionary<string, object>();
            data.Add("target", targetName);
            data.Add("action", "open");
            Analytics.CustomEvent(eventName, data);
            MgCommonUtils.OpenUriWithAudit(this, AppSettings.instance.appInfo.GetFullVersionUri());
            Messenger.Broadcast("mg_gfvCloseUIView");
            if (broadcastDoTouchPMEvent)
            {
                PlayMakerFSM.BroadcastEvent("MG_GFV_BUTTON_DO_TOUCH");
            }
        }
    }
    #endregion ButtonWidget overrides
}
