/*
 * Turns on one child of the owning object each time the state is entered. The child is chosen from
 * the global FF2/GameLang string and the global FF2/soonDays count. For "ru" and "uk", a count of
 * 1 picks "day", 2 to 4 pick "dayZ", and 5 to 20 pick "dayS". For "en", "fr", "it" and "pt", 1
 * picks "day" and 2 to 20 pick "dayS". Any other language code, or a count outside 1 to 20,
 * matches no case, so nothing is activated. The action only ever activates children and never
 * hides any.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Beldero.Utils;

namespace HutongGames.PlayMaker.Actions {
		/// <summary>
		/// Has no fields of its own. All input comes from global variables, so what it does depends
		/// only on those globals and on the owner's child names.
		/// </summary>
		public class RZ_MapDayForm : FsmStateAction {
			



			/// <summary>
			/// Reads the language first, then the day count inside the branch for that language,
			/// and calls SetActive(true) on the child looked up by name on Owner.
			/// </summary>
			public override void OnEnter()
			{

		// A switch on a string uses ordinal, case-sensitive equality, so "RU" or "ru " match
		// nothing. A null value also matches no case and leaves every child as it was.
		switch (FsmVariables.GlobalVariables.GetFsmString("FF2/GameLang").Value)
		{
			case "ru":
				{
					// soonDays is read again in each language branch, but only one branch runs, so
					// it is read once per entry. A value of 0, a negative value, or anything from
					// 21 up falls through every case below.
					switch (FsmVariables.GlobalVariables.GetFsmInt("FF2/soonDays").Value)
					{
						// Example: with soonDays 3 this branch reaches case 3 and activates
						// "dayZ"; with soonDays 7 it activates "dayS".
						case 1:
							// Only SetActive(true) is called. If the state is entered again with a
							// different count, the child turned on earlier stays on next to the
							// new one.
							Owner.GetChildByName("day").SetActive(true);
							break;
						// Cases 2, 3 and 4 give the same result but are written out one by one, so
						// moving the boundary means editing each case separately.
						case 2:
							Owner.GetChildByName("dayZ").SetActive(true);
							break;
						case 3:
							Owner.GetChildByName("dayZ").SetActive(true);
							break;
						case 4:
							Owner.GetChildByName("dayZ").SetActive(true);
							break;
						// From 5 through 20 every case in this branch activates "dayS".
						case 5:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 6:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 7:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 8:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 9:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 10:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 11:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 12:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 13:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 14:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 15:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 16:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 17:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 18:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 19:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 20:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
					}
					// Leaves the language switch. C# does not let a case section fall through into
					// the next one.
					break;
				}
			// Example: soonDays 3 here activates "dayS", not "dayZ" as in the "ru" branch, because
			// this branch uses only two child names.
			case "en":
				{
					switch (FsmVariables.GlobalVariables.GetFsmInt("FF2/soonDays").Value)
					{
						case 1:
							Owner.GetChildByName("day").SetActive(true);
							break;
						// Every count from 2 to 20 takes "dayS" in this branch.
						case 2:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 3:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 4:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 5:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 6:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 7:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 8:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 9:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 10:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 11:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 12:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 13:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 14:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 15:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 16:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 17:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 18:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 19:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 20:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
					}
					break;
				}
			// Same mapping as "en": 1 gives "day", and 2 to 20 give "dayS".
			case "fr":
				{
					switch (FsmVariables.GlobalVariables.GetFsmInt("FF2/soonDays").Value)
					{
						case 1:
							Owner.GetChildByName("day").SetActive(true);
							break;
						case 2:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 3:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 4:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 5:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 6:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 7:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 8:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 9:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 10:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 11:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 12:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 13:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 14:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 15:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 16:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 17:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 18:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 19:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 20:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
					}
					break;
				}
			// Same two-name mapping as "en" and "fr".
			case "it":
				{
					switch (FsmVariables.GlobalVariables.GetFsmInt("FF2/soonDays").Value)
					{
						case 1:
							Owner.GetChildByName("day").SetActive(true);
							break;
						case 2:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 3:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 4:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 5:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 6:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 7:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 8:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 9:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 10:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 11:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 12:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 13:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 14:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 15:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 16:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 17:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 18:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 19:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 20:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
					}
					break;
				}
			// Same two-name mapping as the "en", "fr" and "it" branches.
			case "pt":
				{
					switch (FsmVariables.GlobalVariables.GetFsmInt("FF2/soonDays").Value)
					{
						case 1:
							Owner.GetChildByName("day").SetActive(true);
							break;
						case 2:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 3:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 4:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 5:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 6:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 7:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 8:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 9:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 10:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 11:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 12:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 13:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 14:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 15:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 16:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 17:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 18:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 19:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 20:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
					}
					break;
				}
			// The "uk" branch repeats the three-way split of "ru" case for case. Keeping the two
			// codes in step means editing both blocks.
			case "uk":
				{
					switch (FsmVariables.GlobalVariables.GetFsmInt("FF2/soonDays").Value)
					{
						case 1:
							Owner.GetChildByName("day").SetActive(true);
							break;
						// Counts 2 to 4 map to "dayZ" here, as in "ru". For example, soonDays 2
						// activates "dayZ".
						case 2:
							Owner.GetChildByName("dayZ").SetActive(true);
							break;
						case 3:
							Owner.GetChildByName("dayZ").SetActive(true);
							break;
						case 4:
							Owner.GetChildByName("dayZ").SetActive(true);
							break;
						// From 5 the branch switches to "dayS", which holds through 20.
						case 5:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 6:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 7:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 8:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 9:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 10:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 11:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 12:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 13:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 14:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 15:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 16:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 17:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 18:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 19:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
						case 20:
							Owner.GetChildByName("dayS").SetActive(true);
							break;
					}
					break;
				}
		}

		}
}
}
