/*
 * Turns dates held as eight-character YYYYMMDD strings into display text and answers calendar
 * questions: leap years, month length, French month and day names, and a Monday-based weekday
 * number. Format_Date2String does the core work by cutting year, month and day out at fixed
 * positions. For masks that show month or weekday names, it builds a day-28 date string and parses
 * it with Convert.ToDateTime, so those names follow the current culture.
 * Date_Get_Last_Day_Of_Month uses it to pull out month and year, then asks Bissextil about
 * February. Every member is static and no state is shared.
 */
using System;

namespace Telmetec.Dates 
{
	public class cls_Dates
	{

        
        /* How to use this class
          * 
          * exemple1 : FormatDateString = 20130102, Format = MM-YYYY
          * result   = 01-2013
          * 
          * exemple2 : FormatDateString = 20130102, Format = DD-MM-YYYY
          * result   = 02-01-2013
          * 
         */

        public static Boolean Bissextil(int This_Year)
        {
            //assign to "return" the answer of the expression
            return ((This_Year % 4 == 0) && ((This_Year % 100 != 0) || (This_Year % 400 == 0)));
        }

        /// <summary>
        /// Maps 1 to 12 onto lowercase French month names; any other number leaves the result
        /// empty. With UpLetter only the first character is uppercased, so 8 gives "Août".
        /// </summary>
        public static string Nom_du_Mois(int this_Month, bool UpLetter = false)
        {
            //Retourne le nom du mois en français

            string sOutput = "";
            switch (this_Month)
            {
                case 1:
                    sOutput = "janvier";
                    break;
                case 2:
                    sOutput = "février";
                    break;
                case 3:
                    sOutput = "mars";
                    break;
                case 4:
                    sOutput = "avril";
                    break;
                case 5:
                    sOutput = "mai";
                    break;
                case 6:
                    sOutput = "juin";
                    break;
                case 7:
                    sOutput = "juillet";
                    break;
                case 8:
                    sOutput = "août";
                    break;
                case 9:
                    sOutput = "septembre";
                    break;
                case 10:
                    sOutput = "octobre";
                    break;
                case 11:
                    sOutput = "novembre";
                    break;
                case 12:
                    sOutput = "décembre";
                    break;
            }

            // Capitalising splits off the first character and keeps the rest unchanged, so
            // accented letters later in the name stay as they are.
            if (UpLetter)
                sOutput = sOutput.Substring(0, 1).ToUpper() + sOutput.Substring(1);


            return sOutput;
        }

        /// <summary>
        /// Gives the lowercase French name for a .NET DayOfWeek value; a value outside the seven
        /// named members matches no case and leaves the result empty.
        /// </summary>
        public static string Nom_du_Jour (DayOfWeek this_Day, bool UpLetter = false)
        {
	        //Retourne le nom du jour en français

	        string sOutput = "";
	        switch (this_Day)
	        {
                case DayOfWeek.Monday:
                    sOutput = "lundi";
                    break;

                case DayOfWeek.Tuesday:
                    sOutput = "mardi";
                    break;

                case DayOfWeek.Wednesday:
                    sOutput = "mercredi";
                    break;

                case DayOfWeek.Thursday:
                    sOutput = "jeudi";
                    break;

                case DayOfWeek.Friday:
                    sOutput = "vendredi";
                    break;

                case DayOfWeek.Saturday:
                    sOutput = "samedi";
                    break;

                case DayOfWeek.Sunday:
                    sOutput = "dimanche";
                    break;
	        }

            if (UpLetter)
                sOutput = sOutput.Substring(0, 1).ToUpper() + sOutput.Substring(1);


            return sOutput;
        }

        /// <summary>
        /// Renumbers DayOfWeek, where Sunday is 0, into a week that starts on Monday: Monday 1 up
        /// to Sunday 7.
        /// </summary>
        public static int Indice_du_Jour (DayOfWeek this_Day)
        {
            //Retourne l'indice du jour (lundi = 1, dimanche = 7)

	        switch (this_Day)
	        {
                case DayOfWeek.Monday:
                    return 1;

                case DayOfWeek.Tuesday:
                    return 2;

                case DayOfWeek.Wednesday :
                    return 3;

                case DayOfWeek.Thursday:
                    return 4;

                case DayOfWeek.Friday:
                    return 5;

                case DayOfWeek.Saturday:
                    return 6;

                case DayOfWeek.Sunday:
                    return 7;

                // Reached only for integers cast to DayOfWeek outside its seven members; -1 marks
                // such a value.
                default :
                    return -1;
	        }
        }

        //To read more : http://msdn.microsoft.com/en-us/library/8t0bf669%28v=vs.80%29.aspx

        //***************************************************************************

        public static string Date_Get_Last_Day_Of_Month(string This_Date)
        {
	        string sOutput = "";

            // The month comes from characters 4 and 5 of the YYYYMMDD string, so "20240215" gives
            // "02". Empty or null input gives "", which matches no case, so the method returns "".
            switch (Format_Date2String(This_Date, "MM"))
	        {
		        case "01" :
		        case "03" :
		        case "05" :
		        case "07" :
		        case "08":
		        case "10":
		        case "12":
			        sOutput = "31";
			        break;
		        case "04" :
		        case "06":
		        case "09":
		        case "11":
			        sOutput = "30";
			        break;
		        case "02":
                    // The year comes from the first four characters. 2024 is divisible by 4 and
                    // not by 100, so it gives "29". 1900 is divisible by 100 but not 400, so it
                    // gives "28". 2000 is divisible by 400, so it gives "29".
                    if (Bissextil(Convert.ToInt16(Format_Date2String(This_Date, "YYYY"))))
			        {
			           sOutput = "29";
			        }
			
			        else
			        {
			           sOutput = "28";
			        }
			        break;		
	        }
	
	        return sOutput;
        }

        //*********************************************************

        public static string Format_Date2String (string This_Date, string This_Mask, bool UpLetter1 = false)
        {
	        string sOutput = "";
            // dDate is overwritten before it is read, and it is used only in the cases that need a
            // parsed date.
            DateTime dDate = DateTime.Now;
	
	        // Null or empty input short-circuits to "", so the mask is neither examined nor
	        // uppercased.
	        if (String.IsNullOrEmpty(This_Date))
		        sOutput = "";
	
	        else
	        {
                //*****************************
                switch (This_Mask.ToUpper())
                {
                    // Fixed offsets assume YYYYMMDD: year at 0, month at 4, day at 6. With
                    // "20130102", "DD" gives "02" and "MM" gives "01".
                    case "DD" :
                            sOutput = This_Date.Substring(6, 2);
                        break;

                    case "MM":
                            sOutput = This_Date.Substring(4, 2);
                        break;

                    case "DDMM":
                            sOutput = This_Date.Substring(6, 2) + This_Date.Substring(4, 2);
                        break;

                    case "MMDD" :
                            sOutput = This_Date.Substring(4, 2) + This_Date.Substring(6, 2);
                        break;

                    // Day 28 exists in every month, and the current year is always a real year, so
                    // "28-MM-yyyy" names a valid date for months 01 to 12. Convert.ToDateTime
                    // reads it with the current culture, and "MMM" then yields that culture's
                    // abbreviated month name.
                    case "MMM" :
                            sOutput = "28-" + This_Date.Substring(4, 2) + "-" + DateTime.Now.Year.ToString("0000");
                            dDate = Convert.ToDateTime(sOutput);
                            sOutput = dDate.ToString("MMM");
                        break; 

                    case "YYYY" :
                            sOutput = This_Date.Substring(0, 4);
                        break;
                    
                    case "MM-YYYY" :
                            sOutput = This_Date.Substring(4, 2) + "-" + This_Date.Substring(0, 4);
                        break;

                    // Only the month name comes from the parsed placeholder date; the year in the
                    // output is still taken from the input string.
                    case "MMM-YYYY" :
                            sOutput = "28-" + This_Date.Substring(4, 2) + "-" + DateTime.Now.Year.ToString("0000");
                            dDate = Convert.ToDateTime(sOutput);
                            sOutput = dDate.ToString("MMM") + "-" + This_Date.Substring(0, 4);
                        break;

                    case "MMMM YYYY" :
                            sOutput = "28-" + This_Date.Substring(4, 2) + "-" + DateTime.Now.Year.ToString("0000");
                            dDate = Convert.ToDateTime(sOutput);
                            sOutput = dDate.ToString("MMMM") + " " + This_Date.Substring(0, 4);
                        break;

                    case "DD-MM-YYYY" :
                            sOutput = This_Date.Substring(6, 2) + "-" + This_Date.Substring(4, 2) + "-" + This_Date.Substring(0, 4);
                        break;

                    case "DD-MMM-YYYY" :
                            sOutput = "28-" + This_Date.Substring(4, 2) + "-" + DateTime.Now.Year.ToString("0000");
                            dDate = Convert.ToDateTime(sOutput);
                            sOutput = This_Date.Substring(6, 2) + "-" + dDate.ToString("MMM") + "-" + This_Date.Substring(0, 4);
                        break;

                    // The real day, month name and year are joined as "DD-MMM-YYYY" and parsed
                    // again, so the weekday is computed for the actual date. Dropping the last
                    // five characters of the long date string removes a trailing space and
                    // four-digit year, for example " 2013".
                    case "DDDD DD MMM":
                            sOutput = "28-" + This_Date.Substring(4, 2) + "-" + DateTime.Now.Year.ToString("0000");
                            dDate = Convert.ToDateTime(sOutput);
                            sOutput = This_Date.Substring(6, 2) + "-" + dDate.ToString("MMM") + "-" + This_Date.Substring(0, 4);
                            dDate = Convert.ToDateTime(sOutput);
                            sOutput = dDate.ToLongDateString();
                            sOutput = sOutput.Substring(0, sOutput.Length - 5);
                        break;

                    // Same two-step parse as the previous mask, but the full long date string from
                    // the current culture is kept, year included.
                    case "DDDD DD MMM YYYY" :
                            sOutput = "28-" + This_Date.Substring(4, 2) + "-" + DateTime.Now.Year.ToString("0000");
                            dDate = Convert.ToDateTime(sOutput);
                            sOutput = This_Date.Substring(6, 2) + "-" + dDate.ToString("MMM") + "-" + This_Date.Substring(0, 4);
                            dDate = Convert.ToDateTime(sOutput);
                            sOutput = dDate.ToLongDateString();
                        break;


                    // The output is simply the first six characters in their original order, so
                    // "20130102" gives "201301".
                    case "YYYYMM" :
                            sOutput = This_Date.Substring(0, 4) + This_Date.Substring(4, 2);
                        break;

                    case "YYYY-MM":
                            sOutput = This_Date.Substring(0, 4) + "-" + This_Date.Substring(4, 2);
                        break;

                }

		        // A mask that matches no case leaves the result as "" before this step.
		        if (UpLetter1 == true)

                    sOutput = sOutput.Substring(0, 1).ToUpper() + sOutput.Substring(1);   
	        }

	        return sOutput;
	
        }

	}
}
