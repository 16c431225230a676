/*
 * Main window for browsing, editing, searching and quizzing on FR/NL word pairs stored in an
 * .accdb database through cls_OLEDB. The loaded list lives in cls_OLEDB.myVocabs and the current
 * position in Globals.My.iIndex_Données. Load wires events, registers folders and reads options
 * from the ini file. The first Paint opens the database, loads and sorts the list, and from then
 * on every display goes through Affiche_Données, which fills the text boxes and the hidden key
 * labels from the list. The form works in three modes, each with its own bottom strip: browsing
 * (command_Main), editing (command_Edit, entered through Données_LockText(false)) and challenge
 * (command_Challenge, entered through Challenge_Start); menu_Main is disabled outside browsing,
 * which also blocks closing. The hidden lbl_SystemKey carries the key of the shown record, and
 * save, sort and delete use it to find the record again after the list is rebuilt.
 */
using Telmetec.App;
using Telmetec.frmDataManager;
using Telmetec.Ini;
using Telmetec.InputBox;
using Telmetec.OLEDB;
using Telmetec.xControls;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace VocaBoek
{
	public class frm_Main : Form
	{
		private IContainer components;
		private MenuStrip menu_Main;
		private ToolStripMenuItem mnu_Fichier;
		private ToolStripMenuItem mnu_Fichier_Données;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem mnu_Fichier_Quitter;
		private ToolStripMenuItem mnu_Version;
		private ToolStripMenuItem mnu_Version_CheckUpdate;
		private ToolStripMenuItem mnu_Version_About;
		private ToolStripMenuItem mnu_Données;
		private ToolStripMenuItem mnu_Données_Ajouter;
		private ToolStripMenuItem mnu_Données_Modifier;
		private ToolStripMenuItem mnu_Données_Supprimer;
		private ToolStripMenuItem mnu_Challenge;
		private ToolStripMenuItem mnu_Challenge_Nouveau;
		private ToolStripMenuItem mnu_Challenge_Continuer;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem mnu_Challenge_Langue;
		private ToolStripMenuItem mnu_Challenge_Langue_FR;
		private ToolStripMenuItem mnu_Challenge_Langue_NL;
		private ToolStripMenuItem mnu_Challenge_Langue_Aléatoire;
		/// <summary>
		/// Bordered panel holding the record fields; its first label (_Labels[0], created in
		/// frm_Main_Load) is the red mode banner that the add, edit and challenge code writes to.
		/// </summary>
		private xPanel xpa_Données;
		private TextBox txt_FR;
		private ToolStripMenuItem mnu_Données_Trier;
		private ToolStripMenuItem mnu_Données_Trier_Langue_FR;
		private ToolStripMenuItem mnu_Données_Trier_Langue_NL;
		/// <summary>
		/// The three bottom strips command_Main, command_Edit and command_Challenge are all docked
		/// at the bottom; Données_LockText, Challenge_Start and Challenge_Stop switch their Visible
		/// and Enabled so that the strip for the current mode is the one shown.
		/// </summary>
		private MenuStrip command_Main;
		private ToolStripMenuItem command_Main_Record_Last;
		private ToolStripMenuItem command_Main_Record_Next;
		private ToolStripMenuItem command_Main_Record_Previous;
		private ToolStripMenuItem command_Main_Record_First;
		private MenuStrip command_Edit;
		private ToolStripMenuItem command_Edit_Annuler;
		private ToolStripMenuItem command_Edit_Sauver;
		private Label lbl_NL;
		private Label lbl_FR;
		private TextBox txt_NL;
		/// <summary>
		/// Hidden label holding the SystemKey of the displayed record; a blank value makes
		/// command_Edit_Sauver insert instead of update, and its TextChanged feeds
		/// Globals.My.notifySystemKey.
		/// </summary>
		private Label lbl_SystemKey;
		/// <summary>
		/// Hidden label holding the ChallengeID of the displayed record; a leading '-' is how the
		/// challenge code marks an entry already answered.
		/// </summary>
		private Label lbl_ChallengeID;
		private PictureBox pic_Focus;
		private ToolStripSeparator toolStripSeparator5;
		private CheckBox chk_Marque;
		private MenuStrip command_Challenge;
		private ToolStripMenuItem command_Challenge_Next;
		private ToolStripMenuItem command_Challenge_Réponse;
		private ToolStripMenuItem command_Challenge_Stop;
		private ToolStripMenuItem mnu_Recherche;
		private ToolStripMenuItem mnu_Recherche_FR;
		private ToolStripMenuItem mnu_Recherche_NL;
		/// <summary>
		/// Hidden copy of the key, taken each time Affiche_Données shows a record, so
		/// command_Edit_Annuler_Click can restore it after an add has cleared lbl_SystemKey.
		/// </summary>
		private Label lbl_SystemKey_Save;
		private ToolStripMenuItem command_Challenge_Marquer;
		private ToolStripSeparator toolStripSeparator6;
		private ToolStripMenuItem command_Main_FindNext;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem mnu_Challenge_MarqueOnly;
		private ToolStripMenuItem command_Challenge_lbl_Info;
		private ToolStripMenuItem command_Main_lbl_Info;
		private ToolStripMenuItem mnu_Options;
		private ToolStripMenuItem mnu_Options_AutoMarque;
		private ToolStripMenuItem mnu_Fichier_Exporter;
		private ToolStripMenuItem mnu_Fichier_Exporter_XLS;
		private ToolStripMenuItem mnu_Fichier_Exporter_Folder;
		private ToolStripSeparator toolStripSeparator7;
		private ToolStripMenuItem mnu_Recherche_Suivant;
		private ToolStripSeparator toolStripSeparator8;
		private ToolStripMenuItem mnu_Fichier_Importer;
		private ToolStripMenuItem mnu_Fichier_Importer_01;
		private ToolStripMenuItem mnu_Options_AutoChallenge;
		private ToolStripMenuItem marquesToolStripMenuItem;
		private ToolStripMenuItem mnu_Marques_Effacer_tout;
		private ToolStripMenuItem mnu_Challenge_Nouveau_Date;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem mnu_Marques_Ajouter_Date;
		private ToolStripMenuItem mnu_Fichier_Backup;
		private ToolStripSeparator toolStripSeparator9;
		private ToolStripMenuItem mnu_Données_Trier_Date_Encodage;
		private Label lbl_Date_Encodage;

		/// <summary>
		/// Scratch string for values read from the ini file in frm_Main_Load and the first Paint.
		/// </summary>
		private string sIni;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the menus, the three bottom strips and the record panel, and wires their Click
		/// and TextChanged handlers; the form's Paint, KeyDown and FormClosing handlers and the two
		/// dropdown Opening handlers are attached later, in frm_Main_Load.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frm_Main));
			this.menu_Main = new MenuStrip();
			this.mnu_Fichier = new ToolStripMenuItem();
			this.mnu_Fichier_Données = new ToolStripMenuItem();
			this.mnu_Fichier_Backup = new ToolStripMenuItem();
			this.toolStripSeparator8 = new ToolStripSeparator();
			this.mnu_Fichier_Exporter = new ToolStripMenuItem();
			this.mnu_Fichier_Exporter_XLS = new ToolStripMenuItem();
			this.mnu_Fichier_Exporter_Folder = new ToolStripMenuItem();
			this.mnu_Fichier_Importer = new ToolStripMenuItem();
			this.mnu_Fichier_Importer_01 = new ToolStripMenuItem();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.mnu_Fichier_Quitter = new ToolStripMenuItem();
			this.mnu_Données = new ToolStripMenuItem();
			this.mnu_Données_Ajouter = new ToolStripMenuItem();
			this.mnu_Données_Modifier = new ToolStripMenuItem();
			this.mnu_Données_Supprimer = new ToolStripMenuItem();
			this.toolStripSeparator6 = new ToolStripSeparator();
			this.mnu_Données_Trier = new ToolStripMenuItem();
			this.mnu_Données_Trier_Langue_FR = new ToolStripMenuItem();
			this.mnu_Données_Trier_Langue_NL = new ToolStripMenuItem();
			this.toolStripSeparator9 = new ToolStripSeparator();
			this.mnu_Données_Trier_Date_Encodage = new ToolStripMenuItem();
			this.mnu_Recherche = new ToolStripMenuItem();
			this.mnu_Recherche_FR = new ToolStripMenuItem();
			this.mnu_Recherche_NL = new ToolStripMenuItem();
			this.toolStripSeparator7 = new ToolStripSeparator();
			this.mnu_Recherche_Suivant = new ToolStripMenuItem();
			this.marquesToolStripMenuItem = new ToolStripMenuItem();
			this.mnu_Marques_Effacer_tout = new ToolStripMenuItem();
			this.mnu_Marques_Ajouter_Date = new ToolStripMenuItem();
			this.mnu_Challenge = new ToolStripMenuItem();
			this.mnu_Challenge_MarqueOnly = new ToolStripMenuItem();
			this.toolStripSeparator3 = new ToolStripSeparator();
			this.mnu_Challenge_Nouveau = new ToolStripMenuItem();
			this.mnu_Challenge_Nouveau_Date = new ToolStripMenuItem();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.mnu_Challenge_Continuer = new ToolStripMenuItem();
			this.toolStripSeparator4 = new ToolStripSeparator();
			this.mnu_Challenge_Langue = new ToolStripMenuItem();
			this.mnu_Challenge_Langue_FR = new ToolStripMenuItem();
			this.mnu_Challenge_Langue_NL = new ToolStripMenuItem();
			this.mnu_Challenge_Langue_Aléatoire = new ToolStripMenuItem();
			this.mnu_Options = new ToolStripMenuItem();
			this.mnu_Options_AutoMarque = new ToolStripMenuItem();
			this.mnu_Options_AutoChallenge = new ToolStripMenuItem();
			this.mnu_Version = new ToolStripMenuItem();
			this.mnu_Version_CheckUpdate = new ToolStripMenuItem();
			this.toolStripSeparator5 = new ToolStripSeparator();
			this.mnu_Version_About = new ToolStripMenuItem();
			this.command_Main = new MenuStrip();
			this.command_Main_Record_Last = new ToolStripMenuItem();
			this.command_Main_Record_Next = new ToolStripMenuItem();
			this.command_Main_lbl_Info = new ToolStripMenuItem();
			this.command_Main_Record_Previous = new ToolStripMenuItem();
			this.command_Main_Record_First = new ToolStripMenuItem();
			this.command_Main_FindNext = new ToolStripMenuItem();
			this.command_Edit = new MenuStrip();
			this.command_Edit_Annuler = new ToolStripMenuItem();
			this.command_Edit_Sauver = new ToolStripMenuItem();
			this.pic_Focus = new PictureBox();
			this.command_Challenge = new MenuStrip();
			this.command_Challenge_Next = new ToolStripMenuItem();
			this.command_Challenge_Réponse = new ToolStripMenuItem();
			this.command_Challenge_Stop = new ToolStripMenuItem();
			this.command_Challenge_lbl_Info = new ToolStripMenuItem();
			this.command_Challenge_Marquer = new ToolStripMenuItem();
			this.xpa_Données = new xPanel();
			this.lbl_Date_Encodage = new Label();
			this.lbl_SystemKey_Save = new Label();
			this.chk_Marque = new CheckBox();
			this.lbl_ChallengeID = new Label();
			this.lbl_SystemKey = new Label();
			this.lbl_NL = new Label();
			this.lbl_FR = new Label();
			this.txt_NL = new TextBox();
			this.txt_FR = new TextBox();
			this.menu_Main.SuspendLayout();
			this.command_Main.SuspendLayout();
			this.command_Edit.SuspendLayout();
			((ISupportInitialize)this.pic_Focus).BeginInit();
			this.command_Challenge.SuspendLayout();
			this.xpa_Données.SuspendLayout();
			base.SuspendLayout();
			this.menu_Main.Font = new Font("Segoe UI", 10.8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.menu_Main.Items.AddRange(new ToolStripItem[]
			{
				this.mnu_Fichier,
				this.mnu_Données,
				this.mnu_Recherche,
				this.marquesToolStripMenuItem,
				this.mnu_Challenge,
				this.mnu_Options,
				this.mnu_Version
			});
			this.menu_Main.Location = new Point(0, 0);
			this.menu_Main.Name = "menu_Main";
			this.menu_Main.Padding = new Padding(8, 2, 0, 2);
			this.menu_Main.Size = new Size(992, 33);
			this.menu_Main.TabIndex = 2;
			this.menu_Main.Text = "menuStrip1";
			this.mnu_Fichier.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.mnu_Fichier_Données,
				this.mnu_Fichier_Backup,
				this.toolStripSeparator8,
				this.mnu_Fichier_Exporter,
				this.mnu_Fichier_Importer,
				this.toolStripSeparator1,
				this.mnu_Fichier_Quitter
			});
			this.mnu_Fichier.Name = "mnu_Fichier";
			this.mnu_Fichier.Size = new Size(80, 29);
			this.mnu_Fichier.Text = "&Fichier";
			this.mnu_Fichier_Données.Name = "mnu_Fichier_Données";
			this.mnu_Fichier_Données.ShortcutKeys = Keys.O | Keys.Control;
			this.mnu_Fichier_Données.Size = new Size(241, 30);
			this.mnu_Fichier_Données.Text = "&Ouvrir...";
			this.mnu_Fichier_Données.Click += this.mnu_Fichier_Données_Click;
			this.mnu_Fichier_Backup.Name = "mnu_Fichier_Backup";
			this.mnu_Fichier_Backup.ShortcutKeys = Keys.F12 | Keys.Control;
			this.mnu_Fichier_Backup.Size = new Size(241, 30);
			this.mnu_Fichier_Backup.Text = "&Backup...";
			this.mnu_Fichier_Backup.Click += this.mnu_Fichier_Backup_Click;
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new Size(238, 6);
			this.mnu_Fichier_Exporter.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.mnu_Fichier_Exporter_XLS,
				this.mnu_Fichier_Exporter_Folder
			});
			this.mnu_Fichier_Exporter.Name = "mnu_Fichier_Exporter";
			this.mnu_Fichier_Exporter.Size = new Size(241, 30);
			this.mnu_Fichier_Exporter.Text = "&Exporter";
			this.mnu_Fichier_Exporter_XLS.Name = "mnu_Fichier_Exporter_XLS";
			this.mnu_Fichier_Exporter_XLS.ShortcutKeys = Keys.X | Keys.Control;
			this.mnu_Fichier_Exporter_XLS.Size = new Size(296, 30);
			this.mnu_Fichier_Exporter_XLS.Text = "Vers E&xcel...";
			this.mnu_Fichier_Exporter_XLS.Click += this.mnu_Fichier_Exporter_XLS_Click;
			this.mnu_Fichier_Exporter_Folder.Name = "mnu_Fichier_Exporter_Folder";
			this.mnu_Fichier_Exporter_Folder.Size = new Size(296, 30);
			this.mnu_Fichier_Exporter_Folder.Text = "&Ouvrir le dossier d'export";
			this.mnu_Fichier_Exporter_Folder.Click += this.mnu_Fichier_Exporter_Folder_Click;
			this.mnu_Fichier_Importer.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.mnu_Fichier_Importer_01
			});
			this.mnu_Fichier_Importer.Name = "mnu_Fichier_Importer";
			this.mnu_Fichier_Importer.Size = new Size(241, 30);
			this.mnu_Fichier_Importer.Text = "Importer";
			this.mnu_Fichier_Importer_01.Name = "mnu_Fichier_Importer_01";
			this.mnu_Fichier_Importer_01.Size = new Size(93, 30);
			this.mnu_Fichier_Importer_01.Text = "?";
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(238, 6);
			this.mnu_Fichier_Quitter.Name = "mnu_Fichier_Quitter";
			this.mnu_Fichier_Quitter.Size = new Size(241, 30);
			this.mnu_Fichier_Quitter.Text = "&Quitter";
			this.mnu_Fichier_Quitter.Click += this.mnu_Fichier_Quitter_Click;
			this.mnu_Données.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.mnu_Données_Ajouter,
				this.mnu_Données_Modifier,
				this.mnu_Données_Supprimer,
				this.toolStripSeparator6,
				this.mnu_Données_Trier
			});
			this.mnu_Données.Name = "mnu_Données";
			this.mnu_Données.Size = new Size(98, 29);
			this.mnu_Données.Text = "&Données";
			this.mnu_Données_Ajouter.Name = "mnu_Données_Ajouter";
			this.mnu_Données_Ajouter.ShortcutKeys = Keys.F5;
			this.mnu_Données_Ajouter.Size = new Size(199, 30);
			this.mnu_Données_Ajouter.Text = "&Ajouter...";
			this.mnu_Données_Ajouter.Click += this.mnu_Données_Ajouter_Click;
			this.mnu_Données_Modifier.Name = "mnu_Données_Modifier";
			this.mnu_Données_Modifier.ShortcutKeys = Keys.F6;
			this.mnu_Données_Modifier.Size = new Size(199, 30);
			this.mnu_Données_Modifier.Text = "&Modifier...";
			this.mnu_Données_Modifier.Click += this.mnu_Données_Modifier_Click;
			this.mnu_Données_Supprimer.Name = "mnu_Données_Supprimer";
			this.mnu_Données_Supprimer.Size = new Size(199, 30);
			this.mnu_Données_Supprimer.Text = "&Supprimer...";
			this.mnu_Données_Supprimer.Click += this.mnu_Données_Supprimer_Click;
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new Size(196, 6);
			this.mnu_Données_Trier.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.mnu_Données_Trier_Langue_FR,
				this.mnu_Données_Trier_Langue_NL,
				this.toolStripSeparator9,
				this.mnu_Données_Trier_Date_Encodage
			});
			this.mnu_Données_Trier.Name = "mnu_Données_Trier";
			this.mnu_Données_Trier.Size = new Size(199, 30);
			this.mnu_Données_Trier.Text = "&Trier";
			this.mnu_Données_Trier_Langue_FR.Name = "mnu_Données_Trier_Langue_FR";
			this.mnu_Données_Trier_Langue_FR.Size = new Size(226, 30);
			this.mnu_Données_Trier_Langue_FR.Text = "&FR";
			this.mnu_Données_Trier_Langue_FR.Click += this.mnu_Données_Trier_Langue_FR_Click;
			this.mnu_Données_Trier_Langue_NL.Name = "mnu_Données_Trier_Langue_NL";
			this.mnu_Données_Trier_Langue_NL.Size = new Size(226, 30);
			this.mnu_Données_Trier_Langue_NL.Text = "&NL";
			this.mnu_Données_Trier_Langue_NL.Click += this.mnu_Données_Trier_Langue_NL_Click;
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new Size(223, 6);
			this.mnu_Données_Trier_Date_Encodage.Name = "mnu_Données_Trier_Date_Encodage";
			this.mnu_Données_Trier_Date_Encodage.Size = new Size(226, 30);
			this.mnu_Données_Trier_Date_Encodage.Text = "&Date d'encodage";
			this.mnu_Données_Trier_Date_Encodage.Click += this.mnu_Données_Trier_Date_Encodage_Click;
			this.mnu_Recherche.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.mnu_Recherche_FR,
				this.mnu_Recherche_NL,
				this.toolStripSeparator7,
				this.mnu_Recherche_Suivant
			});
			this.mnu_Recherche.Name = "mnu_Recherche";
			this.mnu_Recherche.Size = new Size(112, 29);
			this.mnu_Recherche.Text = "&Recherche";
			this.mnu_Recherche_FR.Name = "mnu_Recherche_FR";
			this.mnu_Recherche_FR.ShortcutKeys = Keys.F | Keys.Control;
			this.mnu_Recherche_FR.Size = new Size(193, 30);
			this.mnu_Recherche_FR.Text = "&FR ...";
			this.mnu_Recherche_FR.Click += this.mnu_Recherche_FR_Click;
			this.mnu_Recherche_NL.Name = "mnu_Recherche_NL";
			this.mnu_Recherche_NL.ShortcutKeys = Keys.N | Keys.Control;
			this.mnu_Recherche_NL.Size = new Size(193, 30);
			this.mnu_Recherche_NL.Text = "&NL ...";
			this.mnu_Recherche_NL.Click += this.mnu_Recherche_NL_Click;
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new Size(190, 6);
			this.mnu_Recherche_Suivant.Name = "mnu_Recherche_Suivant";
			this.mnu_Recherche_Suivant.ShortcutKeys = Keys.F3;
			this.mnu_Recherche_Suivant.Size = new Size(193, 30);
			this.mnu_Recherche_Suivant.Text = "&Suivant";
			this.mnu_Recherche_Suivant.Click += this.mnu_Recherche_Suivant_Click;
			this.marquesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.mnu_Marques_Effacer_tout,
				this.mnu_Marques_Ajouter_Date
			});
			this.marquesToolStripMenuItem.Name = "marquesToolStripMenuItem";
			this.marquesToolStripMenuItem.Size = new Size(98, 29);
			this.marquesToolStripMenuItem.Text = "&Marques";
			this.mnu_Marques_Effacer_tout.Name = "mnu_Marques_Effacer_tout";
			this.mnu_Marques_Effacer_tout.Size = new Size(470, 30);
			this.mnu_Marques_Effacer_tout.Text = "&Effacer toutes les marques";
			this.mnu_Marques_Effacer_tout.Click += this.mnu_Marques_Effacer_tout_Click;
			this.mnu_Marques_Ajouter_Date.Name = "mnu_Marques_Ajouter_Date";
			this.mnu_Marques_Ajouter_Date.Size = new Size(470, 30);
			this.mnu_Marques_Ajouter_Date.Text = "Marques les données en fonction d'une &date...";
			this.mnu_Marques_Ajouter_Date.Visible = false;
			this.mnu_Marques_Ajouter_Date.Click += this.mnu_Marques_Ajouter_Date_Click;
			this.mnu_Challenge.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.mnu_Challenge_MarqueOnly,
				this.toolStripSeparator3,
				this.mnu_Challenge_Nouveau,
				this.mnu_Challenge_Nouveau_Date,
				this.toolStripSeparator2,
				this.mnu_Challenge_Continuer,
				this.toolStripSeparator4,
				this.mnu_Challenge_Langue
			});
			this.mnu_Challenge.Name = "mnu_Challenge";
			this.mnu_Challenge.Size = new Size(109, 29);
			this.mnu_Challenge.Text = "&Challenge";
			this.mnu_Challenge_MarqueOnly.Name = "mnu_Challenge_MarqueOnly";
			this.mnu_Challenge_MarqueOnly.Size = new Size(424, 30);
			this.mnu_Challenge_MarqueOnly.Text = "Uniquement avec les données &marquées";
			this.mnu_Challenge_MarqueOnly.Click += this.mnu_Challenge_MarqueOnly_Click;
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new Size(421, 6);
			this.mnu_Challenge_Nouveau.Name = "mnu_Challenge_Nouveau";
			this.mnu_Challenge_Nouveau.Size = new Size(424, 30);
			this.mnu_Challenge_Nouveau.Text = "&Nouveau...";
			this.mnu_Challenge_Nouveau.Click += this.mnu_Challenge_Nouveau_Click;
			this.mnu_Challenge_Nouveau_Date.Name = "mnu_Challenge_Nouveau_Date";
			this.mnu_Challenge_Nouveau_Date.Size = new Size(424, 30);
			this.mnu_Challenge_Nouveau_Date.Text = "En fonction d'une &date...";
			this.mnu_Challenge_Nouveau_Date.Click += this.mnu_Challenge_Nouveau_Date_Click;
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new Size(421, 6);
			this.mnu_Challenge_Continuer.Name = "mnu_Challenge_Continuer";
			this.mnu_Challenge_Continuer.Size = new Size(424, 30);
			this.mnu_Challenge_Continuer.Text = "&Continuer le challenge en cours";
			this.mnu_Challenge_Continuer.Click += this.mnu_Challenge_Continuer_Click;
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new Size(421, 6);
			this.mnu_Challenge_Langue.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.mnu_Challenge_Langue_FR,
				this.mnu_Challenge_Langue_NL,
				this.mnu_Challenge_Langue_Aléatoire
			});
			this.mnu_Challenge_Langue.Name = "mnu_Challenge_Langue";
			this.mnu_Challenge_Langue.Size = new Size(424, 30);
			this.mnu_Challenge_Langue.Text = "&Langue du challenge";
			this.mnu_Challenge_Langue_FR.Name = "mnu_Challenge_Langue_FR";
			this.mnu_Challenge_Langue_FR.Size = new Size(160, 30);
			this.mnu_Challenge_Langue_FR.Text = "&FR > NL";
			this.mnu_Challenge_Langue_FR.Click += this.mnu_Challenge_Langue_FR_Click;
			this.mnu_Challenge_Langue_NL.Name = "mnu_Challenge_Langue_NL";
			this.mnu_Challenge_Langue_NL.Size = new Size(160, 30);
			this.mnu_Challenge_Langue_NL.Text = "&NL > FR";
			this.mnu_Challenge_Langue_NL.Click += this.mnu_Challenge_Langue_NL_Click;
			this.mnu_Challenge_Langue_Aléatoire.Name = "mnu_Challenge_Langue_Aléatoire";
			this.mnu_Challenge_Langue_Aléatoire.Size = new Size(160, 30);
			this.mnu_Challenge_Langue_Aléatoire.Text = "&Aléatoire";
			this.mnu_Challenge_Langue_Aléatoire.Click += this.mnu_Challenge_Langue_Aléatoire_Click;
			this.mnu_Options.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.mnu_Options_AutoMarque,
				this.mnu_Options_AutoChallenge
			});
			this.mnu_Options.Name = "mnu_Options";
			this.mnu_Options.Size = new Size(90, 29);
			this.mnu_Options.Text = "&Options";
			this.mnu_Options_AutoMarque.Name = "mnu_Options_AutoMarque";
			this.mnu_Options_AutoMarque.Size = new Size(575, 30);
			this.mnu_Options_AutoMarque.Text = "&Marquer automatiquement les nouveaux mots";
			this.mnu_Options_AutoMarque.Click += this.mnu_Options_AutoMarque_Click;
			this.mnu_Options_AutoChallenge.Name = "mnu_Options_AutoChallenge";
			this.mnu_Options_AutoChallenge.Size = new Size(575, 30);
			this.mnu_Options_AutoChallenge.Text = "Ajouter automatiquement les nouveaux mots au &challenge";
			this.mnu_Options_AutoChallenge.Click += this.mnu_Options_AutoChallenge_Click;
			this.mnu_Version.DropDownItems.AddRange(new ToolStripItem[]
			{
				this.mnu_Version_CheckUpdate,
				this.toolStripSeparator5,
				this.mnu_Version_About
			});
			this.mnu_Version.Name = "mnu_Version";
			this.mnu_Version.Size = new Size(88, 29);
			this.mnu_Version.Text = "&Version";
			this.mnu_Version_CheckUpdate.Name = "mnu_Version_CheckUpdate";
			this.mnu_Version_CheckUpdate.Size = new Size(292, 30);
			this.mnu_Version_CheckUpdate.Text = "Vérifier les &mises à jour...";
			this.mnu_Version_CheckUpdate.Click += this.mnu_Version_CheckUpdate_Click;
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new Size(289, 6);
			this.mnu_Version_About.Name = "mnu_Version_About";
			this.mnu_Version_About.Size = new Size(292, 30);
			this.mnu_Version_About.Text = "&A propos...";
			this.mnu_Version_About.Click += this.mnu_Version_About_Click;
			this.command_Main.BackColor = Color.WhiteSmoke;
			this.command_Main.Dock = DockStyle.Bottom;
			this.command_Main.Font = new Font("Segoe UI", 10.8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.command_Main.Items.AddRange(new ToolStripItem[]
			{
				this.command_Main_Record_Last,
				this.command_Main_Record_Next,
				this.command_Main_lbl_Info,
				this.command_Main_Record_Previous,
				this.command_Main_Record_First,
				this.command_Main_FindNext
			});
			this.command_Main.Location = new Point(0, 292);
			this.command_Main.Name = "command_Main";
			this.command_Main.Padding = new Padding(25, 12, 25, 12);
			this.command_Main.Size = new Size(992, 67);
			this.command_Main.TabIndex = 3;
			this.command_Main.Text = "menuStrip1";
			this.command_Main_Record_Last.Alignment = ToolStripItemAlignment.Right;
			this.command_Main_Record_Last.BackColor = Color.FromArgb(255, 224, 192);
			this.command_Main_Record_Last.Font = new Font("Segoe UI", 10.8f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.command_Main_Record_Last.Margin = new Padding(5, 0, 5, 0);
			this.command_Main_Record_Last.Name = "command_Main_Record_Last";
			this.command_Main_Record_Last.Padding = new Padding(7);
			this.command_Main_Record_Last.Size = new Size(54, 43);
			this.command_Main_Record_Last.Text = "> |";
			this.command_Main_Record_Last.Click += this.command_Main_Record_Last_Click;
			this.command_Main_Record_Next.Alignment = ToolStripItemAlignment.Right;
			this.command_Main_Record_Next.BackColor = Color.FromArgb(255, 224, 192);
			this.command_Main_Record_Next.Font = new Font("Segoe UI", 10.8f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.command_Main_Record_Next.Margin = new Padding(5, 0, 5, 0);
			this.command_Main_Record_Next.Name = "command_Main_Record_Next";
			this.command_Main_Record_Next.Padding = new Padding(7);
			this.command_Main_Record_Next.Size = new Size(56, 43);
			this.command_Main_Record_Next.Text = ">>";
			this.command_Main_Record_Next.Click += this.command_Main_Record_Next_Click;
			this.command_Main_lbl_Info.Alignment = ToolStripItemAlignment.Right;
			this.command_Main_lbl_Info.Name = "command_Main_lbl_Info";
			this.command_Main_lbl_Info.Size = new Size(35, 43);
			this.command_Main_lbl_Info.Text = "#";
			this.command_Main_Record_Previous.Alignment = ToolStripItemAlignment.Right;
			this.command_Main_Record_Previous.BackColor = Color.FromArgb(255, 224, 192);
			this.command_Main_Record_Previous.Font = new Font("Segoe UI", 10.8f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.command_Main_Record_Previous.Margin = new Padding(5, 0, 5, 0);
			this.command_Main_Record_Previous.Name = "command_Main_Record_Previous";
			this.command_Main_Record_Previous.Padding = new Padding(7);
			this.command_Main_Record_Previous.Size = new Size(56, 43);
			this.command_Main_Record_Previous.Text = "<<";
			this.command_Main_Record_Previous.Click += this.command_Main_Record_Previous_Click;
			this.command_Main_Record_First.Alignment = ToolStripItemAlignment.Right;
			this.command_Main_Record_First.BackColor = Color.FromArgb(255, 224, 192);
			this.command_Main_Record_First.Font = new Font("Segoe UI", 10.8f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.command_Main_Record_First.Margin = new Padding(5, 0, 5, 0);
			this.command_Main_Record_First.Name = "command_Main_Record_First";
			this.command_Main_Record_First.Padding = new Padding(7);
			this.command_Main_Record_First.Size = new Size(54, 43);
			this.command_Main_Record_First.Text = "| <";
			this.command_Main_Record_First.Click += this.command_Main_Record_First_Click;
			this.command_Main_FindNext.BackColor = Color.FromArgb(255, 255, 192);
			this.command_Main_FindNext.ForeColor = Color.Navy;
			this.command_Main_FindNext.Name = "command_Main_FindNext";
			this.command_Main_FindNext.Padding = new Padding(7);
			this.command_Main_FindNext.Size = new Size(57, 43);
			this.command_Main_FindNext.Text = "? >";
			this.command_Main_FindNext.Click += this.command_Main_FindNext_Click;
			this.command_Edit.BackColor = Color.WhiteSmoke;
			this.command_Edit.Dock = DockStyle.Bottom;
			this.command_Edit.Font = new Font("Segoe UI", 10.8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.command_Edit.Items.AddRange(new ToolStripItem[]
			{
				this.command_Edit_Annuler,
				this.command_Edit_Sauver
			});
			this.command_Edit.Location = new Point(0, 359);
			this.command_Edit.Name = "command_Edit";
			this.command_Edit.Padding = new Padding(25, 12, 25, 12);
			this.command_Edit.Size = new Size(992, 67);
			this.command_Edit.TabIndex = 4;
			this.command_Edit.Text = "menuStrip1";
			this.command_Edit_Annuler.Alignment = ToolStripItemAlignment.Right;
			this.command_Edit_Annuler.BackColor = Color.FromArgb(255, 192, 192);
			this.command_Edit_Annuler.Margin = new Padding(5, 0, 5, 0);
			this.command_Edit_Annuler.Name = "command_Edit_Annuler";
			this.command_Edit_Annuler.Padding = new Padding(7);
			this.command_Edit_Annuler.Size = new Size(97, 43);
			this.command_Edit_Annuler.Text = "Annuler";
			this.command_Edit_Annuler.Click += this.command_Edit_Annuler_Click;
			this.command_Edit_Sauver.Alignment = ToolStripItemAlignment.Right;
			this.command_Edit_Sauver.BackColor = Color.FromArgb(192, 255, 192);
			this.command_Edit_Sauver.Margin = new Padding(5, 0, 5, 0);
			this.command_Edit_Sauver.Name = "command_Edit_Sauver";
			this.command_Edit_Sauver.Padding = new Padding(7);
			this.command_Edit_Sauver.Size = new Size(87, 43);
			this.command_Edit_Sauver.Text = "Sauver";
			this.command_Edit_Sauver.Click += this.command_Edit_Sauver_Click;
			this.pic_Focus.Location = new Point(15, 39);
			this.pic_Focus.Margin = new Padding(4);
			this.pic_Focus.Name = "pic_Focus";
			this.pic_Focus.Size = new Size(24, 25);
			this.pic_Focus.TabIndex = 5;
			this.pic_Focus.TabStop = false;
			this.command_Challenge.BackColor = Color.WhiteSmoke;
			this.command_Challenge.Dock = DockStyle.Bottom;
			this.command_Challenge.Font = new Font("Segoe UI", 10.8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.command_Challenge.Items.AddRange(new ToolStripItem[]
			{
				this.command_Challenge_Next,
				this.command_Challenge_Réponse,
				this.command_Challenge_Stop,
				this.command_Challenge_lbl_Info,
				this.command_Challenge_Marquer
			});
			this.command_Challenge.Location = new Point(0, 426);
			this.command_Challenge.Name = "command_Challenge";
			this.command_Challenge.Padding = new Padding(25, 12, 25, 12);
			this.command_Challenge.Size = new Size(992, 67);
			this.command_Challenge.TabIndex = 6;
			this.command_Challenge.Text = "menuStrip1";
			this.command_Challenge_Next.Alignment = ToolStripItemAlignment.Right;
			this.command_Challenge_Next.BackColor = Color.FromArgb(255, 224, 192);
			this.command_Challenge_Next.Margin = new Padding(5, 0, 5, 0);
			this.command_Challenge_Next.Name = "command_Challenge_Next";
			this.command_Challenge_Next.Padding = new Padding(7);
			this.command_Challenge_Next.Size = new Size(123, 43);
			this.command_Challenge_Next.Text = "Suivant >>";
			this.command_Challenge_Next.Click += this.command_Challenge_Next_Click;
			this.command_Challenge_Réponse.Alignment = ToolStripItemAlignment.Right;
			this.command_Challenge_Réponse.BackColor = Color.FromArgb(192, 255, 192);
			this.command_Challenge_Réponse.Margin = new Padding(5, 0, 5, 0);
			this.command_Challenge_Réponse.Name = "command_Challenge_Réponse";
			this.command_Challenge_Réponse.Padding = new Padding(7);
			this.command_Challenge_Réponse.Size = new Size(120, 43);
			this.command_Challenge_Réponse.Text = "Réponse =";
			this.command_Challenge_Réponse.Click += this.command_Challenge_Show_Click;
			this.command_Challenge_Stop.BackColor = Color.FromArgb(255, 192, 192);
			this.command_Challenge_Stop.Name = "command_Challenge_Stop";
			this.command_Challenge_Stop.Padding = new Padding(7);
			this.command_Challenge_Stop.Size = new Size(89, 43);
			this.command_Challenge_Stop.Text = "Arrêter";
			this.command_Challenge_Stop.Click += this.command_Challenge_Stop_Click;
			this.command_Challenge_lbl_Info.Alignment = ToolStripItemAlignment.Right;
			this.command_Challenge_lbl_Info.Name = "command_Challenge_lbl_Info";
			this.command_Challenge_lbl_Info.Size = new Size(34, 43);
			this.command_Challenge_lbl_Info.Text = "0";
			this.command_Challenge_Marquer.Alignment = ToolStripItemAlignment.Right;
			this.command_Challenge_Marquer.BackColor = Color.FromArgb(192, 255, 255);
			this.command_Challenge_Marquer.Name = "command_Challenge_Marquer";
			this.command_Challenge_Marquer.Padding = new Padding(7);
			this.command_Challenge_Marquer.Size = new Size(113, 43);
			this.command_Challenge_Marquer.Text = "Marquer !";
			this.command_Challenge_Marquer.Click += this.command_Challenge_Marquer_Click;
			this.xpa_Données._BackColor = Color.Empty;
			this.xpa_Données._BackColorGradient = Color.Empty;
			this.xpa_Données._BorderColor = Color.Black;
			this.xpa_Données._BorderWidth = 1;
			this.xpa_Données._GradientAdjustIndexDark = 0.5f;
			this.xpa_Données._GradientAdjustIndexLight = 0.5f;
			this.xpa_Données._Image = null;
			this.xpa_Données._ImageTooltip = null;
			this.xpa_Données.BackColor = Color.Transparent;
			this.xpa_Données.Controls.Add(this.lbl_Date_Encodage);
			this.xpa_Données.Controls.Add(this.lbl_SystemKey_Save);
			this.xpa_Données.Controls.Add(this.chk_Marque);
			this.xpa_Données.Controls.Add(this.lbl_ChallengeID);
			this.xpa_Données.Controls.Add(this.lbl_SystemKey);
			this.xpa_Données.Controls.Add(this.lbl_NL);
			this.xpa_Données.Controls.Add(this.lbl_FR);
			this.xpa_Données.Controls.Add(this.txt_NL);
			this.xpa_Données.Controls.Add(this.txt_FR);
			this.xpa_Données.Location = new Point(40, 72);
			this.xpa_Données.Margin = new Padding(4);
			this.xpa_Données.Name = "xpa_Données";
			this.xpa_Données.Size = new Size(916, 334);
			this.xpa_Données.TabIndex = 0;
			this.lbl_Date_Encodage.AutoSize = true;
			this.lbl_Date_Encodage.Enabled = false;
			this.lbl_Date_Encodage.ForeColor = Color.Gray;
			this.lbl_Date_Encodage.Location = new Point(19, 9);
			this.lbl_Date_Encodage.Margin = new Padding(4, 0, 4, 0);
			this.lbl_Date_Encodage.Name = "lbl_Date_Encodage";
			this.lbl_Date_Encodage.Size = new Size(128, 20);
			this.lbl_Date_Encodage.TabIndex = 8;
			this.lbl_Date_Encodage.Text = "Date_Encodage";
			this.lbl_SystemKey_Save.AutoSize = true;
			this.lbl_SystemKey_Save.BackColor = Color.FromArgb(255, 255, 192);
			this.lbl_SystemKey_Save.Enabled = false;
			this.lbl_SystemKey_Save.Location = new Point(709, 9);
			this.lbl_SystemKey_Save.Margin = new Padding(4, 0, 4, 0);
			this.lbl_SystemKey_Save.Name = "lbl_SystemKey_Save";
			this.lbl_SystemKey_Save.Size = new Size(165, 20);
			this.lbl_SystemKey_Save.TabIndex = 7;
			this.lbl_SystemKey_Save.Text = "lbl_SystemKey_Save";
			this.lbl_SystemKey_Save.Visible = false;
			this.chk_Marque.AutoSize = true;
			this.chk_Marque.Location = new Point(82, 250);
			this.chk_Marque.Name = "chk_Marque";
			this.chk_Marque.Size = new Size(87, 24);
			this.chk_Marque.TabIndex = 6;
			this.chk_Marque.Text = "Marqué";
			this.chk_Marque.UseVisualStyleBackColor = true;
			this.lbl_ChallengeID.AutoSize = true;
			this.lbl_ChallengeID.BackColor = Color.FromArgb(255, 255, 192);
			this.lbl_ChallengeID.Enabled = false;
			this.lbl_ChallengeID.Location = new Point(748, 29);
			this.lbl_ChallengeID.Margin = new Padding(4, 0, 4, 0);
			this.lbl_ChallengeID.Name = "lbl_ChallengeID";
			this.lbl_ChallengeID.Size = new Size(126, 20);
			this.lbl_ChallengeID.TabIndex = 5;
			this.lbl_ChallengeID.Text = "lbl_ChallengeID";
			this.lbl_ChallengeID.Visible = false;
			this.lbl_SystemKey.AutoSize = true;
			this.lbl_SystemKey.BackColor = Color.FromArgb(255, 255, 192);
			this.lbl_SystemKey.Enabled = false;
			this.lbl_SystemKey.Location = new Point(755, 47);
			this.lbl_SystemKey.Margin = new Padding(4, 0, 4, 0);
			this.lbl_SystemKey.Name = "lbl_SystemKey";
			this.lbl_SystemKey.Size = new Size(119, 20);
			this.lbl_SystemKey.TabIndex = 4;
			this.lbl_SystemKey.Text = "lbl_SystemKey";
			this.lbl_SystemKey.Visible = false;
			this.lbl_NL.AutoSize = true;
			this.lbl_NL.Font = new Font("Microsoft Sans Serif", 10.2f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lbl_NL.ForeColor = Color.Navy;
			this.lbl_NL.Location = new Point(19, 174);
			this.lbl_NL.Margin = new Padding(4, 0, 4, 0);
			this.lbl_NL.Name = "lbl_NL";
			this.lbl_NL.Size = new Size(31, 20);
			this.lbl_NL.TabIndex = 2;
			this.lbl_NL.Text = "NL";
			this.lbl_FR.AutoSize = true;
			this.lbl_FR.Font = new Font("Microsoft Sans Serif", 10.2f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lbl_FR.ForeColor = Color.Navy;
			this.lbl_FR.Location = new Point(19, 83);
			this.lbl_FR.Margin = new Padding(4, 0, 4, 0);
			this.lbl_FR.Name = "lbl_FR";
			this.lbl_FR.Size = new Size(31, 20);
			this.lbl_FR.TabIndex = 0;
			this.lbl_FR.Text = "FR";
			this.txt_NL.Font = new Font("Microsoft Sans Serif", 13.8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txt_NL.Location = new Point(82, 162);
			this.txt_NL.Margin = new Padding(4);
			this.txt_NL.Multiline = true;
			this.txt_NL.Name = "txt_NL";
			this.txt_NL.Size = new Size(792, 70);
			this.txt_NL.TabIndex = 3;
			this.txt_NL.TextChanged += this.txt_NL_TextChanged;
			this.txt_FR.Font = new Font("Microsoft Sans Serif", 13.8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txt_FR.Location = new Point(82, 71);
			this.txt_FR.Margin = new Padding(4);
			this.txt_FR.Multiline = true;
			this.txt_FR.Name = "txt_FR";
			this.txt_FR.Size = new Size(792, 70);
			this.txt_FR.TabIndex = 1;
			this.txt_FR.TextChanged += this.txt_FR_TextChanged;
			base.AutoScaleDimensions = new SizeF(10f, 20f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(992, 493);
			base.Controls.Add(this.command_Main);
			base.Controls.Add(this.command_Edit);
			base.Controls.Add(this.command_Challenge);
			base.Controls.Add(this.pic_Focus);
			base.Controls.Add(this.xpa_Données);
			base.Controls.Add(this.menu_Main);
			base.Font = new Font("Microsoft Sans Serif", 10.2f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.KeyPreview = true;
			base.MainMenuStrip = this.menu_Main;
			base.Margin = new Padding(4);
			base.MaximizeBox = false;
			base.Name = "frm_Main";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "VocaBoek";
			base.Load += this.frm_Main_Load;
			this.menu_Main.ResumeLayout(false);
			this.menu_Main.PerformLayout();
			this.command_Main.ResumeLayout(false);
			this.command_Main.PerformLayout();
			this.command_Edit.ResumeLayout(false);
			this.command_Edit.PerformLayout();
			((ISupportInitialize)this.pic_Focus).EndInit();
			this.command_Challenge.ResumeLayout(false);
			this.command_Challenge.PerformLayout();
			this.xpa_Données.ResumeLayout(false);
			this.xpa_Données.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		public frm_Main()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Runs when the form loads. It attaches the remaining handlers, creates the cls_APP
		/// instance, registers the data folders, opens the ini file and restores the options and
		/// the challenge language. No database work is done here; that happens in the first Paint,
		/// after the window is shown.
		/// </summary>
		private void frm_Main_Load(object sender, EventArgs e)
		{
			base.Paint += this.frm_Main_Paint;
			base.KeyDown += this.frm_Main_KeyDown;
			base.FormClosing += this.frm_Main_FormClosing;
			this.lbl_SystemKey.TextChanged += this.lbl_SystemKey_TextChanged;
			this.mnu_Fichier_Importer.DropDown.Opening += this.mnu_Fichier_Importer_DropDown_Opening;
			this.mnu_Données.DropDown.Opening += this.mnu_Données_DropDown_Opening;
			Globals.My.App = new cls_APP("VocaBoek", null, "", false);
			Globals.My.App.StartWait(this, 0, true);
			// When App.IsAlreadyStarted reports true, the other instance is brought forward and
			// this form is closed; execution still continues to the end of this method after
			// Close.
			if (Globals.My.App.IsAlreadyStarted())
			{
				MessageBox.Show("Le programme est déjà ouvert.", Globals.My.App.Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				Globals.My.App.DisplayApp();
				this.Close();
			}
			Globals.My.notifyNewLineFR.PropertyChanged += this.notifyNewLineFR_PropertyChanged;
			Globals.My.notifyNewLineNL.PropertyChanged += this.notifyNewLineNL_PropertyChanged;
			Globals.My.notifySystemKey.PropertyChanged += this.notifySystemKey_PropertyChanged;
			// Registers named folders under the application path; Path("db") is where databases
			// are opened and Path("xls") is where import files are listed and export files are
			// opened.
			Globals.My.App.AddPath("data", "data", true);
			Globals.My.App.AddPath("db", "data\\db", true);
			Globals.My.App.AddPath("db.new", "data\\db.new", true);
			Globals.My.App.AddPath("download", "data\\download", true);
			Globals.My.App.AddPath("xls", "data\\xls", true);
			// The ini file sits in the folder returned by Path(""), and every later ReadKey and
			// WriteKey on Globals.My.Ini goes to it.
			Globals.My.Ini = new cls_INI(Globals.My.App.Path(""), "VocaBoek.ini", 1024, true);
			// Creates the panel's banner label; _Labels[0] is written by Affiche_Données,
			// Challenge_Stop and the edit handlers, so this must run before any of them.
			this.xpa_Données.NewLabel(false);
			this.xpa_Données._Labels[0]._Font = new Font(this.Font.Name, 10f, FontStyle.Bold);
			this.xpa_Données._Labels[0]._TextAlign = ContentAlignment.TopLeft;
			this.xpa_Données._Labels[0]._Margin = 10;
			this.xpa_Données._Labels[0]._ForeColor = Color.Red;
			// pic_Focus is kept hidden and zero-sized; other methods call Select on it after
			// changing the display rather than leaving a text box selected.
			this.pic_Focus.Visible = false;
			this.pic_Focus.Width = 0;
			this.pic_Focus.Height = 0;
			this.pic_Focus.Top = 0;
			this.pic_Focus.Left = 0;
			this.lbl_Date_Encodage.Text = "";
			// The current in-memory option value becomes the default for the ini read, so a
			// missing AutoMarqueNew key keeps it; any stored value other than "1" turns the option
			// off.
			if (Globals.My.Option_AutoMarque_New)
			{
				this.sIni = "1";
			}
			else
			{
				this.sIni = "0";
			}
			this.sIni = Globals.My.Ini.ReadKey("Options", "AutoMarqueNew", this.sIni);
			this.mnu_Options_AutoMarque.Checked = this.sIni == "1";
			Globals.My.Option_AutoMarque_New = this.mnu_Options_AutoMarque.Checked;
			// Same default-then-read pattern for AutoChallengeNew.
			if (Globals.My.Option_AutoChallenge_New)
			{
				this.sIni = "1";
			}
			else
			{
				this.sIni = "0";
			}
			this.sIni = Globals.My.Ini.ReadKey("Options", "AutoChallengeNew", this.sIni);
			this.mnu_Options_AutoChallenge.Checked = this.sIni == "1";
			Globals.My.Option_AutoChallenge_New = this.mnu_Options_AutoChallenge.Checked;
			// Reuses the challenge-language click handlers so the menu checks,
			// Globals.My.sChallenge_Langue and the ini key are all set in one place; any stored
			// value other than FR or NL, including "??", selects random mode.
			this.sIni = Globals.My.Ini.ReadKey("Challenge", "Langue", "FR");
			switch (this.sIni)
			{
				case "FR":
					this.mnu_Challenge_Langue_FR_Click(sender, e);
					break;
				case "NL":
					this.mnu_Challenge_Langue_NL_Click(sender, e);
					break;
				default:
					this.mnu_Challenge_Langue_Aléatoire_Click(sender, e);
					break;
			}
			// The find-next item stays hidden until Recherche_Mot sets up a search with a
			// non-blank word.
			this.command_Main_FindNext.Visible = false;
			// Stored globally; Recherche_Mot and the file-menu handlers read the form back through
			// Globals.My.frmMain.
			Globals.My.frmMain = this;
		}

		/// <summary>
		/// Forwards each key change to the shared notifier, whose PropertyChanged is handled by
		/// notifySystemKey_PropertyChanged to rebuild the encoding-date label.
		/// </summary>
		private void lbl_SystemKey_TextChanged(object sender, EventArgs e)
		{
			Globals.My.notifySystemKey.Value = this.lbl_SystemKey.Text;
		}

		/// <summary>
		/// Does the database start-up on the first paint only, guarded by Globals.My.bFormPainted.
		/// It opens the database named in Settings/Open from the db folder, loads the list in the
		/// saved sort order, returns to the record whose key was saved in Settings/Key and puts the
		/// form in browsing mode.
		/// </summary>
		private void frm_Main_Paint(object sender, PaintEventArgs e)
		{
			if (!Globals.My.bFormPainted)
			{
				// The flag is set first so that repaints caused by the message boxes or dialogs
				// below do not run this block again.
				Globals.My.bFormPainted = true;
				Globals.My.sOpenDB = Globals.My.Ini.ReadKey("Settings", "Open", "VocaBoek");
				Globals.My.sOpenKey = Globals.My.Ini.ReadKey("Settings", "Key", "");
				cls_OLEDB.OpenDB_Status openDB_Status = cls_OLEDB.OpenDB_Status.Undefined;
				try
				{
					openDB_Status = Globals.My.myOleDB.OpenDB(Globals.My.App.Path("db"), Globals.My.sOpenDB + ".accdb", "");
					// Only Open stores the name and refreshes the title, and only Error shows a
					// message; any other status goes on silently, and Affiche_Données later
					// disables the data menus because the status is not Open.
					if (openDB_Status != cls_OLEDB.OpenDB_Status.Open)
					{
						if (openDB_Status == cls_OLEDB.OpenDB_Status.Error)
						{
							MessageBox.Show("Une erreur est survenue lors de l'ouverture des données", Globals.My.App.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}
					}
					else
					{
						// The key was already read into sOpenKey above, so clearing it here keeps
						// the restore position; Affiche_Données writes the current key again once
						// a record is shown.
						Globals.My.Ini.WriteKey("Settings", "Open", Globals.My.sOpenDB);
						Globals.My.Ini.WriteKey("Settings", "Key", "");
						this.Text = Globals.My.App.Name + " - [" + Globals.My.myOleDB.GetSmallName + "]";
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, Globals.My.App.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					this.Close();
				}
				this.sIni = Globals.My.Ini.ReadKey("Données", "Langue", "FR");
				// Only FR, NL and SystemKey are accepted as sort keys; any other stored value
				// falls back to FR.
				if (this.sIni != "FR" && this.sIni != "NL" && this.sIni != "SystemKey")
				{
					this.sIni = "FR";
				}
				// The list is read only when the database opened; a read failure is reported and
				// start-up continues.
				if (openDB_Status == cls_OLEDB.OpenDB_Status.Open && !Globals.My.myOleDB.Vocab_GetRecords_by_Langue(this.sIni, out cls_OLEDB.myVocabs))
				{
					Globals.My.App.MouseNormal();
					MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				// The sort handlers reorder myVocabs, set the panel layout and menu checks and
				// rewrite Données/Langue; the index they choose is replaced on the next line by
				// the position of the key saved in Settings/Key.
				switch (this.sIni)
				{
					case "FR":
						this.mnu_Données_Trier_Langue_FR_Click(sender, e);
						break;
					case "NL":
						this.mnu_Données_Trier_Langue_NL_Click(sender, e);
						break;
					case "SystemKey":
						this.mnu_Données_Trier_Date_Encodage_Click(sender, e);
						break;
					default:
						this.mnu_Données_Trier_Langue_FR_Click(sender, e);
						break;
				}
				Globals.My.iIndex_Données = Globals.My.myOleDB.Vocab_GetIndex_by_Key(Globals.My.sOpenKey, cls_OLEDB.myVocabs);
				// Enters browsing mode. Challenge_Stop then calls Affiche_Données, because
				// bFormPainted is now true, which shows the restored record.
				this.Données_LockText(true);
				this.Challenge_Stop();
				// A /VERSION argument on the command line opens the about dialog right after
				// start-up.
				if (Globals.My.App.ArgsUpper.Contains("/VERSION"))
				{
					this.mnu_Version_About_Click(sender, e);
				}
			}
		}

		/// <summary>
		/// Cancels the close while menu_Main is disabled, which is the case during editing and
		/// challenges; otherwise it calls Close_Program.
		/// </summary>
		private void frm_Main_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!this.menu_Main.Enabled)
			{
				e.Cancel = true;
			}
			else
			{
				Telmetec.Program.Close_Program();
			}
		}

		/// <summary>
		/// Rebuilds the import submenu from the *.xls files in the xls folder every time it opens,
		/// which also removes the "?" item from the designer. Each item's text is the bare file
		/// name that mnu_Fichier_Importer_subItem_Click imports. When no file is found, a single
		/// disabled placeholder is added.
		/// </summary>
		private void mnu_Fichier_Importer_DropDown_Opening(object sender, CancelEventArgs e)
		{
			this.mnu_Fichier_Importer.DropDownItems.Clear();
			DirectoryInfo directoryInfo = new DirectoryInfo(Globals.My.App.Path("xls"));
			ToolStripItem toolStripItem;
			foreach (FileInfo fileInfo in directoryInfo.GetFiles("*.xls"))
			{
				toolStripItem = new ToolStripMenuItem();
				toolStripItem.Text = fileInfo.Name;
				toolStripItem.Click += this.mnu_Fichier_Importer_subItem_Click;
				this.mnu_Fichier_Importer.DropDownItems.Add(toolStripItem);
			}
			if (this.mnu_Fichier_Importer.DropDownItems.Count == 0)
			{
				toolStripItem = new ToolStripMenuItem();
				toolStripItem.Text = "Aucun fichier trouvé";
				toolStripItem.Enabled = false;
				this.mnu_Fichier_Importer.DropDownItems.Add(toolStripItem);
			}
		}

		/// <summary>
		/// Delete is offered only while a record is displayed, judged by a non-blank key in
		/// lbl_SystemKey.
		/// </summary>
		private void mnu_Données_DropDown_Opening(object sender, CancelEventArgs e)
		{
			this.mnu_Données_Supprimer.Enabled = !string.IsNullOrWhiteSpace(this.lbl_SystemKey.Text);
		}

		/// <summary>
		/// With KeyPreview set, the form sees these keys first: Home and End jump to the ends, and
		/// PageUp/PageDown and Left/Right step one record. The navigation handlers act only while
		/// command_Main is visible, so these keys do nothing during editing and challenges.
		/// </summary>
		private void frm_Main_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Home:
					this.command_Main_Record_First_Click(sender, e);
					break;
				case Keys.End:
					this.command_Main_Record_Last_Click(sender, e);
					break;
				case Keys.PageUp:
					this.command_Main_Record_Previous_Click(sender, e);
					break;
				case Keys.PageDown:
					this.command_Main_Record_Next_Click(sender, e);
					break;
				case Keys.Left:
					this.command_Main_Record_Previous_Click(sender, e);
					break;
				case Keys.Right:
					this.command_Main_Record_Next_Click(sender, e);
					break;
			}
		}

		/// <summary>
		/// Closes the current database, shows frm_DataManager in Data mode, then reopens a
		/// database. On Cancel it is the previous one, rebuilt from its file name without the
		/// extension (for example "Words.accdb" gives "Words"); otherwise it is the name in
		/// Globals.My.sOpenDB as it stands after the dialog. On success the name is saved, the
		/// saved key is cleared, the list is reloaded in the current sort and the first record is
		/// shown.
		/// </summary>
		private void mnu_Fichier_Données_Click(object sender, EventArgs e)
		{
			string fileName = Globals.My.myOleDB.GetFileName;
			Globals.My.myOleDB.CloseDB();
			Globals.My.frmMain.Text = Globals.My.App.Name;
			Globals.My.DataManagerType = Globals.My.ENUM_DataManager_Type.Data;
			DialogResult dialogResult;
			using (Form form = new frm_DataManager())
			{
				dialogResult = form.ShowDialog();
			}
			if (dialogResult == DialogResult.Cancel)
			{
				FileInfo fileInfo = new FileInfo(fileName);
				Globals.My.sOpenDB = fileInfo.Name.Replace(fileInfo.Extension, "");
			}
			// If this open does not succeed, the title keeps only the application name and the
			// list is not reloaded.
			cls_OLEDB.OpenDB_Status openDB_Status = Globals.My.myOleDB.OpenDB(Globals.My.App.Path("db"), Globals.My.sOpenDB + ".accdb", "");
			if (openDB_Status == cls_OLEDB.OpenDB_Status.Open)
			{
				Globals.My.frmMain.Text = Globals.My.App.Name + " - [" + Globals.My.myOleDB.GetSmallName + "]";
				Globals.My.Ini.WriteKey("Settings", "Open", Globals.My.sOpenDB);
				Globals.My.Ini.WriteKey("Settings", "Key", "");
				if (!Globals.My.myOleDB.Vocab_GetRecords_by_Langue(Globals.My.sDonnées_Langue, out cls_OLEDB.myVocabs))
				{
					Globals.My.App.MouseNormal();
					MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					Globals.My.iIndex_Données = 0;
					this.Affiche_Données(Globals.My.iIndex_Données);
				}
			}
		}

		/// <summary>
		/// Same sequence as mnu_Fichier_Données_Click, with frm_DataManager in Backup mode; the
		/// database is closed before the dialog and a reopen is attempted whatever the dialog
		/// returns.
		/// </summary>
		private void mnu_Fichier_Backup_Click(object sender, EventArgs e)
		{
			string fileName = Globals.My.myOleDB.GetFileName;
			Globals.My.myOleDB.CloseDB();
			Globals.My.frmMain.Text = Globals.My.App.Name;
			Globals.My.DataManagerType = Globals.My.ENUM_DataManager_Type.Backup;
			DialogResult dialogResult;
			using (Form form = new frm_DataManager())
			{
				dialogResult = form.ShowDialog();
			}
			if (dialogResult == DialogResult.Cancel)
			{
				FileInfo fileInfo = new FileInfo(fileName);
				Globals.My.sOpenDB = fileInfo.Name.Replace(fileInfo.Extension, "");
			}
			cls_OLEDB.OpenDB_Status openDB_Status = Globals.My.myOleDB.OpenDB(Globals.My.App.Path("db"), Globals.My.sOpenDB + ".accdb", "");
			if (openDB_Status == cls_OLEDB.OpenDB_Status.Open)
			{
				Globals.My.frmMain.Text = Globals.My.App.Name + " - [" + Globals.My.myOleDB.GetSmallName + "]";
				Globals.My.Ini.WriteKey("Settings", "Open", Globals.My.sOpenDB);
				Globals.My.Ini.WriteKey("Settings", "Key", "");
				if (!Globals.My.myOleDB.Vocab_GetRecords_by_Langue(Globals.My.sDonnées_Langue, out cls_OLEDB.myVocabs))
				{
					Globals.My.App.MouseNormal();
					MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					Globals.My.iIndex_Données = 0;
					this.Affiche_Données(Globals.My.iIndex_Données);
				}
			}
		}

		/// <summary>
		/// true means browsing: read-only boxes, a disabled mark box, an enabled menu_Main and an
		/// active command_Main. false means editing: editable, tab-reachable boxes with only
		/// command_Edit active. Each strip's Visible follows its Enabled, so the inactive strip is
		/// hidden; command_Challenge is not touched here.
		/// </summary>
		private void Données_LockText(bool this_Lock)
		{
			this.txt_FR.ReadOnly = this_Lock;
			this.txt_NL.ReadOnly = this_Lock;
			this.chk_Marque.Enabled = !this_Lock;
			this.txt_FR.TabStop = !this_Lock;
			this.txt_NL.TabStop = !this_Lock;
			this.menu_Main.Enabled = this_Lock;
			if (this_Lock)
			{
				this.txt_FR.BackColor = Color.White;
				this.txt_NL.BackColor = Color.White;
				this.command_Edit.Enabled = false;
				this.command_Main.Enabled = true;
				this.pic_Focus.Select();
			}
			else
			{
				this.txt_FR.BackColor = Color.White;
				this.txt_NL.BackColor = Color.White;
				this.command_Main.Enabled = false;
				this.command_Edit.Enabled = true;
			}
			this.command_Main.Visible = this.command_Main.Enabled;
			this.command_Edit.Visible = this.command_Edit.Enabled;
		}

		/// <summary>
		/// Enters edit mode with empty fields and an empty key, which command_Edit_Sauver treats as
		/// an insert. A provisional ChallengeID is made from a random double: commas are removed,
		/// the first character is dropped and the rest is cut to 10 characters. For example,
		/// "0,4271839506123" becomes "04271839506123", then "4271839506123", then "4271839506". The
		/// mark box starts from the AutoMarque option.
		/// </summary>
		private void mnu_Données_Ajouter_Click(object sender, EventArgs e)
		{
			this.Données_LockText(false);
			this.xpa_Données._Labels[0]._Text = "Ajout d'une nouvelle donnée";
			this.lbl_SystemKey.Text = "";
			this.lbl_ChallengeID.Text = Globals.My.rnd.NextDouble().ToString().Replace(",", "").Substring(1);
			if (this.lbl_ChallengeID.Text.Length > 10)
			{
				this.lbl_ChallengeID.Text = this.lbl_ChallengeID.Text.Substring(0, 10);
			}
			this.txt_FR.Text = "";
			this.txt_NL.Text = "";
			this.chk_Marque.Checked = Globals.My.Option_AutoMarque_New;
			// Focus goes to the FR box only when sorting by FR; NL and SystemKey sorting both
			// focus the NL box.
			if (Globals.My.sDonnées_Langue == "FR")
			{
				this.txt_FR.Focus();
			}
			else
			{
				this.txt_NL.Focus();
			}
		}

		/// <summary>
		/// Edit mode on the displayed record; lbl_SystemKey stays set, so Sauver updates instead of
		/// inserting.
		/// </summary>
		private void mnu_Données_Modifier_Click(object sender, EventArgs e)
		{
			this.Données_LockText(false);
			this.xpa_Données._Labels[0]._Text = "Modification de la donnée";
			if (Globals.My.sDonnées_Langue == "FR")
			{
				this.txt_FR.Focus();
			}
			else
			{
				this.txt_NL.Focus();
			}
		}

		/// <summary>
		/// Puts FR above NL by giving the FR label and box the smaller of the two Top values
		/// (designer labels at 83 and 174 give FR 83) and makes FR first in tab order. It stores FR
		/// as the sort key in memory and in the ini, re-sorts the in-memory list by _FR and moves
		/// the index to the shown key, so the same record stays on screen.
		/// </summary>
		private void mnu_Données_Trier_Langue_FR_Click(object sender, EventArgs e)
		{
			int top = this.lbl_FR.Top;
			int top2 = this.lbl_NL.Top;
			this.lbl_FR.Top = Math.Min(top, top2);
			this.lbl_NL.Top = Math.Max(top, top2);
			top = this.txt_FR.Top;
			top2 = this.txt_NL.Top;
			this.txt_FR.Top = Math.Min(top, top2);
			this.txt_NL.Top = Math.Max(top, top2);
			this.lbl_FR.TabIndex = 0;
			this.txt_FR.TabIndex = 1;
			this.lbl_NL.TabIndex = 2;
			this.txt_NL.TabIndex = 3;
			Globals.My.sDonnées_Langue = "FR";
			this.lbl_Date_Encodage.Visible = false;
			this.mnu_Données_Trier_Langue_FR.Checked = true;
			this.mnu_Données_Trier_Langue_NL.Checked = false;
			this.mnu_Données_Trier_Date_Encodage.Checked = false;
			Globals.My.Ini.WriteKey("Données", "Langue", Globals.My.sDonnées_Langue);
			string text = this.lbl_SystemKey.Text;
			if (cls_OLEDB.myVocabs != null)
			{
				cls_OLEDB.myVocabs = (from f in cls_OLEDB.myVocabs
				orderby f._FR
				select f).ToList<cls_OLEDB.Struct_Vocab>();
				Globals.My.iIndex_Données = Globals.My.myOleDB.Vocab_GetIndex_by_Key(text, cls_OLEDB.myVocabs);
				this.Affiche_Données(Globals.My.iIndex_Données);
			}
		}

		/// <summary>
		/// Mirror of the FR handler: NL takes the upper slot (boxes at 71 and 162 give NL 71),
		/// comes first in tab order, and the list is re-sorted by _NL.
		/// </summary>
		private void mnu_Données_Trier_Langue_NL_Click(object sender, EventArgs e)
		{
			int top = this.lbl_FR.Top;
			int top2 = this.lbl_NL.Top;
			this.lbl_NL.Top = Math.Min(top, top2);
			this.lbl_FR.Top = Math.Max(top, top2);
			top = this.txt_FR.Top;
			top2 = this.txt_NL.Top;
			this.txt_NL.Top = Math.Min(top, top2);
			this.txt_FR.Top = Math.Max(top, top2);
			this.lbl_NL.TabIndex = 0;
			this.txt_NL.TabIndex = 1;
			this.lbl_FR.TabIndex = 2;
			this.txt_FR.TabIndex = 3;
			Globals.My.sDonnées_Langue = "NL";
			this.lbl_Date_Encodage.Visible = false;
			this.mnu_Données_Trier_Langue_NL.Checked = true;
			this.mnu_Données_Trier_Langue_FR.Checked = false;
			this.mnu_Données_Trier_Date_Encodage.Checked = false;
			Globals.My.Ini.WriteKey("Données", "Langue", Globals.My.sDonnées_Langue);
			string text = this.lbl_SystemKey.Text;
			if (cls_OLEDB.myVocabs != null)
			{
				cls_OLEDB.myVocabs = (from f in cls_OLEDB.myVocabs
				orderby f._NL
				select f).ToList<cls_OLEDB.Struct_Vocab>();
				Globals.My.iIndex_Données = Globals.My.myOleDB.Vocab_GetIndex_by_Key(text, cls_OLEDB.myVocabs);
				this.Affiche_Données(Globals.My.iIndex_Données);
			}
		}

		/// <summary>
		/// Sorts by SystemKey and shows the encoding-date label; the panel layout and tab order
		/// stay as the previous language sort left them.
		/// </summary>
		private void mnu_Données_Trier_Date_Encodage_Click(object sender, EventArgs e)
		{
			Globals.My.sDonnées_Langue = "SystemKey";
			this.lbl_Date_Encodage.Visible = true;
			this.mnu_Données_Trier_Date_Encodage.Checked = true;
			this.mnu_Données_Trier_Langue_NL.Checked = false;
			this.mnu_Données_Trier_Langue_FR.Checked = false;
			Globals.My.Ini.WriteKey("Données", "Langue", Globals.My.sDonnées_Langue);
			string text = this.lbl_SystemKey.Text;
			if (cls_OLEDB.myVocabs != null)
			{
				cls_OLEDB.myVocabs = (from f in cls_OLEDB.myVocabs
				orderby f._SystemKey
				select f).ToList<cls_OLEDB.Struct_Vocab>();
				Globals.My.iIndex_Données = Globals.My.myOleDB.Vocab_GetIndex_by_Key(text, cls_OLEDB.myVocabs);
				this.Affiche_Données(Globals.My.iIndex_Données);
			}
		}

		private void mnu_Fichier_Quitter_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Copies the trimmed texts and the mark ("1" or "0") into the shared cls_OLEDB.myVocab. It
		/// inserts when lbl_SystemKey is blank and updates otherwise. An insert gets a fresh key
		/// from cls_SystemKey.NewKey and, with AutoChallenge on, a new ChallengeID built as in
		/// mnu_Données_Ajouter_Click. On failure the form stays in edit mode with the input kept.
		/// On success it returns to browsing, and Affiche_Données(-1) reloads the list and finds
		/// the record through the key now in lbl_SystemKey.
		/// </summary>
		private void command_Edit_Sauver_Click(object sender, EventArgs e)
		{
			Globals.My.App.MouseBuzy();
			cls_OLEDB.myVocab._FR = this.txt_FR.Text.Trim();
			cls_OLEDB.myVocab._NL = this.txt_NL.Text.Trim();
			if (this.chk_Marque.Checked)
			{
				cls_OLEDB.myVocab._Checked = "1";
			}
			else
			{
				cls_OLEDB.myVocab._Checked = "0";
			}
			if (string.IsNullOrWhiteSpace(this.lbl_SystemKey.Text))
			{
				this.lbl_SystemKey.Text = cls_SystemKey.NewKey();
				if (Globals.My.Option_AutoChallenge_New)
				{
					this.lbl_ChallengeID.Text = Globals.My.rnd.NextDouble().ToString().Replace(",", "").Substring(1);
					if (this.lbl_ChallengeID.Text.Length > 10)
					{
						this.lbl_ChallengeID.Text = this.lbl_ChallengeID.Text.Substring(0, 10);
					}
				}
				cls_OLEDB.myVocab._SystemKey = this.lbl_SystemKey.Text;
				cls_OLEDB.myVocab._ChallengeID = this.lbl_ChallengeID.Text;
				if (!Globals.My.myOleDB.Vocab_AddRecord(cls_OLEDB.myVocab))
				{
					Globals.My.App.MouseNormal();
					MessageBox.Show("Une erreur est survenue lors de l'ajout des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
			}
			else
			{
				cls_OLEDB.myVocab._SystemKey = this.lbl_SystemKey.Text;
				cls_OLEDB.myVocab._ChallengeID = this.lbl_ChallengeID.Text;
				if (!Globals.My.myOleDB.Vocab_UpdateRecord(cls_OLEDB.myVocab))
				{
					Globals.My.App.MouseNormal();
					MessageBox.Show("Une erreur est survenue lors de la modification des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
			}
			this.Données_LockText(true);
			Globals.My.App.MouseNormal();
			this.Affiche_Données(-1);
		}

		/// <summary>
		/// Leaves edit mode without writing. Putting back the key saved at the last display lets
		/// Affiche_Données(-1) reload the list and return to the record shown before editing, also
		/// after an add has cleared the key.
		/// </summary>
		private void command_Edit_Annuler_Click(object sender, EventArgs e)
		{
			this.Données_LockText(true);
			Globals.My.App.MouseNormal();
			this.lbl_SystemKey.Text = this.lbl_SystemKey_Save.Text;
			this.Affiche_Données(-1);
		}

		/// <summary>
		/// Central display routine: an index of 0 or more is used as given, while -1 reloads the
		/// list from the database in the current sort and locates the record by the key in
		/// lbl_SystemKey. The fields are cleared first, so they stay empty when no list is loaded.
		/// Then the record's texts, key, ChallengeID and mark are shown, and Tag keeps the shown
		/// texts.
		/// </summary>
		private void Affiche_Données(int index)
		{
			this.xpa_Données._Labels[0]._Text = "";
			// Menus that need data are enabled only while the database status is Open.
			this.mnu_Challenge.Enabled = (Globals.My.myOleDB.StatusDB == cls_OLEDB.OpenDB_Status.Open);
			this.mnu_Données.Enabled = (Globals.My.myOleDB.StatusDB == cls_OLEDB.OpenDB_Status.Open);
			this.mnu_Recherche.Enabled = (Globals.My.myOleDB.StatusDB == cls_OLEDB.OpenDB_Status.Open);
			this.mnu_Options.Enabled = (Globals.My.myOleDB.StatusDB == cls_OLEDB.OpenDB_Status.Open);
			this.mnu_Fichier_Exporter.Enabled = (Globals.My.myOleDB.StatusDB == cls_OLEDB.OpenDB_Status.Open);
			this.mnu_Fichier_Importer.Enabled = (Globals.My.myOleDB.StatusDB == cls_OLEDB.OpenDB_Status.Open);
			if (index > -1)
			{
				Globals.My.iIndex_Données = index;
			}
			else
			{
				string text = this.lbl_SystemKey.Text;
				if (!Globals.My.myOleDB.Vocab_GetRecords_by_Langue(Globals.My.sDonnées_Langue, out cls_OLEDB.myVocabs))
				{
					Globals.My.App.MouseNormal();
					MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				Globals.My.iIndex_Données = Globals.My.myOleDB.Vocab_GetIndex_by_Key(text, cls_OLEDB.myVocabs);
			}
			// flag needs an open database, a loaded list and an index inside it. For example, with
			// 5 records at index 4, First and Previous are enabled, Next and Last are disabled,
			// and the counter reads "5 / 5".
			bool flag = Globals.My.myOleDB.StatusDB == cls_OLEDB.OpenDB_Status.Open && cls_OLEDB.myVocabs != null && Globals.My.iIndex_Données < cls_OLEDB.myVocabs.Count;
			this.command_Main_Record_First.Enabled = (flag && Globals.My.iIndex_Données > 0);
			this.command_Main_Record_Previous.Enabled = (flag && Globals.My.iIndex_Données > 0);
			this.command_Main_Record_Next.Enabled = (flag && Globals.My.iIndex_Données < cls_OLEDB.myVocabs.Count - 1);
			this.command_Main_Record_Last.Enabled = (flag && Globals.My.iIndex_Données < cls_OLEDB.myVocabs.Count - 1);
			this.txt_FR.Text = "";
			this.txt_NL.Text = "";
			// Clearing lbl_SystemKey raises its TextChanged, which passes the empty key to
			// notifySystemKey before the new key is set.
			this.lbl_SystemKey.Text = "";
			this.lbl_ChallengeID.Text = "";
			this.chk_Marque.Checked = false;
			this.txt_FR.Tag = this.txt_FR.Text;
			this.txt_NL.Tag = this.txt_NL.Text;
			this.command_Main_lbl_Info.Text = "0";
			this.pic_Focus.Select();
			if (cls_OLEDB.myVocabs != null)
			{
				this.txt_FR.Text = cls_OLEDB.myVocabs[Globals.My.iIndex_Données]._FR;
				this.txt_NL.Text = cls_OLEDB.myVocabs[Globals.My.iIndex_Données]._NL;
				this.lbl_SystemKey.Text = cls_OLEDB.myVocabs[Globals.My.iIndex_Données]._SystemKey;
				this.lbl_ChallengeID.Text = cls_OLEDB.myVocabs[Globals.My.iIndex_Données]._ChallengeID;
				this.chk_Marque.Checked = (cls_OLEDB.myVocabs[Globals.My.iIndex_Données]._Checked == "1");
				this.txt_FR.Tag = this.txt_FR.Text;
				this.txt_NL.Tag = this.txt_NL.Text;
				// This saved copy is what command_Edit_Annuler_Click restores; the key is also
				// written to Settings/Key so the next start returns to this record.
				this.lbl_SystemKey_Save.Text = this.lbl_SystemKey.Text;
				Globals.My.Ini.WriteKey("Settings", "Key", this.lbl_SystemKey.Text);
				this.command_Main_lbl_Info.Text = (Globals.My.iIndex_Données + 1).ToString() + " / " + cls_OLEDB.myVocabs.Count.ToString();
			}
		}

		/// <summary>
		/// Shows the challenge entry at index, with both texts when this_ShowAll is true. Otherwise
		/// one side is blanked according to Globals.My.sChallenge_Langue: FR clears NL, NL clears
		/// FR, and "??" reads the second character of the ChallengeID as a digit, clearing NL when
		/// it is even and FR when it is odd. For example, "4271839506" has '2' at position 1, so NL
		/// is hidden. Tag is set before the blanking, so it holds both full texts.
		/// </summary>
		private void Affiche_Challenge(int index, bool this_ShowAll)
		{
			this.command_Challenge_Next.Enabled = (cls_OLEDB.myVocabs_Challenge != null && Globals.My.iIndex_Challenge < cls_OLEDB.myVocabs_Challenge.Count);
			Globals.My.iIndex_Challenge = index;
			this.txt_FR.Text = "";
			this.txt_NL.Text = "";
			this.lbl_SystemKey.Text = "";
			this.lbl_ChallengeID.Text = "";
			this.chk_Marque.Checked = false;
			this.txt_FR.Tag = this.txt_FR.Text;
			this.txt_NL.Tag = this.txt_NL.Text;
			if (cls_OLEDB.myVocabs_Challenge != null)
			{
				this.lbl_SystemKey.Text = cls_OLEDB.myVocabs_Challenge[Globals.My.iIndex_Challenge]._SystemKey;
				this.lbl_ChallengeID.Text = cls_OLEDB.myVocabs_Challenge[Globals.My.iIndex_Challenge]._ChallengeID;
				this.chk_Marque.Checked = (cls_OLEDB.myVocabs_Challenge[Globals.My.iIndex_Challenge]._Checked == "1");
				this.txt_FR.Text = cls_OLEDB.myVocabs_Challenge[Globals.My.iIndex_Challenge]._FR;
				this.txt_NL.Text = cls_OLEDB.myVocabs_Challenge[Globals.My.iIndex_Challenge]._NL;
				this.txt_FR.Tag = this.txt_FR.Text;
				this.txt_NL.Tag = this.txt_NL.Text;
				if (!this_ShowAll)
				{
					switch (Globals.My.sChallenge_Langue)
					{
						case "FR":
							this.txt_NL.Text = "";
							break;
						case "NL":
							this.txt_FR.Text = "";
							break;
						case "??":
							int num = Convert.ToInt16(this.lbl_ChallengeID.Text.Substring(1, 1));
							if (num % 2 == 0)
							{
								this.txt_NL.Text = "";
							}
							else
							{
								this.txt_FR.Text = "";
							}
							break;
					}
				}
				this.command_Challenge_lbl_Info.Text = (Globals.My.iIndex_Challenge + 1).ToString() + " / " + cls_OLEDB.myVocabs_Challenge.Count.ToString();
			}
		}

		/// <summary>
		/// Each navigation handler acts only while command_Main is visible, which frm_Main_KeyDown
		/// relies on when it calls these handlers for keys.
		/// </summary>
		private void command_Main_Record_First_Click(object sender, EventArgs e)
		{
			if (this.command_Main.Visible)
			{
				Globals.My.iIndex_Données = 0;
				this.Affiche_Données(Globals.My.iIndex_Données);
			}
		}

		/// <summary>
		/// Stays on the first record instead of going below 0.
		/// </summary>
		private void command_Main_Record_Previous_Click(object sender, EventArgs e)
		{
			if (this.command_Main.Visible)
			{
				if (Globals.My.iIndex_Données > 0)
				{
					Globals.My.iIndex_Données--;
				}
				this.Affiche_Données(Globals.My.iIndex_Données);
			}
		}

		/// <summary>
		/// Stays on the last record; with no list loaded, the index is left unchanged.
		/// </summary>
		private void command_Main_Record_Next_Click(object sender, EventArgs e)
		{
			if (this.command_Main.Visible)
			{
				if (cls_OLEDB.myVocabs != null && Globals.My.iIndex_Données < cls_OLEDB.myVocabs.Count - 1)
				{
					Globals.My.iIndex_Données++;
				}
				this.Affiche_Données(Globals.My.iIndex_Données);
			}
		}

		private void command_Main_Record_Last_Click(object sender, EventArgs e)
		{
			// Requires a loaded list, since the index is taken from its Count.
			if (this.command_Main.Visible && cls_OLEDB.myVocabs != null)
			{
				Globals.My.iIndex_Données = cls_OLEDB.myVocabs.Count - 1;
				this.Affiche_Données(Globals.My.iIndex_Données);
			}
		}

		private void mnu_Version_About_Click(object sender, EventArgs e)
		{
			using (Form form = new frm_About())
			{
				form.ShowDialog();
			}
		}

		/// <summary>
		/// After confirmation (No is the default button), picks the record to show next before
		/// deleting: the following one if there is one, else the previous one, else none. For
		/// example, with 3 records at index 2 the key at index 1 is kept. Only _SystemKey of
		/// myVocab is set for the delete; afterwards the list is reloaded and the kept key is
		/// located again.
		/// </summary>
		private void mnu_Données_Supprimer_Click(object sender, EventArgs e)
		{
			DialogResult dialogResult = MessageBox.Show("Voulez-vous supprimer cette donnée ?", Globals.My.App.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if (dialogResult != DialogResult.No)
			{
				cls_OLEDB.myVocab._SystemKey = this.lbl_SystemKey.Text;
				string keyValue = "";
				if (Globals.My.iIndex_Données < cls_OLEDB.myVocabs.Count - 1)
				{
					keyValue = cls_OLEDB.myVocabs[Globals.My.iIndex_Données + 1]._SystemKey;
				}
				else
				{
					if (Globals.My.iIndex_Données > 0)
					{
						keyValue = cls_OLEDB.myVocabs[Globals.My.iIndex_Données - 1]._SystemKey;
					}
				}
				if (!Globals.My.myOleDB.Vocab_DeleteRecord(cls_OLEDB.myVocab))
				{
					Globals.My.App.MouseNormal();
					MessageBox.Show("Une erreur est survenue lors de la suppression de la donnée.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					if (!Globals.My.myOleDB.Vocab_GetRecords_by_Langue(Globals.My.sDonnées_Langue, out cls_OLEDB.myVocabs))
					{
						Globals.My.App.MouseNormal();
						MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					else
					{
						Globals.My.iIndex_Données = Globals.My.myOleDB.Vocab_GetIndex_by_Key(keyValue, cls_OLEDB.myVocabs);
						this.Affiche_Données(Globals.My.iIndex_Données);
					}
				}
			}
		}

		/// <summary>
		/// After confirmation, sets sChallenge_Type to NEW, shows frm_Challenge, and then starts
		/// the challenge through mnu_Challenge_Continuer_Click.
		/// </summary>
		private void mnu_Challenge_Nouveau_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Voulez-vous commencer un nouveau challenge ?", Globals.My.App.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.No)
			{
				Globals.My.sChallenge_Type = "NEW";
				using (Form form = new frm_Challenge())
				{
					form.ShowDialog();
				}
				this.mnu_Challenge_Continuer_Click(sender, e);
			}
		}

		/// <summary>
		/// Date-based variant: NEW-DATE is set first, and frm_Challenge and the challenge start
		/// only when frm_Filtre_Date is not cancelled. For this type, Challenge_Start drops entries
		/// whose ChallengeID is exactly "-1".
		/// </summary>
		private void mnu_Challenge_Nouveau_Date_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Voulez-vous commencer un nouveau challenge ?", Globals.My.App.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.No)
			{
				Globals.My.sChallenge_Type = "NEW-DATE";
				DialogResult dialogResult;
				using (Form form = new frm_Filtre_Date())
				{
					dialogResult = form.ShowDialog();
				}
				if (dialogResult != DialogResult.Cancel)
				{
					using (Form form2 = new frm_Challenge())
					{
						form2.ShowDialog();
					}
					this.mnu_Challenge_Continuer_Click(sender, e);
				}
			}
		}

		private void mnu_Challenge_Continuer_Click(object sender, EventArgs e)
		{
			this.Challenge_Start();
		}

		/// <summary>
		/// Leaves challenge mode: hides and disables the challenge strip, re-enables menu_Main and
		/// shows command_Main. It resets the strip so Réponse is shown and Next is hidden for the
		/// next run. The record is redisplayed only once bFormPainted is set.
		/// </summary>
		private void Challenge_Stop()
		{
			this.command_Challenge.Visible = false;
			this.command_Challenge.Enabled = this.command_Challenge.Visible;
			this.menu_Main.Enabled = true;
			this.command_Main.Visible = true;
			this.command_Challenge_Next.Visible = false;
			this.command_Challenge_Réponse.Visible = true;
			this.xpa_Données._Labels[0]._Text = "";
			if (Globals.My.bFormPainted)
			{
				this.Affiche_Données(Globals.My.iIndex_Données);
			}
		}

		/// <summary>
		/// Loads the challenge list: marked records when Globals.My.bChallenge_MarqueOnly is set,
		/// else all records through an empty language argument. The list is ordered by ChallengeID
		/// as strings, and the first entry whose ID does not start with "-" is shown, so a
		/// continued challenge resumes after the answered entries. If every ID starts with "-",
		/// index 0 is shown.
		/// </summary>
		private void Challenge_Start()
		{
			if (Globals.My.bChallenge_MarqueOnly)
			{
				if (!Globals.My.myOleDB.Vocab_GetRecords_by_Marque(out cls_OLEDB.myVocabs_Challenge))
				{
					Globals.My.App.MouseNormal();
					MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
			}
			else
			{
				if (!Globals.My.myOleDB.Vocab_GetRecords_by_Langue("", out cls_OLEDB.myVocabs_Challenge))
				{
					Globals.My.App.MouseNormal();
					MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				if (Globals.My.sChallenge_Type == "NEW-DATE")
				{
					cls_OLEDB.myVocabs_Challenge = (from f in cls_OLEDB.myVocabs_Challenge
					where f._ChallengeID != "-1"
					select f).ToList<cls_OLEDB.Struct_Vocab>();
				}
			}
			// A null list counts as no data, and the form stays in browsing mode.
			if (cls_OLEDB.myVocabs_Challenge == null)
			{
				MessageBox.Show("Il n'y a aucune donnée pour le challenge.", "Oups !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				cls_OLEDB.myVocabs_Challenge = (from f in cls_OLEDB.myVocabs_Challenge
				orderby f._ChallengeID
				select f).ToList<cls_OLEDB.Struct_Vocab>();
				this.xpa_Données._Labels[0]._Text = "Challenge !";
				// Disabling menu_Main here also makes frm_Main_FormClosing refuse to close the
				// form until Challenge_Stop runs.
				this.menu_Main.Enabled = false;
				this.command_Main.Visible = false;
				this.command_Challenge.Visible = true;
				this.command_Challenge.Enabled = this.command_Challenge.Visible;
				this.command_Challenge_Next.Enabled = true;
				Globals.My.iIndex_Challenge = 0;
				int num = 0;
				int count = cls_OLEDB.myVocabs_Challenge.Count;
				while (num < count)
				{
					if (!cls_OLEDB.myVocabs_Challenge[num]._ChallengeID.StartsWith("-"))
					{
						Globals.My.iIndex_Challenge = num;
						break;
					}
					num++;
				}
				this.Affiche_Challenge(Globals.My.iIndex_Challenge, false);
			}
		}

		private void command_Challenge_Stop_Click(object sender, EventArgs e)
		{
			this.Challenge_Stop();
		}

		/// <summary>
		/// Reveals both texts of the current entry and swaps the Réponse item for Next.
		/// </summary>
		private void command_Challenge_Show_Click(object sender, EventArgs e)
		{
			this.Affiche_Challenge(Globals.My.iIndex_Challenge, true);
			this.command_Challenge_Réponse.Visible = false;
			this.command_Challenge_Next.Visible = true;
			this.pic_Focus.Select();
		}

		/// <summary>
		/// Stores the current entry as answered. myVocab is rebuilt from the key label, the full
		/// texts kept in Tag and the mark, and the ChallengeID gets exactly one leading '-' (both
		/// "4271839506" and "-4271839506" become "-4271839506"). After a successful update the list
		/// entry is replaced and the next entry is shown half hidden; at the last entry Next is
		/// disabled and the display stays.
		/// </summary>
		private void command_Challenge_Next_Click(object sender, EventArgs e)
		{
			cls_OLEDB.myVocab._SystemKey = this.lbl_SystemKey.Text;
			cls_OLEDB.myVocab._FR = this.txt_FR.Tag.ToString();
			cls_OLEDB.myVocab._NL = this.txt_NL.Tag.ToString();
			cls_OLEDB.myVocab._ChallengeID = "-" + this.lbl_ChallengeID.Text.TrimStart('-');
			if (this.chk_Marque.Checked)
			{
				cls_OLEDB.myVocab._Checked = "1";
			}
			else
			{
				cls_OLEDB.myVocab._Checked = "0";
			}
			this.pic_Focus.Select();
			if (!Globals.My.myOleDB.Vocab_UpdateRecord(cls_OLEDB.myVocab))
			{
				Globals.My.App.MouseNormal();
				MessageBox.Show("Une erreur est survenue lors de la modification des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				cls_OLEDB.myVocabs_Challenge[Globals.My.iIndex_Challenge] = cls_OLEDB.myVocab;
				if (Globals.My.iIndex_Challenge < cls_OLEDB.myVocabs_Challenge.Count - 1)
				{
					Globals.My.iIndex_Challenge++;
					this.Affiche_Challenge(Globals.My.iIndex_Challenge, false);
					this.command_Challenge_Next.Visible = false;
					this.command_Challenge_Réponse.Visible = true;
				}
				else
				{
					this.command_Challenge_Next.Enabled = false;
				}
			}
		}

		/// <summary>
		/// The three language handlers keep exactly one item checked and store the choice under
		/// Challenge/Langue; "??" is the value Affiche_Challenge treats as random.
		/// </summary>
		private void mnu_Challenge_Langue_FR_Click(object sender, EventArgs e)
		{
			this.mnu_Challenge_Langue_FR.Checked = true;
			this.mnu_Challenge_Langue_NL.Checked = false;
			this.mnu_Challenge_Langue_Aléatoire.Checked = false;
			Globals.My.sChallenge_Langue = "FR";
			Globals.My.Ini.WriteKey("Challenge", "Langue", Globals.My.sChallenge_Langue);
		}

		private void mnu_Challenge_Langue_NL_Click(object sender, EventArgs e)
		{
			this.mnu_Challenge_Langue_FR.Checked = false;
			this.mnu_Challenge_Langue_NL.Checked = true;
			this.mnu_Challenge_Langue_Aléatoire.Checked = false;
			Globals.My.sChallenge_Langue = "NL";
			Globals.My.Ini.WriteKey("Challenge", "Langue", Globals.My.sChallenge_Langue);
		}

		private void mnu_Challenge_Langue_Aléatoire_Click(object sender, EventArgs e)
		{
			this.mnu_Challenge_Langue_FR.Checked = false;
			this.mnu_Challenge_Langue_NL.Checked = false;
			this.mnu_Challenge_Langue_Aléatoire.Checked = true;
			Globals.My.sChallenge_Langue = "??";
			Globals.My.Ini.WriteKey("Challenge", "Langue", Globals.My.sChallenge_Langue);
		}

		/// <summary>
		/// Marks the current challenge entry in the database and keeps its ChallengeID unchanged.
		/// The texts come from Tag because one box may be blanked. The entry is then copied out of
		/// myVocabs_Challenge, given _Checked "1" and stored back, so the in-memory list matches
		/// the database.
		/// </summary>
		private void command_Challenge_Marquer_Click(object sender, EventArgs e)
		{
			cls_OLEDB.myVocab._SystemKey = this.lbl_SystemKey.Text;
			cls_OLEDB.myVocab._FR = this.txt_FR.Tag.ToString();
			cls_OLEDB.myVocab._NL = this.txt_NL.Tag.ToString();
			cls_OLEDB.myVocab._ChallengeID = this.lbl_ChallengeID.Text;
			cls_OLEDB.myVocab._Checked = "1";
			if (!Globals.My.myOleDB.Vocab_UpdateRecord(cls_OLEDB.myVocab))
			{
				Globals.My.App.MouseNormal();
				MessageBox.Show("Une erreur est survenue lors de la modification des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				cls_OLEDB.Struct_Vocab struct_Vocab = cls_OLEDB.myVocabs_Challenge[Globals.My.iIndex_Challenge];
				struct_Vocab._Checked = "1";
				cls_OLEDB.myVocabs_Challenge[Globals.My.iIndex_Challenge] = struct_Vocab;
				this.chk_Marque.Checked = true;
			}
		}

		private void mnu_Version_CheckUpdate_Click(object sender, EventArgs e)
		{
			using (Form form = new frm_Update())
			{
				form.ShowDialog();
			}
		}

		private void mnu_Recherche_FR_Click(object sender, EventArgs e)
		{
			this.Recherche_Mot("FR");
		}

		private void mnu_Recherche_NL_Click(object sender, EventArgs e)
		{
			this.Recherche_Mot("NL");
		}

		/// <summary>
		/// Asks for a search word; Globals.My.sFind_Mot is passed by ref, so the last word is
		/// offered again. Cancel leaves the search state as it was. Otherwise the find-next item is
		/// hidden, and for a non-blank word it is relabelled, shown, and the search starts at the
		/// record after the current one.
		/// </summary>
		private void Recherche_Mot(string this_Langue)
		{
			Globals.My.sFind_Langue = this_Langue;
			string this_Message = this_Langue + " :";
			DialogResult dialogResult = cls_InputBox.InputBox(Globals.My.frmMain.Font, "Recherche", this_Message, ref Globals.My.sFind_Mot, false, null, "OK", "Cancel");
			if (dialogResult != DialogResult.Cancel)
			{
				this.command_Main_FindNext.Visible = false;
				if (!string.IsNullOrWhiteSpace(Globals.My.sFind_Mot))
				{
					this.command_Main_FindNext.Text = string.Concat(new string[]
					{
						"( ",
						this_Langue,
						" ? )  ",
						Globals.My.sFind_Mot
					});
					this.command_Main_FindNext.Visible = true;
					this.Recherche_Mot_i(Globals.My.iIndex_Données + 1, this_Langue);
				}
			}
		}

		/// <summary>
		/// Scans forward from this_StartIndex, comparing upper-cased text, so a match is a
		/// case-insensitive substring of the chosen language column; for example "aBc" matches
		/// "xABCx". The first match becomes the current record. If nothing is found, the user may
		/// restart from index 0, which calls this method again.
		/// </summary>
		private void Recherche_Mot_i(int this_StartIndex, string this_Langue)
		{
			string text = "";
			string left = Globals.My.sFind_Mot.ToUpper();
			bool flag = false;
			int num = this_StartIndex;
			int count = (cls_OLEDB.myVocabs == null) ? 0 : cls_OLEDB.myVocabs.Count;
			while (num < count)
			{
				if (this_Langue == "FR")
				{
					text = cls_OLEDB.myVocabs[num]._FR;
				}
				else
				{
					text = cls_OLEDB.myVocabs[num]._NL;
				}
				if (text.ToUpper().Contains(left))
				{
					Globals.My.iIndex_Données = num;
					this.Affiche_Données(Globals.My.iIndex_Données);
					flag = true;
					break;
				}
				num++;
			}
			if (!flag)
			{
				DialogResult dialogResult = MessageBox.Show("Cette recherche n'a rien donné.\n\nVoulez-vous recommencer depuis le début ?", Globals.My.App.Name, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dialogResult != DialogResult.Cancel)
				{
					this.Recherche_Mot_i(0, this_Langue);
				}
			}
		}

		/// <summary>
		/// Continues the last search from the record after the current one, in the language stored
		/// by Recherche_Mot.
		/// </summary>
		private void command_Main_FindNext_Click(object sender, EventArgs e)
		{
			this.Recherche_Mot_i(Globals.My.iIndex_Données + 1, Globals.My.sFind_Langue);
		}

		/// <summary>
		/// This toggle is kept in memory only; unlike the Options items, it is not written to the
		/// ini file.
		/// </summary>
		private void mnu_Challenge_MarqueOnly_Click(object sender, EventArgs e)
		{
			this.mnu_Challenge_MarqueOnly.Checked = !this.mnu_Challenge_MarqueOnly.Checked;
			Globals.My.bChallenge_MarqueOnly = this.mnu_Challenge_MarqueOnly.Checked;
		}

		/// <summary>
		/// Toggles the option and stores it as "1" or "0" under Options/AutoMarqueNew, the form
		/// frm_Main_Load reads back.
		/// </summary>
		private void mnu_Options_AutoMarque_Click(object sender, EventArgs e)
		{
			this.mnu_Options_AutoMarque.Checked = !this.mnu_Options_AutoMarque.Checked;
			Globals.My.Option_AutoMarque_New = this.mnu_Options_AutoMarque.Checked;
			Globals.My.Ini.WriteKey("Options", "AutoMarqueNew", Globals.My.Option_AutoMarque_New ? "1" : "0");
		}

		private void mnu_Options_AutoChallenge_Click(object sender, EventArgs e)
		{
			this.mnu_Options_AutoChallenge.Checked = !this.mnu_Options_AutoChallenge.Checked;
			Globals.My.Option_AutoChallenge_New = this.mnu_Options_AutoChallenge.Checked;
			Globals.My.Ini.WriteKey("Options", "AutoChallengeNew", Globals.My.Option_AutoChallenge_New ? "1" : "0");
		}

		private void mnu_Fichier_Exporter_XLS_Click(object sender, EventArgs e)
		{
			DialogResult dialogResult;
			using (Form form = new frm_Export_XLS())
			{
				dialogResult = form.ShowDialog();
			}
			// The export runs only when the options dialog returns OK.
			if (dialogResult == DialogResult.OK)
			{
				Run_Excel.Export_Xls();
			}
		}

		private void mnu_Fichier_Exporter_Folder_Click(object sender, EventArgs e)
		{
			Globals.My.App.RunCommand(Globals.My.App.Path("xls"), "", "", ProcessWindowStyle.Normal, true, true);
		}

		/// <summary>
		/// The clicked item's text is the file name added by the Opening handler; after the import
		/// the list is reloaded in the current sort and the first record is shown.
		/// </summary>
		private void mnu_Fichier_Importer_subItem_Click(object sender, EventArgs e)
		{
			string fileName = "";
			ToolStripItem toolStripItem = (ToolStripItem)sender;
			fileName = toolStripItem.Text;
			DialogResult dialogResult = MessageBox.Show("Voulez-vous importer ce fichier ?\n\n> " + fileName + " <", "Attention !", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			if (dialogResult != DialogResult.No)
			{
				Run_Excel.Import_Xls(fileName);
				if (!Globals.My.myOleDB.Vocab_GetRecords_by_Langue(Globals.My.sDonnées_Langue, out cls_OLEDB.myVocabs))
				{
					Globals.My.App.MouseNormal();
					MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					Globals.My.iIndex_Données = 0;
					this.Affiche_Données(Globals.My.iIndex_Données);
				}
			}
		}

		private void mnu_Recherche_Suivant_Click(object sender, EventArgs e)
		{
			// F3 continues only while a search is active, shown by the visible find-next item.
			if (this.command_Main_FindNext.Visible)
			{
				this.command_Main_FindNext_Click(sender, e);
			}
		}

		/// <summary>
		/// Gives every record a new key by deleting it and adding it back with a key from
		/// cls_SystemKey.NewKey, using myVocabs_Challenge as the working list. A failed delete or
		/// add is reported and the loop goes on to the next record; the displayed list is not
		/// reloaded.
		/// </summary>
		private void NewSystemKey_Click(object sender, EventArgs e)
		{
			if (!Globals.My.myOleDB.Vocab_GetRecords_by_Langue("", out cls_OLEDB.myVocabs_Challenge))
			{
				Globals.My.App.MouseNormal();
				MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				int num = 0;
				int count = cls_OLEDB.myVocabs_Challenge.Count;
				while (num < count)
				{
					cls_OLEDB.Struct_Vocab struct_Vocab = cls_OLEDB.myVocabs_Challenge[num];
					if (!Globals.My.myOleDB.Vocab_DeleteRecord(struct_Vocab))
					{
						Globals.My.App.MouseNormal();
						MessageBox.Show("Une erreur est survenue lors de la suppression des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					struct_Vocab._SystemKey = cls_SystemKey.NewKey();
					if (!Globals.My.myOleDB.Vocab_AddRecord(struct_Vocab))
					{
						Globals.My.App.MouseNormal();
						MessageBox.Show("Une erreur est survenue lors de la modification des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					num++;
				}
				MessageBox.Show("Ok", ":-)", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Clears the mark on each marked record and stops at the first failed update. It then
		/// reloads the display list in the current sort and shows the same index again.
		/// </summary>
		private void mnu_Marques_Effacer_tout_Click(object sender, EventArgs e)
		{
			Globals.My.App.MouseBuzy();
			if (!Globals.My.myOleDB.Vocab_GetRecords_by_Marque(out cls_OLEDB.myVocabs_Marque))
			{
				Globals.My.App.MouseNormal();
				MessageBox.Show("Une erreur est survenue lors de la lecture des données marquées.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				// A null list means no marked records, so the loop is skipped and only the reload
				// runs.
				if (cls_OLEDB.myVocabs_Marque != null)
				{
					int num = 0;
					int count = cls_OLEDB.myVocabs_Marque.Count;
					while (num < count)
					{
						cls_OLEDB.Struct_Vocab struct_Vocab = cls_OLEDB.myVocabs_Marque[num];
						struct_Vocab._Checked = "0";
						if (!Globals.My.myOleDB.Vocab_UpdateRecord(struct_Vocab))
						{
							Globals.My.App.MouseNormal();
							MessageBox.Show("Une erreur est survenue lors de la modification des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							return;
						}
						num++;
					}
				}
				if (!Globals.My.myOleDB.Vocab_GetRecords_by_Langue(Globals.My.sDonnées_Langue, out cls_OLEDB.myVocabs))
				{
					Globals.My.App.MouseNormal();
					MessageBox.Show("Une erreur est survenue lors de la lecture des données.", "Zut, ça ne marche pas !", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else
				{
					Globals.My.App.MouseNormal();
					this.Affiche_Données(Globals.My.iIndex_Données);
					MessageBox.Show("Les marques ont été supprimées.", "Bingo !", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
		}

		/// <summary>
		/// Only shows frm_Filtre_Date; InitializeComponent hides this menu item.
		/// </summary>
		private void mnu_Marques_Ajouter_Date_Click(object sender, EventArgs e)
		{
			using (Form form = new frm_Filtre_Date())
			{
				form.ShowDialog();
			}
		}

		/// <summary>
		/// The NL box gets a vertical scroll bar only while txt_NL_TextChanged reports a line break
		/// in its text.
		/// </summary>
		private void notifyNewLineNL_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (Globals.My.notifyNewLineNL.Value)
			{
				this.txt_NL.ScrollBars = ScrollBars.Vertical;
			}
			else
			{
				this.txt_NL.ScrollBars = ScrollBars.None;
			}
		}

		private void notifyNewLineFR_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (Globals.My.notifyNewLineFR.Value)
			{
				this.txt_FR.ScrollBars = ScrollBars.Vertical;
			}
			else
			{
				this.txt_FR.ScrollBars = ScrollBars.None;
			}
		}

		/// <summary>
		/// Rebuilds the encoding-date label from the key's leading characters: positions 6-7, 4-5
		/// and 0-3 are joined with '/', and 9-10, 11-12 and 13-14 with ':', skipping position 8. A
		/// key shorter than 15 characters makes Substring throw, and the label then shows "?". A
		/// blank key leaves the label empty.
		/// </summary>
		private void notifySystemKey_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.lbl_Date_Encodage.Text = "";
			if (!string.IsNullOrWhiteSpace(Globals.My.notifySystemKey.Value))
			{
				string value = Globals.My.notifySystemKey.Value;
				try
				{
					this.lbl_Date_Encodage.Text = string.Concat(new string[]
					{
						value.Substring(6, 2),
						"/",
						value.Substring(4, 2),
						"/",
						value.Substring(0, 4),
						" ",
						value.Substring(9, 2),
						":",
						value.Substring(11, 2),
						":",
						value.Substring(13, 2)
					});
				}
				catch (Exception)
				{
					this.lbl_Date_Encodage.Text = "?";
				}
			}
		}

		/// <summary>
		/// Reports whether the text holds a line break after its first character; a break at index
		/// 0 is not counted.
		/// </summary>
		private void txt_FR_TextChanged(object sender, EventArgs e)
		{
			Globals.My.notifyNewLineFR.Value = (this.txt_FR.Text.IndexOf(Environment.NewLine) > 0);
		}

		/// <summary>
		/// Same line-break test for the NL box, feeding notifyNewLineNL.
		/// </summary>
		private void txt_NL_TextChanged(object sender, EventArgs e)
		{
			Globals.My.notifyNewLineNL.Value = (this.txt_NL.Text.IndexOf(Environment.NewLine) > 0);
		}
	}
}
