using System;
using FullInspector;
using UnityEngine;

/// <summary>
/// A button on a collider: a tap (InputMT's OnMouseUpAsButtonMT) calls Touch(), which runs DoTouch()
/// unless DoBreakTouch() breaks it. One touch is processed at a time.
/// </summary>
public class ButtonWidget : MonoBehaviour
{
	[Serializable]
	public class WidgetSettings
	{
		[InspectorTooltip("Если false то Touch не выполняется")]
		public bool canExecute = true;

		[InspectorTooltip("Выполнять Touch только после прохождения parental gate")]
		public bool parentalGate;
	}

	[InspectorCategory("Widget")]
	public WidgetSettings widgetSettings = new WidgetSettings();

	private static bool _touchInProcess;

	public static void ResetTouchInProcess()
	{
		_touchInProcess = false;
	}

	public void Touch()
	{
		if (_touchInProcess)
		{
			return;
		}
		_touchInProcess = true;
		try
		{
			if (!DoBreakTouch())
			{
				DoTouch();
			}
		}
		finally
		{
			_touchInProcess = false;
		}
	}

	protected virtual bool DoBreakTouch()
	{
		return !widgetSettings.canExecute;
	}

	protected virtual void DoTouch()
	{
	}

	protected virtual void DoDestroy()
	{
	}

	private void OnMouseUpAsButtonMT()
	{
		Touch();
	}

	private void OnDestroy()
	{
		DoDestroy();
	}
}
