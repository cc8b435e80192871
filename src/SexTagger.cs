/*
 * At start, looks up this element's grammatical gender for the current app language and writes the
 * enum name to the object's name or tag. A language without a table changes nothing, and a missing
 * key gives Sex's default value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FunnyFoods;

public class SexTagger : MonoBehaviour {

    public GameElements thisGameElement;
    public bool useOwnerName;

    void Start()
    {
        Sex foodSex;
        Dictionary<GameElements, Sex> sexTable = LanguageData.Instance.GetFoodSex(GlobalSingletonBehaviour<AppState>.instance.currentLangStr.ToLower());
        if (sexTable != null)
        {
            sexTable.TryGetValue(thisGameElement, out foodSex);
            if (useOwnerName)
            {
                transform.name = Enum.GetName(typeof(Sex), foodSex);
            }
            else
            {
                transform.tag = Enum.GetName(typeof(Sex), foodSex);
            }
        }
    }
}
