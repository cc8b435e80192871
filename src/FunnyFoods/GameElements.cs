namespace FunnyFoods
{
	/// <summary>The foods of the game.</summary>
	public enum GameElements
	{
		Apple,
		Banana,
		Carrot,
		Cherry,
		Grape,
		Lemon,
		Orange,
		Pear,
		Pizza,
		Tomato
	}
}
