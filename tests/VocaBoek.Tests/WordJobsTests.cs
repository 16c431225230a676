/*
 * Drives the main form through the shared ProgramFixture, covering the word jobs: starting,
 * browsing, adding, changing, deleting, sorting, searching, marks, challenges, closing and
 * options. P clicks menu and command items by name, calls private handlers such as KeyDown and
 * FormClosing through P.Call, and reads controls and the counter. Dialogs.Run answers each modal
 * message in turn with the given actions and returns their texts in order. Records reads the
 * stored rows straight from the database, so each test can check what the UI really saved and not
 * only what it shows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telmetec.OLEDB;
using Xunit;

// Jobs 1-10 of the program, through frm_Main as Program starts it
[Collection("Program")]
public class WordJobsTests
{
    readonly ProgramFixture P;

    public WordJobsTests(ProgramFixture this_Fixture)
    {
        P = this_Fixture;
        P.Reset();
    }

    static IList<cls_OLEDB.Struct_Vocab> Records()
    {
        // The read itself must succeed. A null list is treated as empty so that Count and Select
        // still work on an empty book.
        Assert.True(Globals.My.myOleDB.Vocab_GetRecords_by_Langue("FR", out IList<cls_OLEDB.Struct_Vocab> lResult));
        return lResult ?? new List<cls_OLEDB.Struct_Vocab>();
    }

    [Fact]
    public void Start_shows_the_database_and_the_counter()
    {
        // After startup the window shows the open database and is in browse mode: the menus are
        // enabled, the edit bar is hidden and the FR box is read-only.
        Assert.Equal("VocaBoek - [VocaBoek]", P.Main.Text);
        Assert.True(P.Get<MenuStrip>("menu_Main").Enabled);
        Assert.True(P.Get<ToolStripMenuItem>("mnu_Données").Enabled);
        Assert.True(P.Get<ToolStripMenuItem>("mnu_Challenge").Enabled);
        Assert.False(P.Get<MenuStrip>("command_Edit").Visible);
        Assert.True(P.Get<TextBox>("txt_FR").ReadOnly);
        P.AddWord("maison", "huis");
        Assert.Equal("1 / 1", P.Counter);
        // The name of the open database is written to the INI file.
        Assert.Contains("Open=VocaBoek", File.ReadAllText(ProgramFixture.IniFile));
    }

    [Fact]
    public void Browse_with_the_buttons_and_the_keys()
    {
        // Moving forward on an empty book must change nothing and throw nothing, so the counter
        // stays "0".
        foreach (Keys k in new[] { Keys.End, Keys.PageDown, Keys.Right })
            P.Call("frm_Main_KeyDown", P.Main, new KeyEventArgs(k));   // an empty book: nothing to go to
        Assert.Equal("0", P.Counter);
        P.AddWord("a", "1");
        P.AddWord("b", "2");
        P.AddWord("c", "3");
        P.Click("command_Main_Record_First");
        // Comparing a tuple checks the word and the counter in one assertion.
        Assert.Equal(("a", "1 / 3"), (P.FR, P.Counter));
        // At the first record Previous is disabled, and at the last record Next is disabled.
        Assert.False(P.Get<ToolStripItem>("command_Main_Record_Previous").Enabled);
        P.Click("command_Main_Record_Next");
        Assert.Equal(("b", "2 / 3"), (P.FR, P.Counter));
        P.Click("command_Main_Record_Last");
        Assert.Equal("c", P.FR);
        Assert.False(P.Get<ToolStripItem>("command_Main_Record_Next").Enabled);
        P.Click("command_Main_Record_Previous");
        Assert.Equal("b", P.FR);
        P.Call("frm_Main_KeyDown", P.Main, new KeyEventArgs(Keys.Home));
        Assert.Equal("a", P.FR);
        P.Call("frm_Main_KeyDown", P.Main, new KeyEventArgs(Keys.End));
        Assert.Equal("c", P.FR);
        // PageUp and Left each move back one word, so from "c" two presses reach "a". PageDown and
        // Right do the same going forward.
        P.Call("frm_Main_KeyDown", P.Main, new KeyEventArgs(Keys.PageUp));
        P.Call("frm_Main_KeyDown", P.Main, new KeyEventArgs(Keys.Left));
        Assert.Equal("a", P.FR);
        P.Call("frm_Main_KeyDown", P.Main, new KeyEventArgs(Keys.PageDown));
        P.Call("frm_Main_KeyDown", P.Main, new KeyEventArgs(Keys.Right));
        Assert.Equal("c", P.FR);
        P.AddWord("0", "0");                   // the buttons follow the new word to the front
        Assert.Equal("1 / 4", P.Counter);
        Assert.True(P.Get<ToolStripItem>("command_Main_Record_Next").Enabled);
        Assert.False(P.Get<ToolStripItem>("command_Main_Record_Previous").Enabled);
    }

    [Fact]
    public void Add_applies_the_mark_option_and_cancel_adds_nothing()
    {
        // The mark option is read when a word is saved, so "chat" is stored marked ("1") and
        // "chien" unmarked ("0").
        Globals.My.Option_AutoMarque_New = true;
        P.AddWord("chat", "kat");
        Globals.My.Option_AutoMarque_New = false;
        P.AddWord("chien", "hond");
        Assert.True(P.Get<TextBox>("txt_FR").ReadOnly);
        var lRecords = Records();
        Assert.Equal(new[] { "chat", "chien" }, lRecords.Select(r => r._FR));
        Assert.Equal(new[] { "1", "0" }, lRecords.Select(r => r._Checked));
        // Every new word gets a non-empty challenge id when it is added.
        Assert.All(lRecords, r => Assert.False(string.IsNullOrEmpty(r._ChallengeID)));

        P.Click("mnu_Données_Ajouter");
        // While an edit is open the main menu is disabled, and Annuler both discards the typed
        // text and enables the menu again.
        Assert.False(P.Get<MenuStrip>("menu_Main").Enabled);
        P.Get<TextBox>("txt_FR").Text = "oiseau";
        P.Click("command_Edit_Annuler");
        Assert.Equal(2, Records().Count);
        Assert.True(P.Get<MenuStrip>("menu_Main").Enabled);
    }

    [Fact]
    public void Modify_saves_the_changed_pair()
    {
        // The word is saved with a spelling error so the change can be seen after Modifier.
        P.AddWord("voitur", "auto");
        P.Click("mnu_Données_Modifier");
        Assert.False(P.Get<TextBox>("txt_FR").ReadOnly);
        P.Get<TextBox>("txt_FR").Text = "voiture";
        P.Get<CheckBox>("chk_Marque").Checked = true;
        P.Click("command_Edit_Sauver");
        // Single proves that saving a change updates the existing row instead of adding a second
        // one.
        var V = Records().Single();
        Assert.Equal(("voiture", "auto", "1"), (V._FR, V._NL, V._Checked));
        Assert.Equal("voiture", P.FR);
    }

    [Fact]
    public void Delete_asks_first()
    {
        P.AddWord("un", "een");
        P.AddWord("deux", "twee");
        // Answering No leaves both rows. The Yes run then returns the confirmation text, and the
        // book keeps one word.
        Dialogs.Run(() => P.Click("mnu_Données_Supprimer"), Dialogs.No);
        Assert.Equal(2, Records().Count);
        var lTexts = Dialogs.Run(() => P.Click("mnu_Données_Supprimer"), Dialogs.Yes);
        Assert.Equal("Voulez-vous supprimer cette donnée ?", lTexts.Single());
        Assert.Equal("1 / 1", P.Counter);
        Assert.Single(Records());
    }

    [Fact]
    public void Sort_by_FR_NL_and_entry_date_is_remembered()
    {
        P.AddWord("b-fr", "c-nl");
        P.AddWord("c-fr", "a-nl");
        P.AddWord("a-fr", "b-nl");
        // After sorting by NL the first word is the one whose NL is "a-nl". The choice is saved in
        // the INI, and the NL box is moved above the FR box.
        P.Click("mnu_Données_Trier_Langue_NL");
        P.Click("command_Main_Record_First");
        Assert.Equal("a-nl", P.NL);
        Assert.Contains("Langue=NL", File.ReadAllText(ProgramFixture.IniFile));
        Assert.True(P.Get<TextBox>("txt_NL").Top < P.Get<TextBox>("txt_FR").Top);

        P.Click("mnu_Données_Trier_Date_Encodage");
        P.Click("command_Main_Record_First");
        // Sorting by entry date follows _SystemKey, so the first word shown is the row with the
        // lowest key. In this mode the entry date label is shown in day/month/year
        // hour:minute:second form.
        Assert.Equal(Records().OrderBy(r => r._SystemKey).First()._FR, P.FR);
        Assert.Contains("Langue=SystemKey", File.ReadAllText(ProgramFixture.IniFile));
        Label lblDate = P.Get<Label>("lbl_Date_Encodage");
        Assert.True(lblDate.Visible);
        Assert.Matches(@"^\d\d/\d\d/\d{4} \d\d:\d\d:\d\d$", lblDate.Text);

        P.Click("mnu_Données_Trier_Langue_FR");
        P.Click("command_Main_Record_First");
        Assert.Equal("a-fr", P.FR);
        // Going back to the FR sort hides the date label again.
        Assert.False(lblDate.Visible);
    }

    /// <summary>
    /// Answers an input dialog by filling its only TextBox and pressing OK.
    /// </summary>
    static System.Action<Form> Type(string this_Text) => f =>
    {
        Dialogs.AllControls(f).OfType<TextBox>().Single().Text = this_Text;
        Dialogs.OK(f);
    };

    [Fact]
    public void Search_FR_NL_next_and_start_again()
    {
        // The input dialog comes first and the "nothing found" message second, so lTexts[1] is
        // that message.
        var lTexts = Dialogs.Run(() => P.Click("mnu_Recherche_FR"), Type("pain"), Dialogs.Cancel);
        Assert.StartsWith("Cette recherche n'a rien donné.", lTexts[1]);   // an empty book
        P.AddWord("le pain", "het brood");
        P.AddWord("le vin", "de wijn");
        P.AddWord("la pomme", "de appel");
        P.Click("command_Main_Record_First");
        // In the FR sort "la pomme" comes before "le pain" and "le vin".
        Assert.Equal("la pomme", P.FR);
        // "DE " in capitals still finds "de wijn", and "de appel" on the current word is skipped.
        Dialogs.Run(() => P.Click("mnu_Recherche_NL"), Type("DE "));
        Assert.Equal("le vin", P.FR);          // the search starts after the current word
        Assert.True(P.Get<ToolStripItem>("command_Main_FindNext").Visible);

        // No match exists after "le vin", so the message appears and the search wraps to the first
        // match.
        lTexts = Dialogs.Run(() => P.Click("mnu_Recherche_Suivant"), Dialogs.OK);
        Assert.StartsWith("Cette recherche n'a rien donné.", lTexts.Single());
        Assert.Equal("la pomme", P.FR);        // found again from the start
        Dialogs.Run(() => P.Click("mnu_Recherche_FR"), Type("vin"));
        Assert.Equal("le vin", P.FR);
        // When the message is cancelled, the search stays on the current word.
        Dialogs.Run(() => P.Click("command_Main_FindNext"), Dialogs.Cancel);
        Assert.Equal("le vin", P.FR);
    }

    [Fact]
    public void Clear_all_marks()
    {
        Globals.My.Option_AutoMarque_New = true;
        P.AddWord("rouge", "rood");
        P.AddWord("vert", "groen");
        // Both words start marked because of the option. Clearing sets every stored mark to "0"
        // and unticks the box on screen.
        var lTexts = Dialogs.Run(() => P.Click("mnu_Marques_Effacer_tout"), Dialogs.OK);
        Assert.Equal("Les marques ont été supprimées.", lTexts.Single());
        Assert.All(Records(), r => Assert.Equal("0", r._Checked));
        Assert.False(P.Get<CheckBox>("chk_Marque").Checked);
    }

    [Fact]
    public void Challenge_new_answer_next_mark_stop()
    {
        Globals.My.Option_AutoMarque_New = false;
        P.AddWord("un", "een");
        P.AddWord("deux", "twee");
        P.Click("mnu_Challenge_Langue_FR");
        // Yes confirms the new challenge and OK acknowledges the message that it was generated.
        var lTexts = Dialogs.Run(() => P.Click("mnu_Challenge_Nouveau"), Dialogs.Yes, Dialogs.OK);
        Assert.Equal("Le challenge a été généré.", lTexts.Last());
        // During a challenge the main menu is disabled and only the challenge bar is shown.
        Assert.False(P.Get<MenuStrip>("menu_Main").Enabled);
        Assert.True(P.Get<MenuStrip>("command_Challenge").Visible);
        Assert.Equal("1 / 2", P.Get<ToolStripItem>("command_Challenge_lbl_Info").Text);
        string sFR = P.FR;
        Assert.NotEqual("", sFR);
        Assert.Equal("", P.NL);                      // FR > NL: the answer is hidden

        P.Click("command_Challenge_Réponse");
        Assert.NotEqual("", P.NL);
        P.Click("command_Challenge_Marquer");
        Assert.True(P.Get<CheckBox>("chk_Marque").Checked);
        P.Click("command_Challenge_Next");
        Assert.Equal("2 / 2", P.Get<ToolStripItem>("command_Challenge_lbl_Info").Text);
        Assert.NotEqual(sFR, P.FR);

        var lRecords = Records();
        var vDone = lRecords.Single(r => r._FR == sFR);
        // A word counts as seen once the challenge moves past it, and its id then starts with "-".
        Assert.StartsWith("-", vDone._ChallengeID);    // seen: left out when the challenge goes on
        Assert.Equal("1", vDone._Checked);

        P.Click("command_Challenge_Stop");
        Assert.True(P.Get<MenuStrip>("menu_Main").Enabled);
        P.Click("mnu_Challenge_Continuer");
        // Continuing after Stop picks up with the word that has not been seen yet.
        Assert.NotEqual(sFR, P.FR);                   // goes on with the word not seen yet
        P.Click("command_Challenge_Réponse");
        Assert.True(P.Get<ToolStripItem>("command_Challenge_Next").Enabled);
        P.Click("command_Challenge_Next");            // the last word is done too
        Assert.All(Records(), r => Assert.StartsWith("-", r._ChallengeID));
        Assert.False(P.Get<ToolStripItem>("command_Challenge_Next").Enabled);
        P.Click("command_Challenge_Stop");
        P.Click("mnu_Challenge_Continuer");           // a finished challenge goes round again
        P.Click("command_Challenge_Réponse");
        P.Click("command_Challenge_Next");
        // When a finished challenge is run again, no id has a doubled "--", so the seen prefix is
        // not added twice.
        Assert.All(Records(), r => Assert.False(r._ChallengeID.StartsWith("--")));
        P.Click("command_Challenge_Stop");

        // With marks only, only "un" is marked here, which gives "1 / 1". In the NL direction the
        // FR side is hidden.
        P.Click("mnu_Challenge_MarqueOnly");
        P.Click("mnu_Challenge_Langue_NL");
        P.Click("mnu_Challenge_Continuer");
        Assert.Equal("1 / 1", P.Get<ToolStripItem>("command_Challenge_lbl_Info").Text);
        Assert.Equal("", P.FR);                       // NL > FR
        P.Click("command_Challenge_Stop");
        // Clicking these items again puts the marks-only and language settings back for the
        // following tests.
        P.Click("mnu_Challenge_MarqueOnly");
        P.Click("mnu_Challenge_Langue_FR");
    }

    [Fact]
    public void Challenge_with_no_words_ends_with_the_message()
    {
        // The confirmation comes first, so lTexts[1] is the no-data message. The challenge then
        // ends without ever showing its bar.
        var lTexts = Dialogs.Run(() => P.Click("mnu_Challenge_Nouveau"), Dialogs.Yes, Dialogs.OK, Dialogs.OK);
        Assert.Equal("Il n'y a aucune donnée pour le challenge.", lTexts[1]);
        Assert.True(P.Get<MenuStrip>("menu_Main").Enabled);
        Assert.False(P.Get<MenuStrip>("command_Challenge").Visible);
    }

    [Fact]
    public void Closing_is_refused_during_a_challenge_or_an_edit()
    {
        P.AddWord("oui", "ja");
        P.Click("mnu_Données_Modifier");
        // The handler must set Cancel to true both while an edit is open and while a challenge
        // runs, so the form stays open.
        var e = new FormClosingEventArgs(CloseReason.UserClosing, false);
        P.Call("frm_Main_FormClosing", P.Main, e);
        Assert.True(e.Cancel);
        P.Click("command_Edit_Annuler");
        // Continuer alone starts a challenge here, which is enough for closing to be refused.
        P.Click("mnu_Challenge_Continuer");
        e = new FormClosingEventArgs(CloseReason.UserClosing, false);
        P.Call("frm_Main_FormClosing", P.Main, e);
        Assert.True(e.Cancel);
    }

    [Fact]
    public void Options_are_remembered_in_the_INI()
    {
        // The starting state is read first, so the test holds whichever way the option was set.
        // Each click flips the global value and writes its new 0 or 1 to the INI file.
        bool bMarque = P.Get<ToolStripMenuItem>("mnu_Options_AutoMarque").Checked;
        P.Click("mnu_Options_AutoMarque");
        Assert.Equal(!bMarque, Globals.My.Option_AutoMarque_New);
        Assert.Contains("AutoMarqueNew=" + (bMarque ? "0" : "1"), File.ReadAllText(ProgramFixture.IniFile));
        bool bChallenge = P.Get<ToolStripMenuItem>("mnu_Options_AutoChallenge").Checked;
        P.Click("mnu_Options_AutoChallenge");
        Assert.Equal(!bChallenge, Globals.My.Option_AutoChallenge_New);
        Assert.Contains("AutoChallengeNew=" + (bChallenge ? "0" : "1"), File.ReadAllText(ProgramFixture.IniFile));
    }
}
