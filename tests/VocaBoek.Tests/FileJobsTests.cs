/*
 * Runs the file and date jobs through the shared main form, the way a user would. Menu items are
 * clicked by their field names, and Dialogs.Run answers, in order, each modal dialog they open,
 * then returns the dialog texts for the asserts. All these tests belong to the Program collection,
 * so they share one running form and one database. The constructor calls Reset, so each test
 * starts on an empty table with no edit or challenge going on. Tests that switch to another
 * database switch back in a finally block, so a failed assert cannot leave later tests on another
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telmetec.OLEDB;
using Xunit;

// Fichier > Ouvrir / Backup (frm_DataManager), Challenge > En fonction d'une date (frm_Filtre_Date),
// Fichier > Exporter / Importer (frm_Export_XLS, Run_Excel), through frm_Main
[Collection("Program")]
public class FileJobsTests
{
    readonly ProgramFixture P;

    public FileJobsTests(ProgramFixture this_Fixture)
    {
        P = this_Fixture;
        P.Reset();
    }

    /// <summary>
    /// Builds an answer for the open-database dialog: it selects the name in the dialog's only list
    /// box and presses Ouvrir. Single throws if the dialog has no list box or more than one.
    /// </summary>
    static Action<Form> Choose(string this_Name) => f =>
    {
        Dialogs.AllControls(f).OfType<ListBox>().Single().SelectedItem = this_Name;
        Dialogs.Button("Ouvrir")(f);
    };

    [Fact]
    public void Open_another_database_and_come_back()
    {
        P.AddWord("ici", "hier");
        string sOther = ProgramFixture.NewDatabase("Autre");
        // One row is written straight into the other file, so that the form shows it once that
        // file is open.
        ProgramFixture.Sql(sOther, "INSERT INTO T_Vocab VALUES ('20240101_101010_A', 'là', 'daar', '.5', '0')");
        try
        {
            // After the switch, the title carries the name in brackets, the other file's row is
            // shown, and the name is stored in the settings file as the database to open.
            Dialogs.Run(() => P.Click("mnu_Fichier_Données"), Choose("Autre"));
            Assert.Equal("VocaBoek - [Autre]", P.Main.Text);
            Assert.Equal(("là", "1 / 1"), (P.FR, P.Counter));
            Assert.Contains("Open=Autre", File.ReadAllText(ProgramFixture.IniFile));

            // Cancelling the dialog keeps the database that is open now.
            Dialogs.Run(() => P.Click("mnu_Fichier_Données"), Dialogs.Button("Annuler"));
            Assert.Equal("VocaBoek - [Autre]", P.Main.Text);
        }
        finally
        {
            // Switches back to the main database whatever happened, because the later tests expect
            // it.
            Dialogs.Run(() => P.Click("mnu_Fichier_Données"), Choose("VocaBoek"));
        }
        Assert.Equal("VocaBoek - [VocaBoek]", P.Main.Text);
        Assert.Equal("ici", P.FR);
    }

    [Fact]
    public void A_file_that_is_not_a_database_asks_a_password_then_fails()
    {
        // This is plain text saved under a database name. OleDbConnection.Open fails on it, and
        // the program then asks for a password.
        File.WriteAllText(Path.Combine(ProgramFixture.DbFolder, "Texte.accdb"), "pas une base de données");
        try
        {
            // lTexts[0] is the text of the open dialog and lTexts[1] is the prompt. Cancelling the
            // prompt leaves the status at Error and the title without a bracketed name.
            var lTexts = Dialogs.Run(() => P.Click("mnu_Fichier_Données"), Choose("Texte"), Dialogs.Cancel);
            Assert.Equal("Texte", lTexts[1]);          // the password prompt
            Assert.Equal(cls_OLEDB.OpenDB_Status.Error, Globals.My.myOleDB.StatusDB);
            Assert.Equal("VocaBoek", P.Main.Text);
        }
        finally
        {
            // The file is removed before switching back, so later tests do not find it in the
            // list.
            File.Delete(Path.Combine(ProgramFixture.DbFolder, "Texte.accdb"));
            Dialogs.Run(() => P.Click("mnu_Fichier_Données"), Choose("VocaBoek"));
        }
        Assert.Equal("VocaBoek - [VocaBoek]", P.Main.Text);
    }

    [Fact]
    public void Backup_copies_the_database_and_reopens_it()
    {
        P.AddWord("sauver", "bewaren");
        string sFolder = Path.Combine(Path.GetTempPath(), "vocaboek-backup-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(sFolder);
        // The backup folder is set directly in the program's state, so the copy goes to a new
        // temporary folder.
        Globals.My.sFolderBackup = sFolder;
        // There are two dialogs: the backup form, answered with Backup, and the confirmation,
        // whose text is lTexts[1].
        var lTexts = Dialogs.Run(() => P.Click("mnu_Fichier_Backup"), Dialogs.Button("Backup"), Dialogs.OK);
        Assert.StartsWith("Le backup a été fait.", lTexts[1]);
        string sCopy = Directory.GetFiles(sFolder).Single();
        Assert.Matches(@"VocaBoek_\d{8}_\d{6}\.accdb$", sCopy);
        Assert.Equal("VocaBoek - [VocaBoek]", P.Main.Text);
        Assert.Equal("sauver", P.FR);

        // The copy is opened with its own instance to show that it holds the word saved before the
        // backup.
        var myCopy = new cls_OLEDB();
        Assert.Equal(cls_OLEDB.OpenDB_Status.Open, myCopy.OpenDB(sFolder, Path.GetFileName(sCopy)));
        Assert.True(myCopy.Vocab_GetRecords_by_Langue("FR", out IList<cls_OLEDB.Struct_Vocab> lCopy));
        Assert.Equal("sauver", lCopy.Single()._FR);
        myCopy.CloseDB();
        Directory.Delete(sFolder, true);
    }

    [Fact]
    public void Challenge_on_a_date_keeps_only_that_days_words()
    {
        // The rows go in through the database class, bypassing the form, and then the form is made
        // to read the table again.
        foreach (var (sKey, sFR) in new[] { ("20240105_100000_A", "janvier"), ("20240105_110000_B", "hiver"), ("20240712_090000_C", "juillet") })
        {
            var V = new cls_OLEDB.Struct_Vocab { _SystemKey = sKey, _FR = sFR, _NL = sFR.ToUpper(), _ChallengeID = ".5", _Checked = "0" };
            Assert.True(Globals.My.myOleDB.Vocab_AddRecord(V));
        }
        P.Call("Affiche_Données", -1);
        Action<Form> Tick_0501 = f =>
        {
            var lst = Dialogs.AllControls(f).OfType<CheckedListBox>().Single();
            // There is one list entry for each distinct day in the keys, shown as day/month/year.
            // Ticking the first entry keeps only that day.
            Assert.Equal(new[] { "05/01/2024", "12/07/2024" }, lst.Items.Cast<string>());
            lst.SetItemChecked(0, true);
            Dialogs.OK(f);
        };
        // The answers go in order: Yes to the first question, then the date list, then OK to the
        // closing message, which is the last text.
        var lTexts = Dialogs.Run(() => P.Click("mnu_Challenge_Nouveau_Date"), Dialogs.Yes, Tick_0501, Dialogs.OK);
        Assert.Equal("Le challenge a été généré.", lTexts.Last());
        Assert.Equal(new List<string> { "20240105" }, Globals.My.lFiltre_Dates);
        // Two of the three words share the ticked day, so the counter starts at 1 / 2 and the key
        // shown is one of those two.
        Assert.Equal("1 / 2", P.Get<ToolStripItem>("command_Challenge_lbl_Info").Text);
        Assert.Contains(P.Get<Label>("lbl_SystemKey").Text, new[] { "20240105_100000_A", "20240105_110000_B" });
        // Stopping the challenge brings back the normal commands for the next test.
        P.Click("command_Challenge_Stop");
    }

    [Fact]
    public void Date_filter_refuses_no_date_and_cancel_starts_nothing()
    {
        P.AddWord("aujourd'hui", "vandaag");
        // Pressing OK with nothing ticked brings a warning, which is lTexts[2] and is answered
        // with OK. The date list then shows again and is cancelled, so the menu stays enabled and
        // no challenge bar appears.
        var lTexts = Dialogs.Run(() => P.Click("mnu_Challenge_Nouveau_Date"), Dialogs.Yes, Dialogs.OK, Dialogs.OK, Dialogs.Button("Annuler"));
        Assert.Equal("Veuillez cocher au moins une date.", lTexts[2]);
        Assert.True(P.Get<MenuStrip>("menu_Main").Enabled);
        Assert.False(P.Get<MenuStrip>("command_Challenge").Visible);
    }

    static string XlsFolder => Globals.My.App.Path("xls");

    /// <summary>
    /// Reads the first two cells of every row of the first sheet as strings. LastRowNum counts from
    /// zero, so rows 0 to 3 give four entries. A missing row or cell would throw here.
    /// </summary>
    static List<string[]> Rows(string this_File)
    {
        using (var myStream = File.OpenRead(this_File))
        {
            var mySheet = new NPOI.HSSF.UserModel.HSSFWorkbook(myStream).GetSheetAt(0);
            return Enumerable.Range(0, mySheet.LastRowNum + 1)
                .Select(i => new[] { mySheet.GetRow(i).GetCell(0).StringCellValue, mySheet.GetRow(i).GetCell(1).StringCellValue }).ToList();
        }
    }

    string Export(string this_Langue, string this_Marque, string this_Filtre)
    {
        // Earlier exports are deleted first, so the single .xls left afterwards is the new one.
        foreach (string f in Directory.GetFiles(XlsFolder, "*.xls")) File.Delete(f);
        Action<Form> Options = f =>
        {
            var c = Dialogs.AllControls(f).ToList();
            // Radio buttons are found by the text they show, and each text must match exactly one
            // button.
            c.OfType<RadioButton>().Single(r => r.Text == this_Langue).Checked = true;
            c.OfType<RadioButton>().Single(r => r.Text == this_Marque).Checked = true;
            c.OfType<TextBox>().Single().Text = this_Filtre;
            Dialogs.Button("Exporter")(f);
        };
        var lTexts = Dialogs.Run(() => P.Click("mnu_Fichier_Exporter_XLS"), Options, Dialogs.OK);
        Assert.StartsWith("Le fichier a été exporté.", lTexts[1]);
        return Directory.GetFiles(XlsFolder, "*.xls").Single();
    }

    /// <summary>
    /// The import handler is called directly with a menu item named after the file. The dialogs are
    /// a Yes to confirm and an OK whose text, lTexts[1], gives the number of words added.
    /// </summary>
    List<string> Import(string this_File)
    {
        var myItem = new ToolStripMenuItem(Path.GetFileName(this_File));
        return Dialogs.Run(() => P.Call("mnu_Fichier_Importer_subItem_Click", myItem, EventArgs.Empty), Dialogs.Yes, Dialogs.OK);
    }

    [Fact]
    public void Export_then_import_adds_only_new_pairs()
    {
        Globals.My.Option_AutoMarque_New = false;
        P.AddWord("pomme", "appel");
        P.AddWord("poire", "peer");
        string sFile = Export("FR", "Tous", "");
        Assert.Matches(@"VocaBoek_\d{8}_\d{6}\.xls$", sFile);
        // Importing what was just exported adds nothing, because both pairs are already there.
        Assert.Equal("0 mot(s) ajouté(s).", Import(sFile)[1]);

        var myBook = new NPOI.HSSF.UserModel.HSSFWorkbook();
        var mySheet = myBook.CreateSheet("Feuil1");
        // The first row is a header. Of the three pairs one already exists, so two are added and
        // the four rows make the counter show 1 / 4.
        string[][] lRows = { new[] { "FR", "NL" }, new[] { "pomme", "appel" }, new[] { "cerise", "kers" }, new[] { "prune", "pruim" } };
        for (int i = 0; i < lRows.Length; i++)
        {
            mySheet.CreateRow(i).CreateCell(0).SetCellValue(lRows[i][0]);
            mySheet.GetRow(i).CreateCell(1).SetCellValue(lRows[i][1]);
        }
        string sNew = Path.Combine(XlsFolder, "nouveaux.xls");
        using (var myStream = File.Create(sNew)) myBook.Write(myStream);
        Assert.Equal("2 mot(s) ajouté(s).", Import(sNew)[1]);
        Assert.Equal("1 / 4", P.Counter);
        P.Click("command_Main_Record_First");
        // With the FR sort, cerise comes first.
        Assert.Equal("cerise", P.FR);

        // The import page of the menu lists the .xls files of data\xls
        P.Call("mnu_Fichier_Importer_DropDown_Opening", null, new System.ComponentModel.CancelEventArgs());
        Assert.Contains("nouveaux.xls", P.Get<ToolStripMenuItem>("mnu_Fichier_Importer").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
        File.Delete(sNew);
    }

    [Fact]
    public void Export_options_choose_order_words_and_filter()
    {
        Globals.My.Option_AutoMarque_New = false;
        // Only the first word is added unmarked. The other two are marked automatically, which the
        // export of marked words then shows.
        P.AddWord("b-fr", "a-nl");
        Globals.My.Option_AutoMarque_New = true;
        P.AddWord("a-fr", "c-nl");
        P.AddWord("c-fr", "b-nl");
        Globals.My.Option_AutoMarque_New = false;

        // The header and the sort both follow the chosen language. The filter A- matches a- in
        // either word, ignoring case, which keeps a-fr and the pair whose NL is a-nl.
        Assert.Equal(new[] { "FR|NL", "a-fr|c-nl", "b-fr|a-nl", "c-fr|b-nl" }, Rows(Export("FR", "Tous", "")).Select(r => r[0] + "|" + r[1]));
        Assert.Equal(new[] { "NL|FR", "a-nl|b-fr", "b-nl|c-fr", "c-nl|a-fr" }, Rows(Export("NL", "Tous", "")).Select(r => r[0] + "|" + r[1]));
        Assert.Equal(new[] { "FR|NL", "a-fr|c-nl", "c-fr|b-nl" }, Rows(Export("FR", "Uniquement marqués", "")).Select(r => r[0] + "|" + r[1]));
        Assert.Equal(new[] { "FR|NL", "a-fr|c-nl", "b-fr|a-nl" }, Rows(Export("FR", "Tous", "A-")).Select(r => r[0] + "|" + r[1]));

        // An export sorted by NL is read back with its columns in place
        string sFile = Export("NL", "Tous", "");
        Assert.Equal("0 mot(s) ajouté(s).", Import(sFile)[1]);
    }
}
