/*
 * Holds per-language tables that map each game element to a grammatical gender, loaded once as a
 * lazily created singleton. Instance loads the asset from resources and fills any empty table. If
 * loading throws, a new empty instance is made and its tables get default values instead.
 * GetFoodSex picks a table by language code.
 */
namespace FunnyFoods
{
    using UnityEngine;
    using System.Collections.Generic;
    using FullInspector;

    public partial class LanguageData : ScriptableObject
    {
        private static LanguageData _instance;
        public LanguageDataContainer languageDataContainer;

        /// <summary>
        /// Any exception during loading, including one from the refresh, falls into the catch, so
        /// callers get a filled instance instead of the exception.
        /// </summary>
        public static LanguageData Instance
        {
            get
            {
                try
                {
                    if (_instance == null)
                    {
                            _instance = MgUnityHelper.CreateFromResources<LanguageData>("LangData/", "FunnyFoods.LanguageData", ".asset");
                            _instance.InitializeDictionaries();                        
                    }
                }
                catch
                {
                    // A fresh instance gets an empty container, which the refresh fills with defaults.
                    _instance = ScriptableObject.CreateInstance<LanguageData>();
                    _instance.languageDataContainer = new LanguageDataContainer();
                    _instance.InitializeDictionaries();
                }   
                return _instance;
            }            
        }

        private void InitializeDictionaries()
        {
            languageDataContainer.RefreshDictionaries();
        }

        public Dictionary<GameElements, Sex> GetFoodSex(string language)
        {
            // Codes are matched exactly and are case-sensitive, so callers pass lowercase. The
            // code es maps to the SP table, and any other code, such as en, returns null.
            switch (language)
            {
                case "ru": return languageDataContainer.foodSexRU;
                case "de": return languageDataContainer.foodSexDE;
                case "fr": return languageDataContainer.foodSexFR;
                case "es": return languageDataContainer.foodSexSP;
                case "pt": return languageDataContainer.foodSexPT;
                case "it": return languageDataContainer.foodSexIT;
                case "uk": return languageDataContainer.foodSexUK;
                default: return null;
            }
        }
    }
}
