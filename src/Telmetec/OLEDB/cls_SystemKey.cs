/*
 * Builds a text key: the local date and time to the second as yyyyMMdd_HHmmss, an underscore, then
 * a new GUID's 32 hex digits, dashes removed, in upper case.
 */
using System;


using Globals;
using VocaBoek;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Threading; // Pas obligatoire pour les infos date/heure

namespace Telmetec.OLEDB
{
    internal static class cls_SystemKey
    {
        public static string NewKey()
        {
            // The clock is read once, so all six date and time parts come from the same instant.
            DateTime myDate = DateTime.Now;

            string sResult = "";

            sResult += myDate.Year.ToString("0000") + myDate.Month.ToString("00") + myDate.Day.ToString("00");
            sResult += "_" + myDate.Hour.ToString("00") + myDate.Minute.ToString("00") + myDate.Second.ToString("00");

            sResult = sResult + "_" + Guid.NewGuid().ToString().Replace("-","").ToUpper();

            return sResult;
        }


    }
}
