/*
 * Builds a demo window that places one instance of each Telmetec control on a fixed client area
 * and wires the events of several of them to a line of text at the bottom. The constructor does
 * all the work. Put sizes and adds each control, then hands it back with its own type, so
 * properties and handlers can be set on the same variable. Menu turns plain strings into the
 * drop-down menus the split buttons open. Say is the only writer of the label, so the latest event
 * always replaces the previous text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Telmetec.CustomControls;
using Telmetec.SplitButton;
using Telmetec.SplitButtonColorPicker;
using Telmetec.xControls;

namespace Telmetec.Examples
{
    // Each Telmetec control once, with what its events report written in lbl_Events
    public class frm_Controls : Form
    {
        /// <summary>
        /// The only place event text appears. Docked to the bottom with a fixed 30-pixel height, so
        /// it spans the whole width whatever the form size.
        /// </summary>
        private readonly Label lbl_Events = new Label { Dock = DockStyle.Bottom, Height = 30, BackColor = Color.WhiteSmoke };

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread for dialogs, the
        /// clipboard and drag and drop.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Must run before any control is created, otherwise the controls are drawn with the
            // classic look.
            Application.EnableVisualStyles();
            // Blocks until the demo form closes, pumping its messages meanwhile.
            Application.Run(new frm_Controls());
        }

        /// <summary>
        /// Overwrites rather than appends, so the label only ever shows the most recent event.
        /// </summary>
        private void Say(string this_Text)
        {
            lbl_Events.Text = this_Text;
        }

        /// <summary>
        /// Generic so the caller gets back the exact control type. For example, Put(new xPanel …)
        /// returns an xPanel whose members can be used at once. The control is already in this
        /// form's Controls when it is returned.
        /// </summary>
        private T Put<T>(T this_Control, int this_X, int this_Y, int this_W, int this_H) where T : Control
        {
            this_Control.SetBounds(this_X, this_Y, this_W, this_H);
            Controls.Add(this_Control);
            return this_Control;
        }

        /// <summary>
        /// Each string becomes one menu item with that text, in the given order; with no arguments
        /// the menu is empty. The items have no handler of their own, so clicks are read through
        /// the menu's ItemClicked event.
        /// </summary>
        private static ContextMenuStrip Menu(params string[] this_Items)
        {
            var myMenu = new ContextMenuStrip();
            foreach (string s in this_Items)
                myMenu.Items.Add(s);
            return myMenu;
        }

        public frm_Controls()
        {
            Text = "Telmetec - contrôles";
            // The hard-coded bounds below reach down to y 510, just above the 30-pixel event label
            // at the bottom of the 560-pixel client area.
            ClientSize = new Size(900, 560);
            Controls.Add(lbl_Events);

            // xPanel: labels inside a rounded panel; a click says which label
            var myPanel = Put(new xPanel { _BackColor = Color.LightSteelBlue, _BorderColor = Color.Navy, _BorderWidth = 1 }, 10, 10, 200, 120);
            myPanel.NewLabel(true);
            myPanel._Labels[0]._Text = "Label 1";
            myPanel._Labels[0]._BackColor = Color.LightYellow;
            // _GetLabelClicked gets the panel and the mouse event. When it returns null, the
            // null-conditional and ?? give "aucun label", so a click on bare panel still reports
            // something.
            myPanel.MouseClick += (s, e) => Say("xPanel : " + (myPanel._GetLabelClicked(myPanel, e)?._Text ?? "aucun label"));

            // xPanelDay: a day, morning and afternoon
            Put(new xPanelDay { _BackColor = Color.Honeydew, _BorderColor = Color.Green, _Display_AM = true, _Display_PM = true }, 220, 10, 120, 120);

            // xPanelLabels: several labels, the font of the panel when none is given
            var myLabels = Put(new xPanelLabels { _BackColor = Color.MistyRose, _BorderColor = Color.Brown }, 350, 10, 200, 120);
            // The two entries are aligned top and bottom centre, so both show at once in the
            // 120-pixel panel; only the second sets its own text colour.
            myLabels._Labels.Add(new xPanelLabels.Labels { _Text = "Haut", _TextAlign = ContentAlignment.TopCenter });
            myLabels._Labels.Add(new xPanelLabels.Labels { _Text = "Bas", _TextAlign = ContentAlignment.BottomCenter, _ForeColor = Color.Brown });

            // ctl_ShapePanel: a shape with its text
            Put(new ctl_ShapePanel { _BackColor = Color.PeachPuff, _BorderColor = Color.Chocolate, _Text = "ShapePanel", _TextColor = Color.Black }, 560, 10, 150, 120);

            // ctl_CustomPanel and ctl_CustomLabel: border and text
            var myCustomPanel = Put(new ctl_CustomPanel(), 720, 10, 170, 55);
            // Border and text settings live on sub-objects of the control, so they are set one
            // property at a time after Put rather than in the initializer.
            myCustomPanel.CustomBorder.Color = Color.Red;
            myCustomPanel.CustomText.ForeColor = Color.DarkRed;
            myCustomPanel.CustomText.Text = "CustomPanel";
            var myCustomLabel = Put(new ctl_CustomLabel { Text = "CustomLabel", TextAlign = ContentAlignment.MiddleCenter }, 720, 75, 170, 55);
            myCustomLabel.CustomBorder.Color = Color.Blue;
            myCustomLabel.CustomImage.BackColor = Color.AliceBlue;

            // xSplitButton and ctl_SplitButton: the body clicks, the arrow opens the menu
            var myxSplit = Put(new xSplitButton { Text = "xSplitButton", _SplitButton = true, _DropDowOpenMenu = Menu("Un", "Deux") }, 10, 150, 160, 35);
            // Handlers go on the instance returned by Put. The menu handler reads the menu back
            // from _DropDowOpenMenu, the same object Menu built above, and reports the picked
            // item's text.
            myxSplit.Click += (s, e) => Say("xSplitButton : Click");
            myxSplit._DropDowOpenMenu.ItemClicked += (s, e) => Say("xSplitButton : " + e.ClickedItem.Text);
            var mySplit = Put(new ctl_SplitButton { Text = "ctl_SplitButton", _SplitButton = true, _DropDowOpenMenu = Menu("Trois", "Quatre") }, 180, 150, 160, 35);
            mySplit.Click += (s, e) => Say("ctl_SplitButton : Click");
            mySplit._DropDowOpenMenu.ItemClicked += (s, e) => Say("ctl_SplitButton : " + e.ClickedItem.Text);

            // xSplitButtonColorPicker and ctl_SplitButtonColorPicker: a palette, the colour picked
            var myxPicker = Put(new xSplitButtonColorPicker { Text = "xColorPicker", _cpShowImageColor = true }, 350, 150, 170, 35);
            // The palette follows the list order: two fixed colours, then a browse entry labelled
            // "Autre..." that carries no colour of its own.
            myxPicker._AddMenuColors(new List<xSplitButtonColorPicker.STRUCT_ColorPicker> {
                new xSplitButtonColorPicker.STRUCT_ColorPicker { Color = Color.Red, Type = xSplitButtonColorPicker.ENUM_ColorPicker.color },
                new xSplitButtonColorPicker.STRUCT_ColorPicker { Color = Color.Green, Type = xSplitButtonColorPicker.ENUM_ColorPicker.color },
                new xSplitButtonColorPicker.STRUCT_ColorPicker { Label = "Autre...", Type = xSplitButtonColorPicker.ENUM_ColorPicker.browse } });
            // Color.Name gives "Red" for Color.Red; a colour built from ARGB values reports its
            // hex value instead.
            myxPicker._cpColorSelected += (s, e) => Say("xSplitButtonColorPicker : " + e._Color.Name);
            var myPicker = Put(new ctl_SplitButtonColorPicker { Text = "ColorPicker", _cpShowImageColor = true }, 530, 150, 170, 35);
            // Same palette shape as above for the other picker, whose method is AddMenuColors
            // without the leading underscore.
            myPicker.AddMenuColors(new List<ctl_SplitButtonColorPicker.STRUCT_ColorPicker> {
                new ctl_SplitButtonColorPicker.STRUCT_ColorPicker { Color = Color.Blue, Type = ctl_SplitButtonColorPicker.ENUM_ColorPicker.color },
                new ctl_SplitButtonColorPicker.STRUCT_ColorPicker { Color = Color.Orange, Type = ctl_SplitButtonColorPicker.ENUM_ColorPicker.color },
                new ctl_SplitButtonColorPicker.STRUCT_ColorPicker { Label = "Autre...", Type = ctl_SplitButtonColorPicker.ENUM_ColorPicker.browse } });
            myPicker._cpColorSelected += (s, e) => Say("ctl_SplitButtonColorPicker : " + e._Color.Name);

            // xCheckBox and xSwitchBox: a text and colour for each state
            var myCheck = Put(new xCheckBox { _TextON = "Oui", _TextOFF = "Non", _BackColorON = Color.PaleGreen, _BackColorOFF = Color.LightPink }, 10, 200, 120, 35);
            // Reads Checked from the captured control rather than the sender, so the label shows
            // True or False.
            myCheck.CheckedChanged += (s, e) => Say("xCheckBox : " + myCheck.Checked);
            // Arrow direction and size are set at creation; the on and off colours are set
            // afterwards on the returned instance.
            var mySwitch = Put(new xSwitchBox { _ArrowDirection = xSwitchBox.ENUM_ArrowDirection.PlusMoins, _ArrowSize = 15 }, 140, 200, 40, 35);
            mySwitch._BackColorOn = Color.Green;
            mySwitch._BackColorOff = Color.Red;
            mySwitch.CheckedChanged += (s, e) => Say("xSwitchBox : " + mySwitch.Checked);

            // xTabControl and ctl_CustomTabControl: the selected tab in its own colours
            var myxTabs = Put(new xTabControl(), 10, 250, 430, 120);
            myxTabs.TabPages.Add("Un");
            myxTabs.TabPages.Add("Deux");
            // The pages are added before this handler is attached, so any SelectedIndexChanged
            // raised while adding them never reaches the label.
            myxTabs.SelectedIndexChanged += (s, e) => Say("xTabControl : " + myxTabs.SelectedTab.Text);
            var myTabs = Put(new ctl_CustomTabControl(), 450, 250, 440, 120);
            myTabs.TabPages.Add("Trois");
            myTabs.TabPages.Add("Quatre");
            // CustomSelectedTab describes the look of the selected tab only: light yellow
            // background and bold text.
            myTabs.CustomSelectedTab.BackColor = Color.LightYellow;
            myTabs.CustomSelectedTab.StyleBold = true;
            myTabs.SelectedIndexChanged += (s, e) => Say("ctl_CustomTabControl : " + myTabs.SelectedTab.Text);

            // ctl_ListBox: rows of a text, an info and a comment
            var myList = Put(new ctl_ListBox(), 10, 380, 430, 130);
            // Every part of a row takes the form's own Font. The three parts differ only by text
            // and colour: black, grey and blue.
            foreach (string s in new[] { "Premier", "Second" })
                myList.Items.Add(new ctl_ListBox.STRUCT_Item {
                    Text = new ctl_ListBox.STRUCT_Data { text = s, font = Font, color = Color.Black },
                    Info = new ctl_ListBox.STRUCT_Data { text = "info", font = Font, color = Color.Gray },
                    Comment = new ctl_ListBox.STRUCT_Data { text = "commentaire", font = Font, color = Color.Blue } });
            // Reported as a number, -1 when the selection is cleared.
            myList.SelectedIndexChanged += (s, e) => Say("ctl_ListBox : " + myList.SelectedIndex);
        }
    }
}
