using System;

namespace Mage.Effects
{
	/// <summary>Settings of the back screen behind the parental gate (AppSettings.EffectSettings).</summary>
	[Serializable]
	public class BackScreenParams
	{
	}
}
