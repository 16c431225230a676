/*
 * Wraps one INI file path in an object and reads and writes it through the Windows private-profile
 * functions in kernel32. The constructor checks the folder and file name and joins them into
 * _sFileName, which every read, write and delete call then passes to the API; the field stays
 * empty until the constructor has passed all its checks. ReadKey and WriteKey handle single
 * values. WriteList and ReadList store a list as numbered keys 0, 1, 2 in one section, and
 * WriteText and ReadText build on those two to store text cut up by a separator. _iBuffer sets how
 * many characters each read may return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO; //StreamWriter/Reader

using System.Runtime.InteropServices; //DllImport

namespace Telmetec.Ini {
    ///**************************************************************************
    /// <summary>
    /// INI File Handling
    /// A fast class to read and write to your INI files.
    /// Based on the Windows API
    /// </summary>
    /// <remarks></remarks>
    ///**************************************************************************
    public class cls_INI {
        //Private Consts

        // ReSharper disable once InconsistentNaming
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileStringA")]
        private static extern int WritePrivateProfileString(string sSection, string sKey, string sValue, string sFileName);

        // ReSharper disable once InconsistentNaming
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileStringA")]
        private static extern int GetPrivateProfileString(string sSection, string sKey, string sDefault,
            System.Text.StringBuilder sReturn, int iSize, string sFileName);

        /// <summary>
        /// Called with a null key, or a null section and key, so that the API fills the buffer with
        /// NUL-separated key or section names instead of a value.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW")]
        private static extern int GetPrivateProfileStringW(string lpAppName, string lpKeyName, string lpDefault,
            string lpReturnString, int nSize, string lpFilename);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileSection")]
        private static extern int GetPrivateProfileSection(string section, IntPtr lpReturnedString, int nSize,
            string lpFileName);

        //Private Initialisation
        private int _iBuffer;
        private string _sDir = "";
        private string _sFile = "";
        private string _sFileName = "";


        //------------------------------------------------------------------------
        //MY CODE
        //------------------------------------------------------------------------
        //CONSTRUCTOR To open an existing or create a new file
        public cls_INI(string this_Dir, string this_File, int this_Buffer = 1024, bool this_Create = true) {
            string sTemp = null;

            // Both parts must be given; null or empty input throws before any field is set.
            if (string.IsNullOrEmpty(this_Dir)) {
                throw new ArgumentException("'this_Dir' is nothing or empty.", "this_Dir");
            } //if

            if (string.IsNullOrEmpty(this_File)) {
                throw new ArgumentException("'this_File' is nothing or empty.", "this_File");
            } //if

            _sDir = this_Dir;
            _sFile = this_File;

            _sFileName = "";

            // Adds a backslash only when the folder lacks one, so "C:\cfg" and "C:\cfg\" with
            // "app.ini" both give "C:\cfg\app.ini".
            sTemp = _sDir + ((_sDir.EndsWith("\\")) ? "" : "\\") + _sFile;

            _iBuffer = this_Buffer;

            // Without create, the file must already exist. With create, only the folder is made
            // here, and the file itself appears on the first write through
            // WritePrivateProfileString.
            if (!this_Create) {
                if (!System.IO.File.Exists(sTemp)) {
                    // Clears folder and file before throwing; _sFileName is still empty at this
                    // point.
                    _sDir = "";
                    _sFile = "";
                    throw new Exception("INI Filename does not exist !\n<" + sTemp + ">");
                } //if
            }
            else if (!Directory.Exists(_sDir)) {
                try {
                    Directory.CreateDirectory(_sDir);

                }
                catch (Exception exc) {
                    _sDir = "";
                    _sFile = "";
                    throw new Exception("Cannot create INI folder <" + this_Dir + "> !\n" + exc.Message);
                } //try
            } //if

            // Set last, so FileName stays empty unless every check above passed.
            _sFileName = sTemp;
        } //End Sub
        //invalid path-chars: ":*?\/

        public string FileName {
            get {
                return _sFileName;
            }
        } //End Property


        public string File {
            get {
                return _sFile;
            }
        } //End Property


        public string Folder {
            get {
                return _sDir;
            }
        } //End Property


        /// <summary>
        /// Character capacity used by every later read; a value longer than the buffer comes back
        /// cut short.
        /// </summary>
        public int Buffer {
            get {
                return _iBuffer;
            }

            set {
                _iBuffer = value;
            }
        } //End Property


        //------------------------------------------------------------------------
        //FUNCTIONS
        //------------------------------------------------------------------------
        //FUNCTION TO read the file and return the string

        public string ReadKey
            (string this_Section, string this_Key, string this_DefaultValue = "") {
            int iLen = 0;
            var oBuf = new System.Text.StringBuilder(_iBuffer);

            try {
                // The API returns the count of characters copied. A result of 0 means the key is
                // missing or its value is empty; both cases, like any exception from the call,
                // give back this_DefaultValue.
                iLen = GetPrivateProfileString
                  (this_Section, this_Key, this_DefaultValue, oBuf, _iBuffer, _sFileName);

                if (iLen > 0) {
                    return oBuf.ToString();
                } //if

                return this_DefaultValue;

            }
            catch (Exception) {
                return this_DefaultValue;
            }
        } //End Function

        // ReadAllKeysFromSection
        public List<string> ReadAllKeysFromSection(string this_Section) {
            int iLen;
            string sSeparator = Convert.ToChar(0).ToString();
            List<string> lList;

            var sBuffer = new string(' ', _iBuffer);
            // A null key asks for all key names of the section as NUL-separated strings ended by a
            // double NUL; the doubled NUL is removed before splitting on single NULs.
            iLen = GetPrivateProfileStringW
                (this_Section, null, null, sBuffer, _iBuffer, _sFileName);

            if (iLen > 0) {
                sBuffer = sBuffer.Replace(sSeparator + sSeparator, "");
                lList = new List<string>(sBuffer.Split(Convert.ToChar(0)));
                return lList;
            } //if

            // A section with no keys, or a missing file, gives null rather than an empty list.
            return null;
        } //End Function


        // ReadAllSections
        public List<string> ReadAllSections() {
            string Dummy2 = Convert.ToChar(0).ToString();
            List<string> List1;
            var Buffer1 = new string(' ', _iBuffer);
            // Null section and key ask for the names of all sections, which are then split on NUL.
            GetPrivateProfileStringW(null, null, null,
                Buffer1, _iBuffer, _sFileName);

            try {
                List1 = new List<string>(Buffer1.Split(Convert.ToChar(0)));
                return List1;
            }
            catch {
                return null;
            } //Try
        } //End Function


        //------------------------------------------------------------------------
        //SUBS
        //------------------------------------------------------------------------
        //SUB TO WRITE A KEY
        public void WriteKey
          (string this_Section, string this_Key, string this_Value) {
            WritePrivateProfileString
              (this_Section, this_Key, this_Value, _sFileName);
        } //End Sub


        //DELETE KEY
        public void DeleteKey
            (string this_Section, string this_Key) {
            // A null value makes the API remove the key.
            WritePrivateProfileString
              (this_Section, this_Key, null, _sFileName);
        } //End Sub


        //DELETE SECTION
        public void DeleteSection(string this_Section) {
            // A null key makes the API remove the whole section with all its keys.
            WritePrivateProfileString(this_Section, null, null, _sFileName);
        } //End Sub


        //DELETE INI FILE
        public void DeleteFile() {
            // Does nothing when the file is absent.
            if (System.IO.File.Exists(_sFileName)) {
                System.IO.File.Delete(_sFileName);
            } //if
        } //End Sub


        //------------------------------------------------------------------------
        //TEXT AND LIST METHOD
        //------------------------------------------------------------------------
        public void WriteText
            (string this_Section, string this_Value, string this_Separ) {
            // StringSplitOptions.None keeps empty pieces, so "a,,b" with "," is stored as three
            // items, the middle one empty.
            WriteList(this_Section, 
                this_Value.Split(new[] { this_Separ }, 
                StringSplitOptions.None).ToList());
        }


        public string ReadText(string this_Section, string this_Separ) {
            IList<string> lList = ReadList(this_Section);
            string sBuffer = "";
            // Puts the separator before every item and then cuts the first one off, so ["a","b"]
            // with "," gives ",a,b" and then "a,b".
            for (int i = 0; i < lList.Count; i++) {
                sBuffer += this_Separ;
                sBuffer += lList[i];
            } //For

            lList.Clear();

            if (!string.IsNullOrWhiteSpace(sBuffer)) {
                sBuffer = sBuffer.Substring(this_Separ.Length);
            } //if

            return sBuffer;
        } //End Sub


        public void WriteList
            (string this_Section, IList<string> this_List) {
            // The section is cleared first so that items from a longer earlier list do not remain
            // after the new last key.
            DeleteSection(this_Section);

            for (int i = 0; i < this_List.Count; i++) {
                WriteKey(this_Section, i.ToString(), "\u00A4" + this_List[i] + "\u00A4");
            } //For
        } //End Sub


        //Read list
        public IList<string> ReadList(string this_Section) {
            IList<string> lList = new List<string>();

            bool bContinue;
            string sBuffer = "";
            int iRow = 0;
            // Reads keys 0, 1, 2 in order and stops at the first missing or blank value, so a gap
            // in the numbering ends the list there.
            do {

                //Read line from INI file
                sBuffer = ReadKey(this_Section, iRow.ToString(), "");

                //Check for empty line
                bContinue = !string.IsNullOrWhiteSpace(sBuffer);

                if (bContinue) {
                    //Remove enclosing markers
                    sBuffer = sBuffer.Substring(1, sBuffer.Length - 2);

                    //Add item
                    lList.Add(sBuffer);
                    iRow++;
                } //if

            } while (bContinue); //Do

            return lList;
        } //End Function
    } //End Class
} //End NameSpace
