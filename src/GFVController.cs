/*
 * Keeps at most one get-full-version view alive and drives it by messages. "mg_gfvCreateUIView"
 * loads a prefab picked by the current language, falling back to the default language. It
 * instantiates the prefab, optionally parents it, adds its mode bits to AppState.uiViewMode and
 * replies with "mg_gfvShowUIView" carrying success. "mg_gfvCloseUIView" raises a closing flag,
 * waits the configured time, then destroys the view, clears its mode bits and sender, and
 * broadcasts "mg_gfvAfterCloseUIView". Listeners are added in DoAwake and removed in DoDestroy.
 */
using UnityEngine;

public class GFVController : GlobalSingletonBehaviour<GFVController>
{
    #region members
    GameObject _gfvUIViewInstance;
    MageAppUIViewMode _gfvUIViewMode;// ui режим от параметров вьюхи

    GameObject _senderEvent;
    #endregion

    #region GFV UIView
    private bool CreateUIView(GameObject parentUIView, GameObject sender)
    {
        // The recorded mode counts as well as the instance, so a second view is refused until
        // RealaseUIView has reset the mode to None.
        if (_gfvUIViewInstance != null || _gfvUIViewMode != MageAppUIViewMode.None)
        {// одна фулл версия UIView
            return false;
        }

        var prefabs = AppSettings.instance.iap.getFullVersionUriPrefabs;
        string path = prefabs.SafeGetByDefKey(GlobalSingletonBehaviour<AppState>.instance.currentLang, AppSettings.instance.ui.defaultLang);
        var asset = Resources.Load(path) as GameObject;
        if (asset == null)
        {
            return false;
        }
        _gfvUIViewInstance = Instantiate(asset);

        _gfvUIViewMode = AppSettings.instance.iap.getFullVersionViewMode;
        // The bits are OR-ed in so other views' bits survive, and RealaseUIView later clears only
        // these bits with AND-NOT.
        GlobalSingletonBehaviour<AppState>.instance.uiViewMode |= _gfvUIViewMode;

        _gfvUIViewInstance.name = asset.name;

        _senderEvent = sender;

        if (parentUIView)
        {
            // Assigning transform.parent keeps the world position, so local position and scale are
            // copied from the prefab afterwards.
            _gfvUIViewInstance.transform.parent = parentUIView.transform;
            _gfvUIViewInstance.transform.localPosition = asset.transform.localPosition;
            _gfvUIViewInstance.transform.localScale = asset.transform.localScale;
        }
        return true;
    }

    private void OnCreateUIView(GameObject parentUIView, GameObject sender = null)
    {
        var op = CreateUIView(parentUIView, sender);
        Messenger.Broadcast<bool>("mg_gfvShowUIView", op);
    }

    bool __isclosing;
    public bool isClosingView { get { return __isclosing; } }

    private void OnCloseUIView()
    {
        // A close request is ignored while one is pending or when no view exists.
        if (__isclosing || _gfvUIViewInstance == null)
        {
            return;
        }
        __isclosing = true;

        var config = AppSettings.instance.iap;
        if (config.broadcastPMEvents)
        {
            PlayMakerFSM.BroadcastEvent("MG_GFV_BEFORE_CLOSE_UIVIEW");
        }

        StartCoroutine(MgCoroutineHelper.WaitThenCallback(config.timeWaitBeforeClose, () =>
        {
            if (RealaseUIView())
            {
                Messenger.Broadcast("mg_gfvAfterCloseUIView");
                if (config.broadcastPMEvents)
                {
                    PlayMakerFSM.BroadcastEvent("MG_GFV_CLOSE_UIVIEW");
                }
            }
            // The flag is cleared even when the release returns false, so later close requests are
            // not blocked.
            __isclosing = false;
        }));
    }

    public bool RealaseUIView()
    {
        _senderEvent = null;
        GlobalSingletonBehaviour<AppState>.instance.uiViewMode &= ~_gfvUIViewMode;
        // True only when a non-None mode was recorded, so a second call in a row returns false.
        var op = _gfvUIViewMode != MageAppUIViewMode.None;
        _gfvUIViewMode = MageAppUIViewMode.None;

        if (_gfvUIViewInstance != null)
        {
            Destroy(_gfvUIViewInstance);
            _gfvUIViewInstance = null;
        }
        return op;
    }

    public GameObject senderEvent
    {
        get { return _senderEvent; }
    }

    #endregion GFV UIView

    #region from GlobalSingletonBehaviour
    protected override void DoAwake()
    {
        Messenger.AddListener<GameObject, GameObject>("mg_gfvCreateUIView", OnCreateUIView);
        Messenger.AddListener("mg_gfvCloseUIView", OnCloseUIView);
    }

    protected override void DoDestroy()
    {
        // Removal is attempted only while the message name is still in the event table.
        if (Messenger.eventTable.ContainsKey("mg_gfvCreateUIView"))
        {
            Messenger.RemoveListener<GameObject, GameObject>("mg_gfvCreateUIView", OnCreateUIView);
        }

        if (Messenger.eventTable.ContainsKey("mg_gfvCloseUIView"))
        {
            Messenger.RemoveListener("mg_gfvCloseUIView", OnCloseUIView);
        }
    }
    #endregion from GlobalSingletonBehaviour
}
