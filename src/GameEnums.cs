/// <summary>On or off, for BackgroundSoundControl.</summary>
public enum Status
{
	OFF,
	ON
}

/// <summary>Where a spoken name's object stands relative to the action's owner.</summary>
public enum AudioGO
{
	Golova,
	Pers,
	PersControl,
	Head,
	HeadControl
}

/// <summary>What a spoken clip names.</summary>
public enum MuteTypes
{
	FoodName,
	PersName,
	PersHeadName,
	SizeName,
	PurityName,
	ColorName
}

/// <summary>Languages whose size, purity and colour words take the food's gender.</summary>
public enum SpecificLanguages
{
	ru,
	de,
	fr,
	es,
	pt,
	it,
	uk
}

/// <summary>Languages with the game's texts ready.</summary>
public enum ReadyLanguages
{
	en,
	ru,
	de,
	fr,
	es,
	pt,
	it,
	uk
}

/// <summary>Analytics parameter keys.</summary>
public enum UAnalParameters
{
	Scene,
	Level,
	Food,
	Button,
	Language
}
