using System;
using UnityEngine;

/// <summary>
/// Shows the parental gate: its view (Resources/parentalGateUIView) under AppState's UI container, with
/// the parental-gate view mode set while it is up. The gate's challenge is not part of this code: the
/// view reports a pass through OnPassed, which closes the view and calls back. A view destroyed
/// without a pass (the back key) only clears the mode.
/// </summary>
public class ParentalGateService : IParentalGateService
{
	private Action<IParentalGateService> _onPassed;
	private GameObject _view;

	private class View : MonoBehaviour
	{
		public ParentalGateService service;

		private void OnDestroy()
		{
			service.Close(gameObject);
		}
	}

	public void CreateUIView(Action<IParentalGateService> onPassed)
	{
		_onPassed = onPassed;
		_view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("parentalGateUIView"));
		_view.transform.parent = AppState.instance.uiContainer.transform;
		_view.AddComponent<View>().service = this;
		AppState.instance.uiViewMode |= MageAppUIViewMode.ParentalGateView;
	}

	/// <summary>Called by the gate's view when the adult passed it.</summary>
	public void OnPassed()
	{
		Action<IParentalGateService> onPassed = _onPassed;
		UnityEngine.Object.Destroy(_view);
		Close(_view);
		if (onPassed != null)
		{
			onPassed(this);
		}
	}

	private void Close(GameObject view)
	{
		if (!ReferenceEquals(view, _view))
		{
			return;
		}
		_view = null;
		_onPassed = null;
		AppState.instance.uiViewMode &= ~MageAppUIViewMode.ParentalGateView;
	}
}
