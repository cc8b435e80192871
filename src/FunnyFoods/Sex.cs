namespace FunnyFoods
{
	/// <summary>Grammatical gender of a food's name; the names are also tags.</summary>
	public enum Sex
	{
		HE,
		SHE,
		IT,
		THEY
	}
}
