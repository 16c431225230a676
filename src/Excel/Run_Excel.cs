/*
 * Moves vocabulary pairs between the open database and .xls workbooks in the application's xls
 * folder. Export_Xls reads the export options last saved in Globals.My and fetches records through
 * Globals.My.myOleDB into the static myVocabs_XLS list. It filters and sorts them in memory, then
 * writes a header row followed by one row a pair. Import_Xls reads the first sheet back, uses the
 * header cell to tell which column is French, skips pairs already stored and inserts the rest one
 * by one. Both set the cursor to busy and restore it before each message box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

using Telmetec.OLEDB;

namespace VocaBoek
{
    // Export to and import from an .xls file of data\xls (header row, then FR / NL a row)
    public static class Run_Excel
    {
        public static void Export_Xls()
        {
            Globals.My.App.MouseBuzy();
            // Any value other than "NL", including null, falls back to "FR".
            string sLangue = Globals.My.sExport_Options_Langue == "NL" ? "NL" : "FR";
            bool bOk;
            // "1" means marked words only. That query ignores the language and sorts by
            // ChallengeID, an order the OrderBy below replaces.
            if (Globals.My.sExport_Options_Marque == "1")
                bOk = Globals.My.myOleDB.Vocab_GetRecords_by_Marque(out cls_OLEDB.myVocabs_XLS);
            else
                bOk = Globals.My.myOleDB.Vocab_GetRecords_by_Langue(sLangue, out cls_OLEDB.myVocabs_XLS);
            if (!bOk)
            {
                Globals.My.App.MouseNormal();
                MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            string sFiltre = (Globals.My.sExport_Options_Filtre ?? "").ToUpper();
            // The fetch methods give a null list when the table is empty, hence the fallback. An
            // empty filter keeps every pair, since every string contains "". Both sides are
            // upper-cased, so filter "chat" matches "Chateau".
            IEnumerable<cls_OLEDB.Struct_Vocab> lVocabs = (cls_OLEDB.myVocabs_XLS ?? new List<cls_OLEDB.Struct_Vocab>())
                .Where(f => f._FR.ToUpper().Contains(sFiltre) || f._NL.ToUpper().Contains(sFiltre))
                .OrderBy(f => sLangue == "FR" ? f._FR : f._NL);

            HSSFWorkbook myWorkbook = new HSSFWorkbook();
            ISheet mySheet = myWorkbook.CreateSheet(Globals.My.c_sProgramName);
            IRow myRow = mySheet.CreateRow(0);
            // The header names the sort language first, e.g. a sort by "NL" gives "NL" then "FR".
            // Import_Xls reads cell 0 of this row to put the columns back in place.
            myRow.CreateCell(0).SetCellValue(sLangue);
            myRow.CreateCell(1).SetCellValue(sLangue == "FR" ? "NL" : "FR");
            int iRow = 1;
            foreach (cls_OLEDB.Struct_Vocab V in lVocabs)
            {
                myRow = mySheet.CreateRow(iRow++);
                myRow.CreateCell(0).SetCellValue(sLangue == "FR" ? V._FR : V._NL);
                myRow.CreateCell(1).SetCellValue(sLangue == "FR" ? V._NL : V._FR);
            }

            // The name is the database name without extension, an underscore and the current time
            // as yyyyMMdd_HHmmss. FileMode.Create replaces a file of the same name.
            string sFile = Path.Combine(Globals.My.App.Path("xls"), Globals.My.myOleDB.GetSmallName + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xls");
            try
            {
                using (FileStream myStream = new FileStream(sFile, FileMode.Create, FileAccess.Write))
                    myWorkbook.Write(myStream);
            }
            catch (Exception ex)
            {
                Globals.My.App.MouseNormal();
                MessageBox.Show(ex.Message, "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            Globals.My.App.MouseNormal();
            MessageBox.Show("Le fichier a été exporté.\n\n> " + sFile + " <", "Bingo !", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// this_FileName is relative to the xls folder. Each new pair is written by its own
        /// Vocab_AddRecord call. When a later row fails, the message shows that error, the pairs
        /// already inserted stay in the database, and no count is shown.
        /// </summary>
        public static void Import_Xls(string this_FileName)
        {
            Globals.My.App.MouseBuzy();
            int iAdded = 0;
            try
            {
                HSSFWorkbook myWorkbook;
                using (FileStream myStream = File.OpenRead(Path.Combine(Globals.My.App.Path("xls"), this_FileName)))
                    myWorkbook = new HSSFWorkbook(myStream);
                ISheet mySheet = myWorkbook.GetSheetAt(0);
                DataFormatter myFormatter = new DataFormatter();
                IRow myHeader = mySheet.GetRow(mySheet.FirstRowNum);
                // An export sorted by NL has NL in its first column
                bool bNL_First = myHeader != null && myFormatter.FormatCellValue(myHeader.GetCell(0)).Trim().ToUpper() == "NL";

                // FirstRowNum is the header, so data starts one row below it. A missing row comes
                // back null from GetRow and is skipped.
                for (int i = mySheet.FirstRowNum + 1; i <= mySheet.LastRowNum; i++)
                {
                    IRow myRow = mySheet.GetRow(i);
                    if (myRow == null)
                        continue;
                    string sFR = myFormatter.FormatCellValue(myRow.GetCell(bNL_First ? 1 : 0)).Trim();
                    string sNL = myFormatter.FormatCellValue(myRow.GetCell(bNL_First ? 0 : 1)).Trim();
                    // A row with both cells blank is skipped; a row with only one side filled is
                    // still imported.
                    if (sFR == "" && sNL == "")
                        continue;

                    cls_OLEDB.Struct_Vocab V;
                    // A failed lookup throws so the catch below reports it. A lookup that finds
                    // nothing leaves _SystemKey null, and only then is the pair new.
                    if (!Globals.My.myOleDB.Vocab_GetRecord_by_FR_NL(sFR, sNL, out V))
                        throw new Exception(Globals.My.myOleDB.ExceptionError);
                    if (V._SystemKey != null)
                        continue;

                    V._SystemKey = cls_SystemKey.NewKey();
                    V._FR = sFR;
                    V._NL = sNL;
                    // Decides whether imported pairs start marked with "1", and so appear in
                    // marked-only exports.
                    V._Checked = Globals.My.Option_AutoMarque_New ? "1" : "0";
                    // With a comma decimal separator, 0,1234567890123 loses its comma to give
                    // 01234567890123. Dropping the first character gives 1234567890123, and the
                    // cut below leaves 1234567890.
                    V._ChallengeID = Globals.My.rnd.NextDouble().ToString().Replace(",", "").Substring(1);
                    if (V._ChallengeID.Length > 10)
                        V._ChallengeID = V._ChallengeID.Substring(0, 10);
                    if (!Globals.My.myOleDB.Vocab_AddRecord(V))
                        throw new Exception(Globals.My.myOleDB.ExceptionError);
                    iAdded++;
                }
            }
            catch (Exception ex)
            {
                Globals.My.App.MouseNormal();
                MessageBox.Show(ex.Message, "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            Globals.My.App.MouseNormal();
            MessageBox.Show(iAdded.ToString() + " mot(s) ajouté(s).", "Bingo !", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
