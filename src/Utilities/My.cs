/*
 * Holds the program's shared state as static fields of one class: the application and settings
 * objects, the database object, the main form, the current selections, filters and search terms,
 * option flags and change-notification objects. Other code reads and writes these fields directly,
 * so a value set by one form is seen by every other.
 */
using System;
using System.Collections.Generic;

using Telmetec.App;
using Telmetec.Ini;

using Telmetec.OLEDB;

using VocaBoek;

using System.Windows.Forms;

using Telmetec.Notify;


namespace Globals
{
    class My
    {
        public const string c_sProgramName = "VocaBoek";

        /// <summary>
        /// Underlying int values are None = 0, Data = 1 and Backup = 2.
        /// </summary>
        public enum ENUM_DataManager_Type : int
        {
            None,
            Data,
            Backup
        }

        public static cls_APP App;

        public static cls_INI Ini;

        public static ENUM_DataManager_Type DataManagerType = ENUM_DataManager_Type.None;

        public static string sFolderBackup = "";

        public static bool Ini_Option_DataManager_Save_Old = true;

        /// <summary>
        /// Static initializers run in textual order, so each Option_ field starts as a copy of the
        /// Ini_ field declared above it. Moving an Option_ field above its Ini_ field would leave
        /// it at false.
        /// </summary>
        public static bool Option_DataManager_Save_Old = Ini_Option_DataManager_Save_Old;

        public static string sCurrent_Action = "";

        public static bool bFormPainted = false;

        #region DataBase : Données

        public static cls_OLEDB myOleDB = new cls_OLEDB();

        #endregion // DataBase


        #region Var générales

        /// <summary>
        /// The main form is constructed during this class's static initialization, no later than
        /// the first use of any of its static fields.
        /// </summary>
        public static frm_Main frmMain = new frm_Main();

        public static string sOpenDB = "";

        public static string sOpenKey = "";

        public static string sDonnées_Langue = "";

        public static string sChallenge_Langue = "";

        /// <summary>
        /// Both indexes start at -1, outside any zero-based list position.
        /// </summary>
        public static int iIndex_Données = -1;

        public static int iIndex_Challenge = -1;

        public static bool bChallenge_MarqueOnly = false;

        public static string sChallenge_Type = "";

        public static string sExport_Options_Langue = "";

        public static string sExport_Options_Marque = "";

        public static string sExport_Options_Filtre = "";

        public static string sFind_Langue = "";

        public static string sFind_Mot = "";

        public static List<string> lFiltre_Dates = new List<string>();



        /// <summary>
        /// One shared Random draws every value from a single sequence rather than creating a new
        /// generator for each use.
        /// </summary>
        public static Random rnd = new Random();

        #endregion // Var


        #region Options

        public static bool Ini_Option_Details_Hide = false;

        public static bool Ini_Option_AutoMarque_New = true;

        public static bool Ini_Option_AutoChallenge_New = true;

        public static bool Option_Details_Hide = Ini_Option_Details_Hide;

        public static bool Option_AutoMarque_New = Ini_Option_AutoMarque_New;

        public static bool Option_AutoChallenge_New = Ini_Option_AutoChallenge_New;

        #endregion // Options


        #region Notify

        public static Telmetec.Notify.cls_Notify_Bool notifyNewLineFR = new Telmetec.Notify.cls_Notify_Bool(false);

        public static Telmetec.Notify.cls_Notify_Bool notifyNewLineNL = new Telmetec.Notify.cls_Notify_Bool(false);

        public static Telmetec.Notify.cls_Notify_String notifySystemKey = new Telmetec.Notify.cls_Notify_String(null);
        

        #endregion //Notify

    }

}
