/*
 * Wraps one OLE DB connection to an Access file and the T_Vocab table of vocabulary pairs. OpenDB
 * must succeed before any query method, as they all run on _oConn and each rebuilds the shared
 * adapter, command builder and DataSet fields. Those methods catch their own exceptions, keep the
 * message for ExceptionError and return false. An empty result comes back as a null list or a null
 * _SystemKey. Apostrophes are stored as ´ and swapped back when FR, NL and Checked are read. The
 * static lists carry results between callers.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using Telmetec.InputBox; 
using System.Collections.Generic;
using System.Linq;
namespace Telmetec.OLEDB
{
    public class cls_OLEDB
    {
        
        /// <summary>
        /// The extension frm_DataManager uses to list database files and to name backups.
        /// </summary>
        public const string cDB_Ext = ".accdb"; 
        public const string cDB_Name = "Calendar.accdb"; 
        public const string cDB_Password = ""; 



         /// <summary>
         /// Set by OpenDB; _sDB_File is the combined path that GetFileName, GetSmallName and
         /// CheckFile read.
         /// </summary>
         private string _sDB_Path = "";
         private string _sDB_Name = "";
         private string _sDB_File = "";

         /// <summary>
         /// Last SQL text built. Every query method overwrites it, so its value only matters during
         /// one call.
         /// </summary>
         private string _sQry;


         /// <summary>
         /// Set together with _StatusDB by OpenDB and reset together with it by CleanDB.
         /// </summary>
         private bool _bIsOpenDB;

         private OpenDB_Status _StatusDB;

         private string _sConn;
         /// <summary>
         /// Opened by OpenDB and used by every query; the adapter, builder, DataSet and row below
         /// are rebuilt on each call.
         /// </summary>
         private OleDbConnection _oConn;
         private OleDbDataAdapter _oDataAdapter;
         private OleDbCommandBuilder _oCommBuild;
         private DataSet _oDS;
         private DataRow _oNewRow;

        /// <summary>
        /// Failures are negative, Close and Open are 0 and 1, and Undefined sits apart at 99;
        /// nothing in this class sets Undefined.
        /// </summary>
        public enum OpenDB_Status
        {
            Undefined   = 99,

            Close       = 0,
            Open        = 1,

            Error       = -1,
            NotFound    = -2
        }



        public string GetFileName
        {
            get
            {
                return _sDB_File;
            }
        }

        public string GetName 
        {
            get
            {
                return _sDB_Name;
            }
        }

        /// <summary>
        /// Replace strips the extension text, e.g. "Vocab.accdb" gives "Vocab"; Run_Excel uses it
        /// to name export files.
        /// </summary>
        public string GetSmallName 
        {
            get
            {
                var myFile = new FileInfo(_sDB_File);

                return myFile.Name.Replace(myFile.Extension, "");
            }
        }

        public bool CheckFile()
        {
            return File.Exists(_sDB_File);  
        }


        public bool IsOpenDB 
        {
            get
            {
                return _bIsOpenDB;
            }
        }
        
        

        /// <summary>
        /// Until OpenDB runs, the connection is unset and StatusDB reads Close, the enum's 0.
        /// </summary>
        public cls_OLEDB()
        {
            _bIsOpenDB              = false;
        }

        public struct Struct_Vocab
        {
            /// <summary>
            /// All five fields are text. Run_Excel.Import_Xls writes _Checked as "1" for a marked
            /// pair and "0" otherwise.
            /// </summary>
            public string _SystemKey, _FR, _NL, _ChallengeID, _Checked;
        }
        public static Struct_Vocab myVocab;

        /// <summary>
        /// Static, so these lists are shared by every instance and every form; Run_Excel fills
        /// myVocabs_XLS through an out argument.
        /// </summary>
        public static IList<Struct_Vocab> myVocabs;
        public static IList<Struct_Vocab> myVocabs_XLS;
        public static IList<Struct_Vocab> myVocabs_Challenge;
        public static IList<Struct_Vocab> myVocabs_Marque;
        public static IList<Struct_Vocab> myVocabs_Dates;

        /// <summary>
        /// Returns NotFound, before any connection attempt, when the file is missing. Otherwise the
        /// loop tries to connect; on failure it asks for a password through cls_InputBox and writes
        /// the answer back into this_Password. It tries again until the open succeeds or the user
        /// cancels, which returns Error.
        /// </summary>
        public OpenDB_Status OpenDB(string this_Path, string this_Name, string this_Password = "")
        {
            _sDB_Path= this_Path;
            _sDB_Name= this_Name;
            _sDB_File = Path.Combine(_sDB_Path, _sDB_Name);

            // Clean ALL           
            CleanDB();

            // Check the file exists
            if (!File.Exists(_sDB_File))
            {
                return OpenDB_Status.NotFound;
            }

            do
            {

                try
                {
                    // The ACE 12.0 provider opens .accdb files; the password goes into the Jet
                    // OLEDB:Database Password property.
                    _sConn = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + _sDB_File + ";Jet OLEDB:Database Password=" + this_Password;
                    _oConn = new OleDbConnection(_sConn);
                    _oConn.Open();

                    _bIsOpenDB = true;
                    _StatusDB = OpenDB_Status.Open;

                }
                catch (Exception)
                {
                    _bIsOpenDB = false;
                    _StatusDB = OpenDB_Status.Error;

                    var myFile = new FileInfo(_sDB_File);
                    string sName = myFile.Name.Replace(myFile.Extension, "");

                    DialogResult DlgResult = cls_InputBox.InputBox
                            (
                            Globals.My.frmMain.Font,
                            sName,
                            "Mot de passe :",
                            ref this_Password,
                            true, null, "OK", "Cancel"
                            );

                    if (DlgResult == DialogResult.Cancel)
                    {
                        break;
                    }
                    else
                    {
                        // continue jumps to the while test, and since _bIsOpenDB is still false
                        // the next pass retries with the new password.
                        continue;
                    }

                }


                // Reached only after a successful Open, ending the loop with status Open.
                break;
            } while (!_bIsOpenDB);

            return _StatusDB;
        }

        /// <summary>
        /// When no connection exists, _oConn.Close throws and the catch returns false. CleanDB is
        /// then skipped, so the state stays as it was.
        /// </summary>
        public bool CloseDB()
        {
            try
            {
                _oConn.Close();

                CleanDB();

                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        /// <summary>
        /// Drops every reference without closing anything, so callers close _oConn first.
        /// </summary>
        private void CleanDB()
        {
            _bIsOpenDB = false;
            _StatusDB = OpenDB_Status.Close;

            _sConn = null;
            _oConn = null;
            _oDataAdapter = null;
            _oCommBuild = null;
            _oDS = null;
            _oNewRow = null;

        }

        /// <summary>
        /// Closes any open connection, then reopens this_DB in exclusive mode, which Access
        /// requires before a password can change. It runs ALTER DATABASE PASSWORD with the new
        /// password first and the current one second. The connection is closed again in every case,
        /// so OpenDB must then be called with the new password. Returns false if the open or the
        /// statement fails.
        /// </summary>
        public bool PasswordDB(string this_DB, string this_CurrentPassword, string this_NewPassword = null)
        {

            try
            {
                if (_bIsOpenDB)
                    _oConn.Close();
            }
            catch (Exception)
            {
            }

            CleanDB();

            bool PasswordDB_Functions = false;

            try
            {

                // This is for MICROSOFT ACCESS
                _sConn = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + this_DB + ";" +
                        "Mode=Share Exclusive;" +
                        "Jet OLEDB:Database Password=" + this_CurrentPassword;

                _oConn = new OleDbConnection(_sConn);

                _oConn.Open();

                _sQry = "ALTER DATABASE PASSWORD [" + this_NewPassword + "] [" + this_CurrentPassword + "];";
                OleDbCommand cl_comm = new OleDbCommand(_sQry, _oConn);
                cl_comm.ExecuteNonQuery();

                PasswordDB_Functions = true;
            }
            catch (Exception)
            {
                PasswordDB_Functions = false;
            }


            try
            {
                _oConn.Close();
            }
            catch (Exception)
            {
            }

            return PasswordDB_Functions;
        }

        /// <summary>
        /// A null argument throws inside Replace and the catch turns it into ""; otherwise each '
        /// becomes ´.
        /// </summary>
        public string PurgeQuote(string this_String)
        {
            try
            {
                return this_String.Replace("'", "´");
            }
            catch (Exception)
            {
                return "";
            }
        }

        public OpenDB_Status StatusDB
        {
            get
            {
                return _StatusDB;
            }
        }

        private string _Ex_Message;
        public string ExceptionError
        {
            get
            {
                return _Ex_Message;
            }
        }

        /// <summary>
        /// DBNull values become "" through ToString. SystemKey and ChallengeID are copied as
        /// stored, without the ´ swap.
        /// </summary>
        private IList<Struct_Vocab> Vocab_Convert_Records_ToList(DataTable myTable)
        {
                IList<Struct_Vocab> otmp = (from row in myTable.AsEnumerable()
                                               select new Struct_Vocab
                                               {
                                                   _SystemKey      = row["SystemKey"].ToString(), 
                                                   _FR             = row["FR"].ToString().Replace("´", "'"), 
                                                   _NL             = row["NL"].ToString().Replace("´", "'"), 
                                                   _ChallengeID    = row["ChallengeID"].ToString(),
                                                   _Checked        = row["Checked"].ToString().Replace("´", "'")
                                               }).ToList();

                return otmp;
        }

        /// <summary>
        /// Fills only _SystemKey, from the DateKey column of Vocab_GetDates_from_SystemKey; the
        /// other fields are "".
        /// </summary>
        private IList<Struct_Vocab> Vocab_Convert_DateKey_ToList(DataTable myTable)
        {
            IList<Struct_Vocab> otmp = (from row in myTable.AsEnumerable()
                                        select new Struct_Vocab
                                        {
                                            _SystemKey      = row["DateKey"].ToString(),
                                            _FR = "",
                                            _NL = "",
                                            _ChallengeID = "",
                                            _Checked = ""
                                        }).ToList();

            return otmp;
        }

        /// <summary>
        /// The SELECT on the new key gives the adapter the table's schema and the command builder a
        /// base for its INSERT. The new row is added to that result and Update sends it. A null
        /// _FR, _NL, _ChallengeID or _Checked throws in Replace and makes the method return false.
        /// </summary>
        public bool Vocab_AddRecord(Struct_Vocab this_Vocab)
        {
            // Add a new record in T_Vocab

            try
            {
                _sQry = "SELECT * FROM T_Vocab";
                // Only for the same
                _sQry += " WHERE ";
                _sQry += " (SystemKey = ?); ";

                _oDataAdapter = new OleDbDataAdapter(_sQry, _oConn);
                // OleDb parameters are matched by position to each ?, so the name is only a label;
                // a null key is sent as "".
                _oDataAdapter.SelectCommand.Parameters.AddWithValue("@SystemKey", this_Vocab._SystemKey ?? "");
                _oCommBuild = new OleDbCommandBuilder(_oDataAdapter);
                _oDS = new DataSet();
                _oDataAdapter.Fill(_oDS, "T_Vocab");

                _oNewRow = _oDS.Tables["T_Vocab"].NewRow();
                _oNewRow["SystemKey"]  = this_Vocab._SystemKey;
                _oNewRow["FR"]          = this_Vocab._FR.Replace("'", "´");
                _oNewRow["NL"]   = this_Vocab._NL.Replace("'", "´");
                _oNewRow["ChallengeID"]     = this_Vocab._ChallengeID.Replace("'", "´");
                _oNewRow["Checked"]     = this_Vocab._Checked.Replace("'", "´");
                    
                _oDS.Tables["T_Vocab"].Rows.Add(_oNewRow);
                _oDataAdapter.Update(_oDS, "T_Vocab");

                return true;
            }
            catch (Exception ex)
            {
                _Ex_Message = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Changes only the first row found for the key. With no match, Rows[0] throws and the
        /// method returns false. SystemKey itself is never changed.
        /// </summary>
        public bool Vocab_UpdateRecord(Struct_Vocab this_Vocab)
        {
                // Update a record in T_Vocab

            try
            {
                _sQry = "SELECT * FROM T_Vocab ";
                _sQry += " WHERE ";
                // Only for the same

                _sQry += " (SystemKey = ?); ";

                _oDataAdapter = new OleDbDataAdapter(_sQry, _oConn);
                _oDataAdapter.SelectCommand.Parameters.AddWithValue("@SystemKey", this_Vocab._SystemKey ?? "");
                _oCommBuild = new OleDbCommandBuilder(_oDataAdapter);
                _oDS = new DataSet();
                _oDataAdapter.Fill(_oDS, "T_Vocab");

                // BeginEdit and EndEdit wrap the four assignments as one change, which Update
                // writes through the builder's UPDATE.
                _oDS.Tables["T_Vocab"].Rows[0].BeginEdit();
                
                _oDS.Tables["T_Vocab"].Rows[0]["FR"]    = this_Vocab._FR.Replace("'", "´");
                _oDS.Tables["T_Vocab"].Rows[0]["NL"]    = this_Vocab._NL.Replace("'", "´");
                _oDS.Tables["T_Vocab"].Rows[0]["ChallengeID"]     = this_Vocab._ChallengeID.Replace("'", "´");
                _oDS.Tables["T_Vocab"].Rows[0]["Checked"]     = this_Vocab._Checked.Replace("'", "´");

                    _oDS.Tables["T_Vocab"].Rows[0].EndEdit();
                    _oDataAdapter.Update(_oDS, "T_Vocab");

                return true;

            }
            catch (Exception ex)
            {
                _Ex_Message = ex.Message;
                return false;

            }
        }


        /// <summary>
        /// Deletes the first row matching the key: Delete marks it and Update sends the builder's
        /// DELETE. With no match, Rows[0] throws and the method returns false.
        /// </summary>
        public bool Vocab_DeleteRecord(Struct_Vocab this_Vocab)
        {

            // Delete record


            try
            {
                _sQry = "SELECT * FROM T_Vocab";
                // Only for the same
                _sQry += " WHERE ";
                _sQry += " (SystemKey = ?); ";

                _oDataAdapter = new OleDbDataAdapter(_sQry, _oConn);
                _oDataAdapter.SelectCommand.Parameters.AddWithValue("@SystemKey", this_Vocab._SystemKey ?? "");
                _oCommBuild = new OleDbCommandBuilder(_oDataAdapter);
                _oDS = new DataSet();
                _oDataAdapter.Fill(_oDS, "T_Vocab");

                _oDS.Tables["T_Vocab"].Rows[0].Delete();
                _oDataAdapter.Update(_oDS, "T_Vocab");

                return true;
            }
            catch (Exception ex)
            {
                _Ex_Message = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// True with a null _SystemKey means no row has that key. False means the query failed, and
        /// ExceptionError holds the message.
        /// </summary>
        public bool Vocab_GetRecord_by_Key(string  this_Key, out Struct_Vocab this_Result)
        {
            this_Result = new Struct_Vocab();
            this_Result._SystemKey = null;

            try
            {


                _sQry = "SELECT * FROM T_Vocab ";
                _sQry += " WHERE ";
                // Only for the same

                _sQry += " (SystemKey = ?); ";
                
                _oDataAdapter = new OleDbDataAdapter(_sQry, _oConn);
                _oDataAdapter.SelectCommand.Parameters.AddWithValue("@SystemKey", this_Key ?? "");
                _oCommBuild = new OleDbCommandBuilder(_oDataAdapter);
                _oDS = new DataSet();

                _oDataAdapter.Fill(_oDS, "T_Vocab");

                IList<Struct_Vocab> otmp = Vocab_Convert_Records_ToList(_oDS.Tables["T_Vocab"]);
                
                if (otmp.Count == 0)
                {
                    this_Result._SystemKey = null;
                }
                else
                {
                    this_Result = otmp[0];
                }

                return true;

            }
            catch (Exception ex)
            {
                _Ex_Message = ex.Message;
                this_Result._SystemKey = null;
                return false;
            }
        }

        /// <summary>
        /// Both texts must match exactly after the ' to ´ swap, the form Vocab_AddRecord stores.
        /// Run_Excel.Import_Xls relies on a null _SystemKey here to know a pair is new. A null
        /// argument throws and gives false.
        /// </summary>
        public bool Vocab_GetRecord_by_FR_NL(string this_FR, string this_NL, out Struct_Vocab this_Result)
        {
            this_Result = new Struct_Vocab();

            this_Result._SystemKey = null;

            Boolean return_Value;

            try
            {                

                _sQry = "SELECT * FROM T_Vocab ";
                _sQry += " WHERE ";
                _sQry += " (FR = ?) AND (NL = ?); ";

                _oDataAdapter = new OleDbDataAdapter(_sQry, _oConn);
                _oDataAdapter.SelectCommand.Parameters.AddWithValue("@FR", this_FR.Replace("'", "´"));
                _oDataAdapter.SelectCommand.Parameters.AddWithValue("@NL", this_NL.Replace("'", "´"));
                _oCommBuild = new OleDbCommandBuilder(_oDataAdapter);
                _oDS = new DataSet();

                _oDataAdapter.Fill(_oDS, "T_Vocab");

                IList<Struct_Vocab> otmp = Vocab_Convert_Records_ToList(_oDS.Tables["T_Vocab"]);
                
                if (otmp.Count == 0)
                {
                    this_Result._SystemKey = null;
                }
                else
                {
                    this_Result = otmp[0];
                }

                return_Value = true;

            }
            catch (Exception ex)
            {
                _Ex_Message = ex.Message;
                this_Result._SystemKey = null;
                return_Value = false;
            }

            return return_Value;
        }


        /// <summary>
        /// this_Langue is a column name, "FR" or "NL" from Run_Excel, placed after ORDER BY; an
        /// empty or blank value keeps the table's order. A table with no rows gives true with a
        /// null list.
        /// </summary>
        public bool Vocab_GetRecords_by_Langue(string this_Langue, out IList<Struct_Vocab> this_Result)
        {
            this_Result = null;

            try
            {
                _sQry = "SELECT * FROM T_Vocab ";

                if (!string.IsNullOrWhiteSpace(this_Langue))
                    _sQry += " ORDER BY " + this_Langue;

                _sQry += "; ";

                _oDataAdapter = new OleDbDataAdapter(_sQry, _oConn);
                _oCommBuild = new OleDbCommandBuilder(_oDataAdapter);
                _oDS = new DataSet();

                _oDataAdapter.Fill(_oDS, "T_Vocab");

                IList<Struct_Vocab> otmp = Vocab_Convert_Records_ToList(_oDS.Tables["T_Vocab"]);
                
                if (otmp.Count  == 0)
                {
                    this_Result = null;
                }
                else
                {
                    this_Result = otmp;
                }

                return true;

            }
            catch (Exception ex)
            {
                _Ex_Message = ex.Message;
                this_Result = null;
                return false;
            }
        }

        /// <summary>
        /// Run_Excel.Import_Xls fills ChallengeID with random digits, so for those pairs this order
        /// is a shuffle.
        /// </summary>
        public bool Vocab_GetRecords_by_Challenge(out IList<Struct_Vocab> this_Result)
        {
            this_Result = null;

            try
            {
                _sQry = "SELECT * FROM T_Vocab ";
                _sQry += " ORDER BY ChallengeID; ";

                _oDataAdapter = new OleDbDataAdapter(_sQry, _oConn);
                _oCommBuild = new OleDbCommandBuilder(_oDataAdapter);
                _oDS = new DataSet();

                _oDataAdapter.Fill(_oDS, "T_Vocab");

                IList<Struct_Vocab> otmp = Vocab_Convert_Records_ToList(_oDS.Tables["T_Vocab"]);
                
                if (otmp.Count == 0)
                {
                    this_Result = null;
                }
                else
                {
                    this_Result = otmp;
                }

                return true;

            }
            catch (Exception ex)
            {
                _Ex_Message = ex.Message;
                this_Result = null;
                return false;
            }
        }

        public bool Vocab_GetRecords_by_Marque(out IList<Struct_Vocab> this_Result)
        {
            this_Result = null;

            try
            {
                _sQry = "SELECT * FROM T_Vocab ";
                // Keeps only rows whose Checked text is '1', still ordered by ChallengeID.
                _sQry += " WHERE CHECKED = '1' ";
                _sQry += " ORDER BY ChallengeID; ";

                _oDataAdapter = new OleDbDataAdapter(_sQry, _oConn);
                _oCommBuild = new OleDbCommandBuilder(_oDataAdapter);
                _oDS = new DataSet();

                _oDataAdapter.Fill(_oDS, "T_Vocab");

                IList<Struct_Vocab> otmp = Vocab_Convert_Records_ToList(_oDS.Tables["T_Vocab"]);
                
                if (otmp.Count == 0)
                {
                    this_Result = null;
                }
                else
                {
                    this_Result = otmp;
                }

                return true;

            }
            catch (Exception ex)
            {
                _Ex_Message = ex.Message;
                this_Result = null;
                return false;
            }
        }

        public bool Vocab_GetDates_from_SystemKey(out IList<Struct_Vocab> this_Result)
        {
            this_Result = null;

            try
            {

                // MID(SystemKey,1,8) keeps the first eight characters of each key, and DISTINCT
                // leaves one row per prefix. Vocab_Convert_DateKey_ToList then moves each prefix
                // into _SystemKey.
                _sQry = "SELECT DISTINCT MID(SystemKey,1,8) AS DateKey FROM T_Vocab; ";

                _oDataAdapter = new OleDbDataAdapter(_sQry, _oConn);
                _oCommBuild = new OleDbCommandBuilder(_oDataAdapter);
                _oDS = new DataSet();

                _oDataAdapter.Fill(_oDS, "T_Vocab");

                IList<Struct_Vocab> otmp = Vocab_Convert_DateKey_ToList(_oDS.Tables["T_Vocab"]);
                
                if (otmp.Count == 0)
                {
                    this_Result = null;
                }
                else
                {
                    this_Result = otmp;
                }

                return true;

            }
            catch (Exception ex)
            {
                _Ex_Message = ex.Message;
                this_Result = null;
                return false;
            }
        }

        /// <summary>
        /// A linear search returning the first position whose _SystemKey equals this_Key; a null
        /// list also gives 0.
        /// </summary>
        public int Vocab_GetIndex_by_Key(string this_Key, IList<Struct_Vocab> this_Records)
        {
            int _iIndex = 0;
             
           if (this_Records != null)
            {
                // Starting by 0 which is no found value
                _iIndex = 0;

                for (int ii = 0; ii <= (this_Records.Count - 1); ii ++)
                {
                    if (this_Records[ii]._SystemKey == this_Key)
                    {
                        _iIndex = ii;
                        break;
                    }
                }
            }

            return _iIndex;
        }
    }
}
