namespace FunnyFoods
{
    using FullInspector;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public partial class LanguageData
    {
        [Serializable]
        public partial class LanguageDataContainer : BaseObject
        {

            [InspectorCategory("RU")]   // название категории, которая будет отображаться при редактирвании - только строчные так как это string
            [InspectorName("Food`s sex")]   // название, которое будет отображаться при редактирвании
            [InspectorCollectionPager(500)]
            public Dictionary<GameElements, Sex> foodSexRU;

            [InspectorCategory("DE")]   // название категории, которая будет отображаться при редактирвании - только строчные так как это string
            [InspectorName("Food`s sex")]   // название, которое будет отображаться при редактирвании
            [InspectorCollectionPager(500)]
            public Dictionary<GameElements, Sex> foodSexDE;

            [InspectorCategory("FR")]   // название категории, которая будет отображаться при редактирвании - только строчные так как это string
            [InspectorName("Food`s sex")]   // название, которое будет отображаться при редактирвании
            [InspectorCollectionPager(500)]
            public Dictionary<GameElements, Sex> foodSexFR;

            [InspectorCategory("SP")]   // название категории, которая будет отображаться при редактирвании - только строчные так как это string
            [InspectorName("Food`s sex")]   // название, которое будет отображаться при редактирвании
            [InspectorCollectionPager(500)]
            public Dictionary<GameElements, Sex> foodSexSP;

            [InspectorCategory("PT")]   // название категории, которая будет отображаться при редактирвании - только строчные так как это string
            [InspectorName("Food`s sex")]   // название, которое будет отображаться при редактирвании
            [InspectorCollectionPager(500)]
            public Dictionary<GameElements, Sex> foodSexPT;

            [InspectorCategory("IT")]   // название категории, которая будет отображаться при редактирвании - только строчные так как это string
            [InspectorName("Food`s sex")]   // название, которое будет отображаться при редактирвании
            [InspectorCollectionPager(500)]
            public Dictionary<GameElements, Sex> foodSexIT;

            [InspectorCategory("UK")]   // название категории, которая будет отображаться при редактирвании - только строчные так как это string
            [InspectorName("Food`s sex")]   // название, которое будет отображаться при редактирвании
            [InspectorCollectionPager(500)]
            public Dictionary<GameElements, Sex> foodSexUK;


            /// <summary>
            /// Shown as a Refresh button in every language category, and also called on first load
            /// of LanguageData.
            /// </summary>
            [InspectorName("Refresh")]
            [InspectorButton]
            [InspectorCategory("RU")]
            [InspectorCategory("DE")]
            [InspectorCategory("FR")]
            [InspectorCategory("SP")]
            [InspectorCategory("PT")]
            [InspectorCategory("IT")]
            [InspectorCategory("UK")]
            public void RefreshDictionaries()
            {
                // Every enum value is added once with HE as the default; enum members sharing a
                // value would make Add throw.
                GameElements[] foods = Enum.GetValues(typeof(GameElements)) as GameElements[];
                if (this.foodSexRU == null || this.foodSexRU.Count == 0)
                {
                    this.foodSexRU = new Dictionary<GameElements, Sex>();
                    for (int i = 0; i < foods.Length; i++)
                    {
                        this.foodSexRU.Add(foods[i], Sex.HE);
                    }
                }
                if (this.foodSexDE == null || this.foodSexDE.Count == 0)
                {
                    this.foodSexDE = new Dictionary<GameElements, Sex>();
                    for (int i = 0; i < foods.Length; i++)
                    {
                        this.foodSexDE.Add(foods[i], Sex.HE);
                    }
                }

                if (this.foodSexFR == null || this.foodSexFR.Count == 0)
                {
                    this.foodSexFR = new Dictionary<GameElements, Sex>();
                    for (int i = 0; i < foods.Length; i++)
                    {
                        this.foodSexFR.Add(foods[i], Sex.HE);
                    }
                }

                if (this.foodSexSP == null || this.foodSexSP.Count == 0)
                {
                    this.foodSexSP = new Dictionary<GameElements, Sex>();
                    for (int i = 0; i < foods.Length; i++)
                    {
                        this.foodSexSP.Add(foods[i], Sex.HE);
                    }
                }

                if (this.foodSexPT == null || this.foodSexPT.Count == 0)
                {
                    this.foodSexPT = new Dictionary<GameElements, Sex>();
                    for (int i = 0; i < foods.Length; i++)
                    {
                        this.foodSexPT.Add(foods[i], Sex.HE);
                    }
                }


                if (this.foodSexIT == null || this.foodSexIT.Count == 0)
                {
                    this.foodSexIT = new Dictionary<GameElements, Sex>();
                    for (int i = 0; i < foods.Length; i++)
                    {
                        this.foodSexIT.Add(foods[i], Sex.HE);
                    }
                }

                if (this.foodSexUK == null || this.foodSexUK.Count == 0)
                {
                    this.foodSexUK = new Dictionary<GameElements, Sex>();
                    for (int i = 0; i < foods.Length; i++)
                    {
                        this.foodSexUK.Add(foods[i], Sex.HE);
                    }
                }
            }
        }
    }
}
