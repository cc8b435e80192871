using System;

namespace Mage.Effects
{
	/// <summary>Settings of the fading effect (AppSettings.EffectSettings); the effect itself is not part of this code.</summary>
	[Serializable]
	public class FadingParams
	{
	}
}
