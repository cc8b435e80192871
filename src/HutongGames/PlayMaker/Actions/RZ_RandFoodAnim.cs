/*
 * Picks one name at random from the flags that are set, stores it in storeString, and finishes in
 * the same frame. Each true flag adds a string equal to its own field name, and every added name
 * is equally likely to be picked.
 */
using UnityEngine;
using System.Collections.Generic;
namespace HutongGames.PlayMaker.Actions
{
    // Помещает случайный результат в переменную
    public class RZ_RandFoodAnim : FsmStateAction
    {
		public FsmBool PERS_OGLYADIVANIE;
		public FsmBool PERS_PodPalcem;
		public FsmBool PERS_RADOST;
		public FsmBool PERS_OGLYADIVANIE_1;
		public FsmBool PERS_PLYUSHCHIT;
		public FsmBool PERS_RADOSTx3;
		public FsmBool PERS_RADOSTx3_w;
		public FsmBool PERS_SHTIRIT;
		public FsmBool PERS_SUPERradost;
		public FsmBool PERS_TARASHCHIT;
		public FsmBool PERS_UDIVLENIE;
		public FsmBool PERS_UDIVLENIE_1;
		public FsmBool PERS_URA;
		public FsmBool PERS_URA_w;

		/// <summary>
		/// Must be bound to a variable, since the picked name is written into it.
		/// </summary>
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmString storeString;
	
		public override void OnEnter()
		{
			DoSelectRandomString();
			Finish();
		}

		private void DoSelectRandomString()
		{
			// Names go in as FsmString through the implicit conversion from string, in field
			// order. Integer Random.Range excludes its upper bound, so the drawn index runs from 0
			// to Count-1.
			var items = new List<FsmString>();

			if(PERS_OGLYADIVANIE.Value) items.Add("PERS_OGLYADIVANIE");
			if(PERS_PodPalcem.Value) items.Add("PERS_PodPalcem");
			if(PERS_RADOST.Value) items.Add("PERS_RADOST");
			if(PERS_OGLYADIVANIE_1.Value) items.Add("PERS_OGLYADIVANIE_1");
			if(PERS_PLYUSHCHIT.Value) items.Add("PERS_PLYUSHCHIT");
			if(PERS_RADOSTx3.Value) items.Add("PERS_RADOSTx3");
			if(PERS_RADOSTx3_w.Value) items.Add("PERS_RADOSTx3_w");
			if(PERS_SHTIRIT.Value) items.Add("PERS_SHTIRIT");
			if(PERS_SUPERradost.Value) items.Add("PERS_SUPERradost");
			if(PERS_TARASHCHIT.Value) items.Add("PERS_TARASHCHIT");
			if(PERS_UDIVLENIE.Value) items.Add("PERS_UDIVLENIE");
			if(PERS_UDIVLENIE_1.Value) items.Add("PERS_UDIVLENIE_1");
			if(PERS_URA.Value) items.Add("PERS_URA");
			if(PERS_URA_w.Value) items.Add("PERS_URA_w");
            
			
			// If no flag is true the list is empty and the string keeps its value.
			if (items.Count > 0) storeString.Value = items[Random.Range(0, items.Count)].Value;
		}
    }
}
