/*
 * On entry, turns purchase timing into three text labels and finishes in the same frame. GroupName
 * buckets the seconds that RZ_FirstPurchase counted under "TimeToFirstPurchase". GroupLongName
 * buckets the wall-clock time since the "FirstDay" value, which it parses back from the
 * underscore-separated string that action wrote. WaitTime buckets the global FsmInt "FF2/IAPwait",
 * which is then reset to 0. "FirstDay" must already be set: on an empty string the first Substring
 * throws.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("UnityAnalitics[RZ]")]
	[Tooltip("Введение параметра времени до первой покупки")]
	public class RZ_FirstPurchaseConvertor : FsmStateAction
	{

        [Tooltip("Параметр группирует кол-во игроков по времени от первого открытия до первой покупки")]
        public FsmString GroupName;
        [Tooltip("Параметр группирует кол-во игроков по времени, прошедшее с установки до первой покупки")]
        public FsmString GroupLongName;
        [Tooltip("Параметр группирует кол-во игроков по времени, которое пришлось ожидать после первого клика по iap кнопке до сообщения о платеже\n У оформленных платежей записана активная задержка от 0 до 600.\n Задержка >600 секунд допускает случаи, когда игрок оформил платеж и закрыл игру не дождавшись флага об окончании транзакции")]
        public FsmString WaitTime;


        int seconds, day, minute, hour, month, year;
        int seporatorIndexM, seporatorIndexD, seporatorIndexH, seporatorIndexMin;
		public override void OnEnter()
		{
            // A missing key reads as 0. Every upper bound is inclusive, so 600 s gives "0-10
            // minutes" and 601 s gives "10-30 minutes".
            seconds = PlayerPrefs.GetInt("TimeToFirstPurchase", 0);

            //Группировка времени потраченного на первую покупку с момента первичного запуска 
            if (seconds <= 600)// до 10 минут
            {
                GroupName.Value = "0-10 minutes";
            }
            else if (seconds <= 1800) //  10-30mins
            {
                GroupName.Value = "10-30 minutes";
            }
            else if (seconds <= 3600)//  30 - 60 mins
            {
                GroupName.Value = "30-60 minutes";
            }
            else if (seconds <= 7200)//1-2 hour
            {
                GroupName.Value = "1-2 hour";
            }
            else if (seconds <= 10800)//2-3 hour
            {
                GroupName.Value = "2-3 hour";
            }
            else if (seconds <= 18000)//3-5 hour
            {
                GroupName.Value = "3-5 hour";
            }
            else if (seconds <= 36000)//5-10 hour
            {
                GroupName.Value = "5-10 hour";
            }
            else if (seconds <= 72000)//10-20 hour
            {
                GroupName.Value = "10-20 hour";
            }
            else if (seconds > 72000)//20+ hour
            {
                // Reached for anything above 72000 s, since every smaller value took an earlier
                // branch.
                GroupName.Value = "20+ hour";
            }


            // Группировка  по времени, прошедшему от первого запуска до первой покупки 
            // обращение к последнему сохраняемому значению
            string dayString = PlayerPrefs.GetString("FirstDay");// формат "2016_09_30_15_0_" год-месяц-день-час-минуты
            //поиск первого разделителя "_"
            year = int.Parse(dayString.Substring(0, 4));
            // The year is read as the first four characters, so the '_' is expected at index 4 and
            // the month search starts at index 5.
            seporatorIndexM = dayString.IndexOf("_", 5);
            // Each field runs from just past the previous '_' up to the next one. With a one-digit
            // month the next '_' is at index 6, so Substring(5, 1) takes that digit. A two-digit
            // month gives a length of 2.
            month = int.Parse(dayString.Substring(5, seporatorIndexM - 5));
            seporatorIndexD = dayString.IndexOf("_", seporatorIndexM + 1);
            day = int.Parse(dayString.Substring(seporatorIndexM + 1, seporatorIndexD - (seporatorIndexM + 1)));
            seporatorIndexH = dayString.IndexOf("_", seporatorIndexD + 1);
            hour = int.Parse(dayString.Substring(seporatorIndexD + 1, seporatorIndexH - (seporatorIndexD + 1)));
            // The minute field ends at the trailing '_'. If that '_' were absent, IndexOf would
            // return -1 and the negative Substring length would throw.
            seporatorIndexMin = dayString.IndexOf("_", seporatorIndexH + 1);
            minute = int.Parse(dayString.Substring(seporatorIndexH + 1, seporatorIndexMin - (seporatorIndexH + 1)));

            // Only minutes were stored, so seconds are 0 and the span measured below can be up to
            // 59 s longer than the real elapsed time.
            System.DateTime savedDate = new System.DateTime(year, month, day, hour, minute, 0);
            // вычленяем кол-во дней/часов/минут между сохраненной датой первого запуска игры и совершением первого платежа
            if ((System.DateTime.Now - savedDate).Days < 1)
            {
                // Hours is the hour part of the span, not the total hours. For example, 3 h 59 min
                // gives 3 and lands in "0-3 hour", while 4 h gives "3-5 hour". Inside this branch
                // Hours is at most 23, so one of the four labels always applies.
                if ((System.DateTime.Now-savedDate).Hours <= 3)
                {
                    GroupLongName.Value = "0-3 hour";
                }
                else if ((System.DateTime.Now - savedDate).Hours <= 5)
                {
                    GroupLongName.Value = "3-5 hour";
                }
                else if ((System.DateTime.Now - savedDate).Hours <= 10)
                {
                    GroupLongName.Value = "5-10 hour";
                }
                else if ((System.DateTime.Now - savedDate).Hours <= 23)
                {
                    GroupLongName.Value = "10-23 hour";
                }
            }
            else if ((System.DateTime.Now- savedDate).Days <= 3)
            {
                // Days 1 to 3 land here; a boundary value such as 7 days goes to the lower group.
                GroupLongName.Value = "2-3 days";
            }
            else if ((System.DateTime.Now - savedDate).Days <= 7)
            {
                GroupLongName.Value = "3-7 days";
            }
            else if ((System.DateTime.Now - savedDate).Days <= 10)
            {
                GroupLongName.Value = "7-10 days";
            }
            else if ((System.DateTime.Now - savedDate).Days <= 15)
            {
                GroupLongName.Value = "10-15 days";
            }
            else if ((System.DateTime.Now - savedDate).Days <= 30)
            {
                GroupLongName.Value = "15-30 days";
            }
            else if ((System.DateTime.Now - savedDate).Days >= 30)
            {
                // Only spans above 30 whole days reach this branch, since a span of exactly 30
                // days was taken by the previous one.
                GroupLongName.Value = "30+ days";
            }

            //Группировка времени ожидания с прихода транзакции после первого клика
            seconds = FsmVariables.GlobalVariables.GetFsmInt("FF2/IAPwait").Value;

            // Same inclusive bounds: 10 s gives "0-10 seconds", 11 s gives "10-30 seconds", and
            // anything over 600 falls to the last label.
            if (seconds <= 10)
            {
                WaitTime.Value = "0-10 seconds";
            }
            else if (seconds <= 30)
            {
                WaitTime.Value = "10-30 seconds";
            }
            else if (seconds <= 60)
            {
                WaitTime.Value = "30-60 seconds";
            }
            else if (seconds <= 90) 
            {
                WaitTime.Value = "60-90 seconds";
            }
            else if (seconds <= 120) 
            {
                WaitTime.Value = "90-120 seconds";
            }
            else if (seconds <= 150) 
            {
                WaitTime.Value = "120-150 seconds";
            }
            else if (seconds <= 180) 
            {
                WaitTime.Value = "150-180 seconds";
            }
            else if (seconds <= 600) 
            {
                WaitTime.Value = "180-600 seconds";
            }
            else
            {
                WaitTime.Value = ">600 seconds";
            }
            FsmVariables.GlobalVariables.GetFsmInt("FF2/IAPwait").Value = 0; //ожидание для следующего клика
            PlayerPrefs.Save();
            // This action has no OnUpdate, so it finishes on entry with all three labels already
            // set.
            Finish();
        }
		
		
	}
}
