/*
 * Shared harness for the form tests. The fixture starts the main form once for the whole Program
 * collection, on a new database and with no settings file. Its helpers reach the form's private
 * fields and methods by reflection and pump the message queue after each action. Dialogs answers
 * modal dialogs from a timer while an action runs, so code that blocks in ShowDialog can go on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using VocaBoek;
using Xunit;

// Starts frm_Main once, as Program does, on a database made from src/data/VocaBoek.sql
// where the program looks for it (data\db beside the running program).
public sealed class ProgramFixture : IDisposable
{
    public readonly frm_Main Main;

    public ProgramFixture()
    {
        // The variable is set before the form is created, so the program reads the same value on
        // every run.
        Environment.SetEnvironmentVariable("USERNAME", "tests");
        // Data and settings from an earlier run are removed, so the form starts as on a first run
        // with only the new database.
        if (Directory.Exists(DbFolder))
            Directory.Delete(DbFolder, true);
        File.Delete(IniFile);
        NewDatabase("VocaBoek");
        Main = new frm_Main();
        Main.Show();
        Pump();
    }

    public static string DbFolder => Path.Combine(Application.StartupPath, "data\\db");
    public static string IniFile => Path.Combine(Application.StartupPath, "VocaBoek.ini");

    public static string NewDatabase(string this_Name)
    {
        Directory.CreateDirectory(DbFolder);
        string sFile = Path.Combine(DbFolder, this_Name + ".accdb");
        // Any old file is deleted so that the script runs on an empty file.
        File.Delete(sFile);
        Sql(sFile, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VocaBoek.sql")));
        return sFile;
    }

    public static void Sql(string this_File, string this_Sql)
    {
        // Without FailIfMissing, SQLite creates the file when it is not there.
        using (var c = new SqliteConnection("Data Source=" + this_File + ";Version=3"))
        {
            c.Open();
            using (var cmd = new SqliteCommand(this_Sql, c))
                cmd.ExecuteNonQuery();
        }
    }

    public static void Pump()
    {
        // Ten rounds of DoEvents with 5 ms sleeps take about 50 ms. That lets timers and posted
        // calls run, among them the Dialogs timer with its 50 ms interval.
        for (int i = 0; i < 10; i++)
        {
            Application.DoEvents();
            Thread.Sleep(5);
        }
    }

    /// <summary>
    /// Reads a private field of the form. A wrong name ends in a null reference, and a field of
    /// another type makes the cast throw.
    /// </summary>
    public T Get<T>(string this_Field) =>
        (T)typeof(frm_Main).GetField(this_Field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Main);

    public void Click(string this_Item)
    {
        // PerformClick has no effect on a disabled item, so clicking such an item changes nothing.
        Get<ToolStripItem>(this_Item).PerformClick();
        Pump();
    }

    public void Call(string this_Method, params object[] this_Args)
    {
        // Exceptions thrown by the method come back wrapped in TargetInvocationException.
        typeof(frm_Main).GetMethod(this_Method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Main, this_Args);
        Pump();
    }

    public string FR => Get<TextBox>("txt_FR").Text;
    public string NL => Get<TextBox>("txt_NL").Text;
    public string Counter => Get<ToolStripItem>("command_Main_lbl_Info").Text;

    // An empty table, read again as the program reads it, no edit or challenge going on
    public void Reset()
    {
        // A challenge or edit left behind by a failed test is closed first, using the same buttons
        // a user would press.
        if (Get<MenuStrip>("command_Challenge").Visible)
            Click("command_Challenge_Stop");
        if (Get<MenuStrip>("command_Edit").Visible)
            Click("command_Edit_Annuler");
        // The table is emptied directly in the file behind the form, which is why the form is made
        // to read the table again at the end.
        Sql(Globals.My.myOleDB.GetFileName, "DELETE FROM T_Vocab");
        // The item is clicked only when it is unchecked, so the sort ends up being by FR.
        if (!Get<ToolStripMenuItem>("mnu_Données_Trier_Langue_FR").Checked)
            Click("mnu_Données_Trier_Langue_FR");
        Call("Affiche_Données", -1);
    }

    // Données > Ajouter, type the pair, Sauver
    public void AddWord(string this_FR, string this_NL)
    {
        // Whether the new word is marked depends on Option_AutoMarque_New at the moment Sauver is
        // clicked.
        Click("mnu_Données_Ajouter");
        Get<TextBox>("txt_FR").Text = this_FR;
        Get<TextBox>("txt_NL").Text = this_NL;
        Click("command_Edit_Sauver");
    }

    public void Dispose()
    {
        Main.Dispose();
    }
}

/// <summary>
/// Every test class marked with the Program collection shares this one fixture, and their tests run
/// one after another.
/// </summary>
[CollectionDefinition("Program")]
public class ProgramCollection : ICollectionFixture<ProgramFixture> { }

// Answers the modal dialogs that an action opens, in order; records the message boxes' texts.
public static class Dialogs
{
    public static List<string> Run(Action this_Action, params Action<Form>[] this_Answers)
    {
        // Answers are used in order. A dialog that appears when none are left has its last button
        // clicked, and any answer still unused at the end fails the test.
        var lAnswers = new Queue<Action<Form>>(this_Answers);
        Form myLast = null;
        var lTexts = new List<string>();
        // A WinForms timer ticks on the UI thread, inside the nested loop of ShowDialog, so it
        // reaches dialogs while the action is still blocked in them.
        var myTimer = new System.Windows.Forms.Timer { Interval = 50 };
        myTimer.Tick += (s, e) =>
        {
            // the topmost dialog; one without buttons (frm_Challenge) closes by itself
            Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
            // myLast stops one dialog from being answered twice before it closes, and a dialog
            // without buttons is left alone.
            if (f == null || f == myLast || !AllControls(f).OfType<Button>().Any())
                return;
            myLast = f;
            // The program's message boxes keep their text in a private msgbox_text field; other
            // dialogs are recorded by their title.
            var fText = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            lTexts.Add(fText != null ? (string)fText.GetValue(f) : f.Text);
            // answered from the message queue, so that a dialog it opens is answered too
            Action<Form> myAnswer = lAnswers.Count > 0 ? lAnswers.Dequeue() : g => AllControls(g).OfType<Button>().Last().PerformClick();
            f.BeginInvoke((Action)(() => myAnswer(f)));
        };
        myTimer.Start();
        // After the action returns, a last pump lets closing dialogs finish before the timer
        // stops.
        try { this_Action(); ProgramFixture.Pump(); }
        finally { myTimer.Stop(); myTimer.Dispose(); }
        Assert.Empty(lAnswers);
        return lTexts;
    }

    // Clicks the dialog's button that carries this text
    public static Action<Form> Button(string this_Text) => f =>
        AllControls(f).OfType<Button>().First(b => b.Text == this_Text).PerformClick();

    /// <summary>
    /// The search is depth first: each control comes before its own children.
    /// </summary>
    public static IEnumerable<Control> AllControls(Control this_Parent) =>
        this_Parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

    /// <summary>
    /// These answers find buttons by their text, so they work only while the buttons carry exactly
    /// these texts.
    /// </summary>
    public static readonly Action<Form> OK = Button("OK");
    public static readonly Action<Form> Yes = Button("Yes");
    public static readonly Action<Form> No = Button("No");
    public static readonly Action<Form> Cancel = Button("Cancel");
}
