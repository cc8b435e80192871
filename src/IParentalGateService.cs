using System;

public interface IParentalGateService
{
	/// <summary>Shows the parental gate; onPassed is called once the gate is passed.</summary>
	void CreateUIView(Action<IParentalGateService> onPassed);
}
