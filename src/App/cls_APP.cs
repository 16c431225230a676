/*
 * Wraps process-wide helpers for a Windows Forms program: app identity and version strings, a
 * date-based run limit, the program folder, named subfolders, command-line parameters, autostart
 * through the current user's Run registry key, single-instance checks and placing forms on
 * screens. The constructor does all setup: it fixes the name and version, optionally applies the
 * run limit, trims the startup path to a project root, derives the user id and snapshots the
 * arguments. Path/AddPath share the _sPathOther map, and StartAutomatically and
 * IsAutomaticallyStarted share the Run key and the value name _sAppName. Restart relaunches with
 * "/wait=5", which StartWait reads back through GetParam.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using Telmetec.WaitBox;

namespace Telmetec.App
{
    public class cls_APP
    {

        #region Windows API Code 

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Passed as nCmdShow to ShowWindow in DisplayApp so the window is shown maximized.
        /// </summary>
        private const int SW_SHOWMAXIMIZED = 3;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        #endregion


        string _sEndApp = "";
        /// <summary>
        /// Relative to HKEY_CURRENT_USER; the autostart value written here is named after
        /// _sAppName.
        /// </summary>
        string _sRregKey_Run = @"Software\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// Reassigned on every autostart call, so it only refers to the key opened by the latest
        /// call.
        /// </summary>
        Microsoft.Win32.RegistryKey _regKey;

        string _sAppName = "";
        string _sExe = "";
        string _sPathApp = "";
        bool _bAbortApp;
        /// <summary>
        /// Maps a caller-chosen name to a path relative to _sPathApp; Path combines the two on each
        /// lookup.
        /// </summary>
        Dictionary<string, string> _sPathOther;

        string _sUserName = "";
        string _sUid = "";
        /// <summary>
        /// Snapshot taken in the constructor; element 0 is the program path, so parameters start at
        /// index 1.
        /// </summary>
        string[] _sArgs;


        string _sProductVersion = Application.ProductVersion;
        string _sVersion = "";
        /// <summary>
        /// These field initializers run before the constructor body, each reading the version
        /// resource of the executing assembly.
        /// </summary>
        string _sAssemblyFile = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        string _sCopyright = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).LegalCopyright;
        string _sTrademark = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).LegalTrademarks;
        string _sCompany = Application.CompanyName;
        string _sDescription = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileDescription;
        string _sFramework = System.Runtime.InteropServices.RuntimeEnvironment.GetSystemVersion();
        /// <summary>
        /// Captured once, so DisplayApp works with this process's main window handle.
        /// </summary>
        Process _CurrentProcess = Process.GetCurrentProcess();
        /// <summary>
        /// One-based screen number; UseScreen sets it and falls back to 1 when placement fails.
        /// </summary>
        int _CurrentScreen = 1;

        bool _bLockedApp;

        /// <summary>
        /// Call order matters: _sAppName is set before CheckEndApp so its warning box carries the
        /// name, and with This_AbortApp true an expired limit ends the process before the remaining
        /// setup runs.
        /// </summary>
        public cls_APP(string This_Name = null, string This_Version = null, string This_EndApp = "", bool This_AbortApp = false)
        {

            _sAppName = This_Name;
            if (string.IsNullOrEmpty(_sAppName))
            {
                _sAppName = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).ProductName;
            }


            if (string.IsNullOrEmpty(This_Version))
            {
                _sVersion = _sProductVersion;
            }
            else
            {
                _sVersion = This_Version;
            }


            if (This_AbortApp)
            {
                // Only this path validates the limit at construction; otherwise the limit is
                // stored unchecked and IsLockedApp stays false until CheckEndApp is called.
                CheckEndApp(This_EndApp, This_AbortApp);
            }
            else
            {
                _sEndApp = This_EndApp;
                _bAbortApp = This_AbortApp;
            }

            //While develoling or debugging
            _sExe = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileName;

            _sPathApp = Application.StartupPath;
            // The match is case-insensitive and may sit anywhere in the path, so
            // "...\Proj\bin\Debug" becomes "...\Proj" and the program folder points at the project
            // root while debugging.
            _sPathApp = System.Text.RegularExpressions.Regex.Replace(_sPathApp, @"\\bin\\debug", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            _sPathApp = System.Text.RegularExpressions.Regex.Replace(_sPathApp, @"\\bin\\release", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (_sPathApp.EndsWith(@"\"))
            {
                _sPathApp = _sPathApp.Substring(0, _sPathApp.Length - "\\".Length);
            }
            // Covers output placed directly in a bin folder: "...\Proj\bin" becomes "...\Proj"
            // after the trailing backslash is gone.
            if (_sPathApp.ToLower().EndsWith(@"\bin"))
            {
                _sPathApp = _sPathApp.Substring(0, _sPathApp.Length - @"\bin".Length);
            }

            _sPathOther = new Dictionary<string, string>();

            // Requires USERNAME to be set, since ToUpper is called on the value directly.
            _sUserName = Environment.GetEnvironmentVariable("USERNAME").ToUpper();
            _sUid = _sUserName.Replace("ADMIN", "");
            // "SUPER" is removed before "SUP"; in the other order "SUPERAB" would become "ERAB"
            // instead of "AB".
            _sUid = _sUid.Replace("SUPER", "");
            _sUid = _sUid.Replace("SUP", "");

            _sArgs = Environment.GetCommandLineArgs();
        }

        public void Sleep(int MilliSeconds)
        {
            Thread.Sleep(MilliSeconds);
        }

        public void MouseNormal()
        {
            Cursor.Current = Cursors.Default;
        }

        public void MouseBuzy()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// The limit is a digit string of 4, 6 or 8 chars (year, year+month, year+month+day); the
        /// current date is formatted to the same width and the two strings are compared.
        /// </summary>
        public void CheckEndApp(string This_EndApp = "", bool This_AbortApp = true)
        {

            //If expiration date not exist, do nothing.
            if (string.IsNullOrEmpty(This_EndApp))
            {
                return;
            }

            //If expiration date exist, check if application has expired
            _sEndApp = This_EndApp;
            _bAbortApp = This_AbortApp;
            string sDate = "";
            _bLockedApp = false;

            if (!string.IsNullOrEmpty(This_EndApp))
            {
                int i;
                // Matching widths let a string comparison act as a date comparison: both sides are
                // zero-padded digits of equal length.
                switch (_sEndApp.Length)
                {
                    case 4:
                        sDate = DateTime.Now.Year.ToString("0000");
                        break;
                    case 6:
                        sDate = DateTime.Now.Year.ToString("0000") + DateTime.Now.Month.ToString("00");
                        break;
                    case 8:
                        sDate = DateTime.Now.Year.ToString("0000") + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00");
                        break;
                    default:
                        {
                            // An all-digit limit of any other length is compared against
                            // "99999999", which sorts after most such values, so it usually counts
                            // as locked; a non-numeric limit leaves sDate empty and never locks.
                            if (int.TryParse(_sEndApp, out i))
                            {
                                sDate = "99999999";
                            }
                            else
                            {
                                sDate = "";
                            }
                        }
                        break;
                }
                //if expiration date is right
                if (!string.IsNullOrEmpty(sDate))
                {
                    // Locked only when today sorts strictly after the limit, so the limit period
                    // itself still runs; with 6 digits the whole named month is allowed.
                    _bLockedApp = string.Compare(sDate, _sEndApp, true) > 0;
                }
            }

            if (!string.IsNullOrEmpty(_sEndApp))
            {
                if (_bLockedApp)
                {
                    MessageBox.Show("Program expired", _sAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Without abort the warning is shown and the caller must check IsLockedApp
                    // itself.
                    if (This_AbortApp)
                    {
                        Environment.Exit(0);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the given file or command with default start settings; any exception is swallowed
        /// and reported only as false.
        /// </summary>
        public Boolean Shell(string this_Command)
        {
            try
            {
                System.Diagnostics.Process p1 = new System.Diagnostics.Process();
                p1.StartInfo.FileName = this_Command;
                p1.Start();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Shows the wait cursor while starting and restores the default cursor on both paths;
        /// returns the started process, or null after a failure, optionally after showing the
        /// exception message.
        /// </summary>
        public Process RunCommand(string this_Command, string this_Arguments = "", string this_WorkingDir = "", ProcessWindowStyle this_Window = ProcessWindowStyle.Normal, bool this_ShowException = true, bool this_UseShell = true)
        {

            Process p = null;

            try
            {
                MouseBuzy();
                p = Process.Start(new ProcessStartInfo()
                {
                    FileName = this_Command,
                    Arguments = this_Arguments,
                    WorkingDirectory = this_WorkingDir,
                    WindowStyle = this_Window,
                    UseShellExecute = this_UseShell
                });
                MouseNormal();
                return p;
            }
            catch (Exception ex)
            {
                MouseNormal();
                if (this_ShowException)
                {
                    MessageBox.Show(ex.Message, _sAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                p = null;
                return p;
            }
        }

        /// <summary>
        /// An empty name returns the program folder; a registered name returns it joined to that
        /// folder; an unknown name returns null rather than throwing.
        /// </summary>
        public string Path(String this_Name = "")
        {
            if (string.IsNullOrEmpty(this_Name))
            {
                return _sPathApp;
            }
            else
            {
                if (_sPathOther.ContainsKey(this_Name))
                {
                    return System.IO.Path.Combine(_sPathApp, _sPathOther[this_Name]);
                }
                return null;
            }
        }

        /// <summary>
        /// Re-adding a name overwrites its path; with this_CreateDir the folder is created under
        /// the program folder, and an absolute this_Path replaces that folder in the combined
        /// result.
        /// </summary>
        public void AddPath(String this_Name, String this_Path, Boolean this_CreateDir = false)
        {
            if (_sPathOther.ContainsKey(this_Name))
            {
                _sPathOther[this_Name] = this_Path;
            }
            else
            {
                _sPathOther.Add(this_Name, this_Path);
            }
            if (this_CreateDir)
            {
                Directory.CreateDirectory(System.IO.Path.Combine(_sPathApp, this_Path));
            }


        }

        /// <summary>
        /// Opens the current user's Run key writable; any failure to open is rethrown as a plain
        /// Exception that keeps only the message.
        /// </summary>
        public bool StartAutomatically(bool This_Start, string This_Param = "")
        {
            string sValue = "";
            string sQuote = '"'.ToString();

            //Open this user Registry node for write access
            try
            {
                this._regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(this._sRregKey_Run, true);
            }
            catch (Exception ex)
            {
                //If not open it. Not authorized to launch automatically
                throw new Exception(ex.Message);
            }


            if (This_Start)
            {

                //Check if exe file exist
                if (!System.IO.File.Exists(_sExe))
                {
                    // Returns before writing anything when the executable path does not exist on
                    // disk.
                    return false;
                }

                //If it doesn't exist, create it
                try
                {
                    // With no parameter the value is the bare executable path; with one it is the
                    // quoted path, a space and the parameter, e.g. "\"...\app.exe\" /min".
                    string sCommand = _sExe;
                    //set param
                    if (!string.IsNullOrEmpty(This_Param))
                    {
                        sCommand = sQuote + _sExe + sQuote + " " + This_Param;
                    }
                    //set path data
                    this._regKey.SetValue(_sAppName, sCommand);

                    //Check to see the value has been added
                    sValue = this._regKey.GetValue(_sAppName).ToString();
                    //Flush the keys and write it to the registry
                    this._regKey.Flush();
                    this._regKey.Close();
                    return true;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
            else
            {
                //check if exist key
                try
                {
                    // Disabling deletes the value named after the app and reports true once the
                    // delete has run.
                    sValue = this._regKey.GetValue(_sAppName).ToString();
                    //If exists, delete it.
                    if (!string.IsNullOrEmpty(sValue))
                    {
                        this._regKey.DeleteValue(_sAppName);
                        this._regKey.Flush();
                        this._regKey.Close();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }


        }

        /// <summary>
        /// this_Screen is one-based, and 0 means the primary screen; the form is optionally sized
        /// to the working area, then centered on it.
        /// </summary>
        public bool UseScreen(Form this_Form, Int32 this_Screen, bool this_Maximize = false)
        {

            Screen[] Allscreens;

            try
            {
                Allscreens = Screen.AllScreens;
                int iScreen = this_Screen - 1;

                // The primary screen is used through Screen.PrimaryScreen here, not through
                // AllScreens.
                if (iScreen == -1)
                {
                    if (this_Maximize)
                    {
                        this_Form.Width = Screen.PrimaryScreen.WorkingArea.Width;
                        this_Form.Height = Screen.PrimaryScreen.WorkingArea.Height;
                    }
                    this_Form.Top = Screen.PrimaryScreen.WorkingArea.Top + (Screen.PrimaryScreen.WorkingArea.Height - this_Form.Height) / 2;
                    this_Form.Left = Screen.PrimaryScreen.WorkingArea.Left + (Screen.PrimaryScreen.WorkingArea.Width - this_Form.Width) / 2;

                }
                else
                {
                    if (this_Maximize)
                    {
                        this_Form.Width = Allscreens[iScreen].WorkingArea.Width;
                        this_Form.Height = Allscreens[iScreen].WorkingArea.Height;
                    }
                    // Left is computed from Bounds.X plus half the spare working width: a screen
                    // at X=1920, 1920 wide, with an 800-wide form gives 1920 + 560 = 2480.
                    if (Allscreens[iScreen].Bounds.X >= 0)
                    {
                        this_Form.Left = Allscreens[iScreen].Bounds.X + (Allscreens[iScreen].WorkingArea.Width - this_Form.Width) / 2;
                    }
                    else
                    {
                        // For screens left of the primary one the formula differs: X=-1920 with an
                        // 800-wide form gives (-1920 - 800) / 2 = -1360.
                        this_Form.Left = (Allscreens[iScreen].Bounds.X - this_Form.Width) / 2;
                    }
                    this_Form.Top = Allscreens[iScreen].Bounds.Y + (Allscreens[iScreen].WorkingArea.Height - this_Form.Height) / 2;
                }
                _CurrentScreen = this_Screen;
                return true;
            }
            catch (Exception)
            {
                // Reached for example when this_Screen exceeds the number of screens; the form is
                // centered on the primary screen, CurrentScreen resets to 1 and false is returned.
                if (this_Maximize)
                {
                    this_Form.Width = Screen.PrimaryScreen.WorkingArea.Width;
                    this_Form.Height = Screen.PrimaryScreen.WorkingArea.Height;
                }
                this_Form.Top = Screen.PrimaryScreen.WorkingArea.Top + (Screen.PrimaryScreen.WorkingArea.Height - this_Form.Height) / 2;
                this_Form.Left = Screen.PrimaryScreen.WorkingArea.Left + (Screen.PrimaryScreen.WorkingArea.Width - this_Form.Width) / 2;
                _CurrentScreen = 1;
                return false;
            }
        }

        /// <summary>
        /// Centers this_Form over the parent's outer position using the parent's client size; any
        /// exception is ignored and the form stays where it was.
        /// </summary>
        public void CenterForm(Form this_Form, Form this_Parent)
        {
            try
            {
                this_Form.Top = this_Parent.Top + (this_Parent.ClientRectangle.Height - this_Form.Height) / 2;
                this_Form.Left = this_Parent.Left + (this_Parent.ClientRectangle.Width - this_Form.Width) / 2;
            }
            catch
            {
            }

        }


        /// <summary>
        /// Reads the Run value for _sAppName and reports whether it points at this executable; a
        /// missing key or value ends in the catch and yields false.
        /// </summary>
        public bool IsAutomaticallyStarted()
        {
            string sValue = null;
            string sQuote = '"'.ToString();
            //Comprueba que exista una entrada en el registro
            try
            {
                this._regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(this._sRregKey_Run, false);
                sValue = this._regKey.GetValue(_sAppName).ToString();

                if (string.IsNullOrEmpty(sValue))
                {
                    return false;
                }
                else
                {
                    //Remover {quote]
                    if (sValue.Substring(0, 1) == sQuote)
                    {
                        // For a quoted value the path is the text between the first two quotes, so
                        // "\"C\app.exe\" /min" gives "C\app.exe"; without a closing quote the
                        // value is used whole.
                        int i = sValue.IndexOf(sQuote, 1);
                        if (i > -1)
                        {
                            sValue = sValue.Substring(1, i - 1);
                        }
                    }
                    //Si coincide con esta aplicacion
                    return (string.Compare(sValue, _sExe, true) == 0);
                }
            }
            catch
            {
                return false;
            }
        }

        public bool IsAlreadyStarted()
        {
            try
            {
                // Mono names the other copies after its runtime (mono-sgen): their command line holds the exe
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    return Array.Exists(Process.GetProcessesByName("mono-sgen"), p => File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains(System.IO.Path.GetFileName(_sExe)));
                // On other platforms a second copy is any other process with the same process
                // name; errors report false.
                return Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Kills every other process sharing this process's name; each failing Kill is ignored so
        /// the rest are still tried.
        /// </summary>
        public void KillPreviousApp()
        {
            Process[] arrProcess = null;
            Process oCurrentProcess = Process.GetCurrentProcess();

            arrProcess = Process.GetProcessesByName(oCurrentProcess.ProcessName);
            for (int i = arrProcess.Length - 1; i >= 0; i += -1)
            {
                if (arrProcess[i].Id != oCurrentProcess.Id)
                {
                    try
                    {
                        arrProcess[i].Kill();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public void DisplayApp()
        {
            try
            {
                // Acts only when another copy is running; the maximize and foreground calls target
                // the main window of the process captured at construction, and errors are ignored.
                if (this.IsAlreadyStarted())
                {
                    ShowWindow(this._CurrentProcess.MainWindowHandle, SW_SHOWMAXIMIZED);
                    SetForegroundWindow(this._CurrentProcess.MainWindowHandle);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns the text after the matched name and one separator char, so "/wait=5" gives "5"
        /// for "/wait"; matching is a case-insensitive prefix test and the first hit wins.
        /// </summary>
        public string GetParam(string this_ParamName)
        {
            string rslt = null;

            try
            {
                this_ParamName = this_ParamName.ToUpper();

                for (int i = 0; i < _sArgs.Length; i++)
                {

                    if (_sArgs[i].ToUpper().StartsWith(this_ParamName))
                    {
                        rslt = _sArgs[i];
                        break;
                    }
                }
                if (rslt != null)
                {
                    // An argument equal to the name with nothing after it makes Substring throw,
                    // so the result is null.
                    rslt = rslt.Substring(this_ParamName.Length + 1);
                }
            }
            catch (Exception)
            {
                rslt = null;
            }

            return rslt;
        }

        /// <summary>
        /// A wait box is shown when the "/wait" parameter is present or this_ForceWait is positive;
        /// its DialogResult is returned, and None is returned when no wait applies or creation
        /// fails.
        /// </summary>
        public DialogResult StartWait(Form this_Form, int this_ForceWait = 0, bool this_Close = true)
        {
            DialogResult rslt = DialogResult.None;
            string sWait = this.GetParam("/wait");
            if (this_ForceWait > 0)
            {
                sWait = this_ForceWait.ToString();
            }

            if (!string.IsNullOrWhiteSpace(sWait))
            {

                try
                {
                    cls_WaitBox f = new cls_WaitBox(this_Form.Font, Globals.My.App.Name, 5, this_Form, this_Close);
                    rslt = f.DialogResult;
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                }
            }
            return rslt;
        }

        public void DoEvents()
        {
            Application.DoEvents();
        }

        public void Restart()
        {
            // The relaunched copy receives "/wait=5", which its StartWait finds through GetParam;
            // this process then exits its message loops.
            this.RunCommand(_sExe, "/wait=5", "", ProcessWindowStyle.Normal, true);
            Application.Exit();
        }



        /// <summary>
        /// Settable, so callers can replace the id derived from USERNAME in the constructor.
        /// </summary>
        public string Uid
        {
            get { return _sUid; }
            set { _sUid = value; }
        }

        public string UserName
        {
            get { return _sUserName; }
        }

        public string[] CommandLine
        {
            get
            {
                // Reads the command line afresh on each call, unlike Args, ArgsUpper and
                // ArgsLower, which copy the constructor snapshot.
                return Environment.GetCommandLineArgs();
            }
        }

        public string ParamsLine
        {
            // Joins arguments after the program path with single spaces; with no such arguments
            // Substring(1) throws on the empty string and null is returned.
            get {
                try
                {
                    string sRslt = "";
                    for (int i = 1; i < _sArgs.Length; i++)
                    {
                        sRslt = sRslt + " " + _sArgs[i];
                    }
                    return sRslt.Substring(1);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public List<string> Args
        {
            get
            {
                // A new list on each call, so changes by callers do not affect _sArgs.
                return new List<string>(_sArgs);
            }
        }

        public List<string> ArgsUpper
        {
            get
            {
                List<string> iRslt = new List<string>();
                foreach (string s in _sArgs)
                {
                    iRslt.Add(s.ToUpper());
                }
                return iRslt;
            }
        }

        public List<string> ArgsLower
        {
            get
            {
                List<string> iRslt = new List<string>();
                foreach (string s in _sArgs)
                {
                    iRslt.Add(s.ToLower());
                }
                return iRslt;
            }
        }

        /// <summary>
        /// Only meaningful after CheckEndApp has run with a non-empty limit; otherwise false.
        /// </summary>
        public bool IsLockedApp
        {
            get { return _bLockedApp; }
        }

        public string Name
        {
            get { return _sAppName; }
        }

        public string Exe
        {
            get { return _sExe; }
        }

        public string EndDate
        {
            get { return _sEndApp; }
        }

        public string ProductVersion
        {
            get { return _sProductVersion; }
        }

        public string AssemblyFile
        {
            get { return _sAssemblyFile; }
        }

        public string Version
        {
            get { return _sVersion; }
        }

        public string Copyright
        {
            get { return _sCopyright; }
        }

        public string Company
        {
            get { return _sCompany; }
        }

        public string Description
        {
            get { return _sDescription; }
        }

        public string Framework
        {
            get { return _sFramework; }
        }

        public int CurrentScreen
        {
            get { return this._CurrentScreen; }
        }
    }
}
