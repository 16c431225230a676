/*
 * Checks the settings class and the database class directly, without the main form. Each test gets
 * a new temporary folder holding a database built from the schema script next to the test
 * assembly. The database is opened in the constructor, and in Dispose it is closed and the folder
 * is deleted. The INI test writes, rewrites and deletes keys and sections. The word tests add,
 * read, update and delete rows by key, then list them by language, by mark and by date.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telmetec.Ini;
using Telmetec.OLEDB;
using Xunit;

// The rules the jobs rest on: cls_INI (settings) and cls_OLEDB (words)
public class DataRulesTests : IDisposable
{
    /// <summary>
    /// A new GUID for each instance means no two tests share files, even if a folder from an
    /// earlier run is still there.
    /// </summary>
    readonly string sFolder = Path.Combine(Path.GetTempPath(), "vocaboek-" + Guid.NewGuid().ToString("N"));
    readonly cls_OLEDB myDB = new cls_OLEDB();

    public DataRulesTests()
    {
        Directory.CreateDirectory(sFolder);
        // The whole script runs as one command, which creates the tables in the new file.
        ProgramFixture.Sql(Path.Combine(sFolder, "Test.accdb"),
            File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VocaBoek.sql")));
        // Asserting here makes every test stop early if the database does not open.
        Assert.Equal(cls_OLEDB.OpenDB_Status.Open, myDB.OpenDB(sFolder, "Test.accdb"));
    }

    public void Dispose()
    {
        // The database is closed before the folder is deleted, so the connection no longer uses
        // the file.
        myDB.CloseDB();
        Directory.Delete(sFolder, true);
    }

    [Fact]
    public void INI_keys_default_write_rewrite_and_sections()
    {
        var myIni = new cls_INI(sFolder, "Test.ini");
        // A missing key gives the default that was passed in, or an empty string when no default
        // is given.
        Assert.Equal("FR", myIni.ReadKey("Données", "Langue", "FR"));
        Assert.Equal("", myIni.ReadKey("Données", "Langue"));
        myIni.WriteKey("Données", "Langue", "NL");
        myIni.WriteKey("Settings", "Open", "VocaBoek");
        myIni.WriteKey("Settings", "Key", "20240101_1");
        // Writing a key again replaces its value. The line count at the end expects a single
        // Langue= line in the whole file.
        myIni.WriteKey("Données", "Langue", "SystemKey");
        Assert.Equal("SystemKey", myIni.ReadKey("Données", "Langue", "FR"));
        Assert.Equal("VocaBoek", myIni.ReadKey("Settings", "Open"));
        Assert.Equal("20240101_1", myIni.ReadKey("Settings", "Key"));
        Assert.Equal("x", myIni.ReadKey("Options", "Langue", "x"));
        // Backslashes in FileName are turned into forward slashes, so the path can be read where
        // the backslash is not a separator.
        Assert.Equal(1, File.ReadAllLines(myIni.FileName.Replace('\\', '/')).Count(l => l.StartsWith("Langue=")));

        // Deleting a key leaves the other keys of its section. Deleting a section removes all of
        // its keys but leaves the other sections.
        myIni.DeleteKey("Settings", "Key");
        Assert.Equal("-", myIni.ReadKey("Settings", "Key", "-"));
        Assert.Equal("VocaBoek", myIni.ReadKey("Settings", "Open"));
        myIni.DeleteSection("Settings");
        Assert.Equal("-", myIni.ReadKey("Settings", "Open", "-"));
        Assert.Equal("SystemKey", myIni.ReadKey("Données", "Langue"));
    }

    /// <summary>
    /// Every test word gets the same challenge value and is unmarked unless a Checked value is
    /// passed.
    /// </summary>
    static cls_OLEDB.Struct_Vocab Word(string this_Key, string this_FR, string this_NL, string this_Checked = "0") =>
        new cls_OLEDB.Struct_Vocab { _SystemKey = this_Key, _FR = this_FR, _NL = this_NL, _ChallengeID = ".1", _Checked = this_Checked };

    [Fact]
    public void Words_add_update_delete_by_key()
    {
        Assert.True(myDB.Vocab_AddRecord(Word("k1", "l'eau", "water")));
        Assert.True(myDB.Vocab_AddRecord(Word("k2", "le feu", "het vuur")));
        Assert.False(myDB.Vocab_AddRecord(Word("k1", "double", "dubbel")));     // the key is unique

        Assert.True(myDB.Vocab_GetRecord_by_Key("k1", out var V));
        Assert.Equal(("l'eau", "water"), (V._FR, V._NL));                    // the quote comes back
        V._NL = "het water";
        V._Checked = "1";
        Assert.True(myDB.Vocab_UpdateRecord(V));
        Assert.True(myDB.Vocab_GetRecord_by_FR_NL("l'eau", "het water", out var W));
        Assert.Equal(("k1", "1"), (W._SystemKey, W._Checked));
        Assert.True(myDB.Vocab_GetRecord_by_FR_NL("l'eau", "water", out W));
        // The old pair is no longer found: the lookup still returns true but leaves _SystemKey
        // null.
        Assert.Null(W._SystemKey);

        // Delete goes by the key only, so the empty FR and NL values do not matter.
        Assert.True(myDB.Vocab_DeleteRecord(Word("k1", "", "")));
        Assert.True(myDB.Vocab_GetRecord_by_Key("k1", out V));
        Assert.Null(V._SystemKey);
        Assert.False(myDB.Vocab_UpdateRecord(Word("k1", "a", "b")));            // no such key
        Assert.False(myDB.Vocab_DeleteRecord(Word("k1", "", "")));
        Assert.True(myDB.Vocab_GetRecords_by_Langue("FR", out var lAll));
        Assert.Equal("k2", lAll.Single()._SystemKey);
    }

    [Fact]
    public void Words_by_language_marked_dates_and_index()
    {
        Assert.True(myDB.Vocab_GetRecords_by_Langue("FR", out var lNone));
        Assert.Null(lNone);                                                     // an empty table gives no list
        myDB.Vocab_AddRecord(Word("20240105_101010_A", "b", "Z", "1"));
        myDB.Vocab_AddRecord(Word("20240105_111111_B", "C", "y", "0"));
        myDB.Vocab_AddRecord(Word("20240712_090909_C", "a", "x", "1"));

        // Both sorts ignore case, giving a, b, C for FR and x, y, Z for NL.
        Assert.True(myDB.Vocab_GetRecords_by_Langue("FR", out var lFR));
        Assert.Equal(new[] { "a", "b", "C" }, lFR.Select(v => v._FR));
        Assert.True(myDB.Vocab_GetRecords_by_Langue("NL", out var lNL));
        Assert.Equal(new[] { "x", "y", "Z" }, lNL.Select(v => v._NL));
        Assert.True(myDB.Vocab_GetRecords_by_Marque(out var lMarked));
        Assert.Equal(new[] { "a", "b" }, lMarked.Select(v => v._FR).OrderBy(s => s));
        Assert.True(myDB.Vocab_GetDates_from_SystemKey(out var lDates));
        // There is one entry for each distinct first eight characters of the keys, held in
        // _SystemKey. The three keys here give two entries.
        Assert.Equal(new[] { "20240105", "20240712" }, lDates.Select(v => v._SystemKey).OrderBy(s => s));

        // The result is the position in the list that is passed in, here sorted by FR, so the key
        // of C gives 2. An unknown key or a null list gives 0.
        Assert.Equal(2, myDB.Vocab_GetIndex_by_Key("20240105_111111_B", lFR));
        Assert.Equal(0, myDB.Vocab_GetIndex_by_Key("unknown", lFR));
        Assert.Equal(0, myDB.Vocab_GetIndex_by_Key("unknown", null));
        Assert.False(myDB.Vocab_GetRecords_by_Langue("Nothing", out var lBad));   // a column that is not there
        Assert.Null(lBad);
    }

    [Fact]
    public void Open_a_missing_database()
    {
        // A separate instance is used so that the open database of this test is not touched.
        var myOther = new cls_OLEDB();
        Assert.Equal(cls_OLEDB.OpenDB_Status.NotFound, myOther.OpenDB(sFolder, "Missing.accdb"));
        Assert.False(myOther.IsOpenDB);
    }
}
