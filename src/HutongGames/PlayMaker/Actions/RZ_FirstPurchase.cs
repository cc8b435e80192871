/*
 * Stores the first-launch time in PlayerPrefs "FirstDay" once, only while that key is empty. The
 * numbers are joined with '_' without zero padding and end with a trailing '_', which
 * RZ_FirstPurchaseConvertor needs to parse the minute. While the state is active, it then counts
 * whole seconds into "TimeToFirstPurchase".
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("UnityAnalitics[RZ]")]
	[Tooltip("Расчет времени от первого открытия до первой валютной покупки с момента первого запуска")]
	public class RZ_FirstPurchase : FsmStateAction
	{


        int seconds, day, minute, hour, month, year; float ticker;
        string firstDay, dayS;
        System.DateTime date;
        public override void OnEnter()
		{
            dayS = PlayerPrefs.GetString("FirstDay");
            if (dayS.Length == 0) //сработает при первом запуске
            {
                minute = System.DateTime.Now.Minute;
                hour = System.DateTime.Now.Hour;
                day = System.DateTime.Now.Day;
                month = System.DateTime.Now.Month;
                year = System.DateTime.Now.Year;

                
                firstDay = year + "_" + month + "_" + day +"_"+ hour+ "_" + minute+"_";//запись "2016_09_30_15_45_"
                PlayerPrefs.SetString("FirstDay", firstDay);
            }
            // Loaded on every entry, so the count picks up from its saved value across sessions.
            seconds = PlayerPrefs.GetInt("TimeToFirstPurchase", 0);
            PlayerPrefs.Save();

        }
		
		public override void OnUpdate()
		{
            ticker += Time.deltaTime;
            // Reset to 0 rather than reduced by 1, so any time beyond the full second is dropped
            // from the count.
            if (ticker >= 1f) //интервал 1 сек
            {
                PlayerPrefs.SetInt("TimeToFirstPurchase", seconds += 1);
                ticker = 0;
            }
            PlayerPrefs.Save();
        }
	}
}
