using System;

/// <summary>
/// Sets the parental-gate view mode while the gate is up. Its view is not part of this code, so the
/// callback waits until the gate reports it was passed.
/// </summary>
public class ParentalGateService : IParentalGateService
{
	private Action<IParentalGateService> _onPassed;

	public void CreateUIView(Action<IParentalGateService> onPassed)
	{
		_onPassed = onPassed;
		AppState.instance.uiViewMode |= MageAppUIViewMode.ParentalGateView;
	}

	/// <summary>Called by the gate's view when the adult passed it.</summary>
	public void OnPassed()
	{
		AppState.instance.uiViewMode &= ~MageAppUIViewMode.ParentalGateView;
		Action<IParentalGateService> onPassed = _onPassed;
		_onPassed = null;
		if (onPassed != null)
		{
			onPassed(this);
		}
	}
}
