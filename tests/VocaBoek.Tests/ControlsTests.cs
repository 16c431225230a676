/*
 * Puts the custom controls on a real form and checks how they behave there. Each test places its
 * controls with Put, which sizes them, adds them to the form and pumps the message queue so that
 * they get handles and are painted before the asserts run. Protected handlers such as OnMouseDown
 * are reached by reflection through Call, and Holds reads pixels back from images. xUnit creates a
 * new instance for each test, so each test gets its own form, and the form is disposed together
 * with its controls at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Telmetec.SplitButton;
using Telmetec.SplitButtonColorPicker;
using Telmetec.xControls;
using Xunit;

// The rules the Telmetec controls rest on, through the controls on a shown form
public class ControlsTests : IDisposable
{
    /// <summary>
    /// The size and place are fixed, and every Put call in this class stays inside the 400 by 300
    /// client area: the furthest one reaches x = 220 + 150 = 370.
    /// </summary>
    readonly Form myForm = new Form { ClientSize = new Size(400, 300), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };

    public ControlsTests()
    {
        // The form is shown before any control is added, so each control that Put adds gets its
        // handle at once.
        myForm.Show();
    }

    public void Dispose()
    {
        myForm.Dispose();
    }

    /// <summary>
    /// Put returns the same control with its own type, so a test can place a control and keep it in
    /// one statement. The pump lets layout and painting run before the caller reads any state.
    /// </summary>
    T Put<T>(T this_Control, int this_X, int this_Y, int this_W, int this_H) where T : Control
    {
        this_Control.SetBounds(this_X, this_Y, this_W, this_H);
        myForm.Controls.Add(this_Control);
        ProgramFixture.Pump();
        return this_Control;
    }

    /// <summary>
    /// The method is looked up on the control's runtime type. A misspelt name makes GetMethod
    /// return null, so the call then throws. An exception raised inside the handler comes back
    /// wrapped in TargetInvocationException.
    /// </summary>
    static void Call(object this_Control, string this_Method, params object[] this_Args) =>
        this_Control.GetType().GetMethod(this_Method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this_Control, this_Args);

    [Fact]
    public void xPanel_finds_the_clicked_label_and_its_labels_know_their_panel()
    {
        var myPanel = Put(new xPanel(), 10, 10, 200, 120);
        myPanel.NewLabel(true);
        myPanel._Labels[0]._Text = "Label";
        myPanel._Labels[0]._BackColor = Color.Yellow;
        // The panel is painted before the label's area is read, because the hit tests below go by
        // _AreaPath.
        myPanel.Refresh();
        ProgramFixture.Pump();
        var rLabel = myPanel._Labels[0]._AreaPath.GetBounds();
        // The click point is the middle of the label's bounds: for example, bounds at (20, 10)
        // that are 60 wide and 20 high give the point (50, 20).
        var ptIn = new MouseEventArgs(MouseButtons.Left, 1, (int)(rLabel.X + rLabel.Width / 2), (int)(rLabel.Y + rLabel.Height / 2), 0);
        Assert.Same(myPanel._Labels[0], myPanel._GetLabelClicked(myPanel, ptIn));
        // The point (2, 2) is expected to lie outside every label, so the hit test gives null.
        Assert.Null(myPanel._GetLabelClicked(myPanel, new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0)));

        // The label collection must set the parent when a label is inserted and when an index is
        // set, and not only through NewLabel.
        var myInserted = new xPanel.xPanelLabels();
        myPanel._Labels.Insert(0, myInserted);
        Assert.Same(myPanel, myInserted._my_Parent);
        Assert.Same(myPanel._Labels[1], myPanel._GetLabelClicked(myPanel, ptIn));   // past a label with no area
        var mySet = new xPanel.xPanelLabels();
        myPanel._Labels[1] = mySet;
        Assert.Same(myPanel, mySet._my_Parent);

        // The separate xPanelLabels control must follow the same rule for its Labels items, and
        // this is checked through _Parent.
        var myLabels = Put(new xPanelLabels(), 220, 10, 150, 120);
        var myLabel = new xPanelLabels.Labels();
        myLabels._Labels.Insert(0, myLabel);
        Assert.Same(myLabels, myLabel._Parent);
        myLabel = new xPanelLabels.Labels();
        myLabels._Labels[0] = myLabel;
        Assert.Same(myLabels, myLabel._Parent);
    }

    [Fact]
    public void Palettes_reach_the_colour_menus()
    {
        var myPicker = Put(new ctl_SplitButtonColorPicker(), 10, 10, 150, 30);
        // Each palette entry becomes one drop-down item: a colour entry shows as the item's back
        // colour, and a browse entry shows as the item's text.
        myPicker.AddMenuColors(new List<ctl_SplitButtonColorPicker.STRUCT_ColorPicker> {
            new ctl_SplitButtonColorPicker.STRUCT_ColorPicker { Color = Color.Blue, Type = ctl_SplitButtonColorPicker.ENUM_ColorPicker.color },
            new ctl_SplitButtonColorPicker.STRUCT_ColorPicker { Label = "Autre...", Type = ctl_SplitButtonColorPicker.ENUM_ColorPicker.browse } });
        Assert.Equal(2, myPicker._DropDowOpenMenu.Items.Count);
        Assert.Equal(Color.Blue, myPicker._DropDowOpenMenu.Items[0].BackColor);
        Assert.Equal("Autre...", myPicker._DropDowOpenMenu.Items[1].Text);

        var myxPicker = Put(new xSplitButtonColorPicker(), 10, 50, 150, 30);
        myxPicker._AddMenuColors(new List<xSplitButtonColorPicker.STRUCT_ColorPicker> {
            new xSplitButtonColorPicker.STRUCT_ColorPicker { Color = Color.Red, Type = xSplitButtonColorPicker.ENUM_ColorPicker.color },
            new xSplitButtonColorPicker.STRUCT_ColorPicker { Color = Color.Green, Type = xSplitButtonColorPicker.ENUM_ColorPicker.color } });
        Assert.Equal(2, myxPicker._DropDowOpenMenu.Items.Count);
        Assert.Equal(Color.Green, myxPicker._DropDowOpenMenu.Items[1].BackColor);

        Color cPicked = Color.Empty;
        myPicker._cpColorSelected += (s, e) => cPicked = e._Color;
        // Clicking the first item must raise _cpColorSelected with that item's colour and also
        // keep that colour as the selected colour.
        myPicker._DropDowOpenMenu.Items[0].PerformClick();
        Assert.Equal(Color.Blue, cPicked);
        Assert.Equal(Color.Blue, myPicker._cpSelectedColor);
    }

    // A mouse-down with the pointer on the body, then on the arrow; the Down key
    void Arrow_and_body(Button this_Button, Func<int> this_Arrows)
    {
        int iClicks = 0;
        this_Button.Click += (s, e) => iClicks++;
        // Both points are at half height: one is 10 pixels in from the left and the other 5 in
        // from the right. For a button 160 wide, the arrow point is at x = 155.
        Point ptBody = this_Button.PointToScreen(new Point(10, this_Button.Height / 2));
        Point ptArrow = this_Button.PointToScreen(new Point(this_Button.Width - 5, this_Button.Height / 2));

        // The real pointer is moved over each spot before the mouse-down is sent, so the pointer
        // and the event arguments give the control the same place.
        Cursor.Position = ptBody;
        ProgramFixture.Pump();
        Call(this_Button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, this_Button.Height / 2, 0));
        // A press on the body must not count as a press on the arrow.
        Assert.Equal(0, this_Arrows());

        Cursor.Position = ptArrow;
        ProgramFixture.Pump();
        Call(this_Button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, this_Button.Width - 5, this_Button.Height / 2, 0));
        Assert.Equal(1, this_Arrows());

        // The Down key is sent last. The count of Click must still be zero, so neither mouse press
        // nor the key may raise Click.
        Call(this_Button, "OnKeyDown", new KeyEventArgs(Keys.Down));
        Assert.Equal(0, iClicks);
    }

    [Fact]
    public void Split_buttons_raise_the_arrow_event_from_the_arrow_only()
    {
        int iArrows = 0;
        // _SplitButton is set on both kinds of button so that they have an arrow part. Both kinds
        // go through the same checks, each with its own counter.
        var mySplit = Put(new ctl_SplitButton { _SplitButton = true, Text = "ctl" }, 10, 10, 160, 35);
        mySplit._ClickArrow += (s, e) => iArrows++;
        Arrow_and_body(mySplit, () => iArrows);

        int ixArrows = 0;
        var myxSplit = Put(new xSplitButton { _SplitButton = true, Text = "x" }, 10, 60, 160, 35);
        myxSplit._ClickArrow += (s, e) => ixArrows++;
        Arrow_and_body(myxSplit, () => ixArrows);
    }

    /// <summary>
    /// Pixels are compared by their ARGB value, because Color equality also compares colour names.
    /// The cast needs a Bitmap.
    /// </summary>
    static bool Holds(Image this_Image, Color this_Color)
    {
        var myBitmap = (Bitmap)this_Image;
        for (int x = 0; x < myBitmap.Width; x++)
            for (int y = 0; y < myBitmap.Height; y++)
                if (myBitmap.GetPixel(x, y).ToArgb() == this_Color.ToArgb())
                    return true;
        return false;
    }

    [Fact]
    public void Shape_panel_draws_its_image_and_no_frame_that_no_property_asks_for()
    {
        // The image is solid green. Green in the drawn control shows that the image was painted,
        // and no red pixel shows that no red frame was drawn.
        var myImage = new Bitmap(10, 10);
        using (Graphics g = Graphics.FromImage(myImage))
            g.Clear(Color.Green);
        var myShape = Put(new Telmetec.CustomControls.ctl_ShapePanel { _Image = myImage, _ImagePadding = 5 }, 10, 10, 100, 60);
        var myDrawn = new Bitmap(100, 60);
        // DrawToBitmap renders the whole 100 by 60 control into the bitmap, so the check does not
        // depend on what is on screen.
        myShape.DrawToBitmap(myDrawn, new Rectangle(0, 0, 100, 60));
        Assert.True(Holds(myDrawn, Color.Green));
        Assert.False(Holds(myDrawn, Color.Red));
    }

    [Fact]
    public void Switch_symbols_take_the_on_and_off_colours_set_after_construction()
    {
        // The colours are set after the constructor has run, so this checks that setting them
        // changes the plus and minus images that PlusMoins uses.
        var mySwitch = Put(new xSwitchBox { _ArrowDirection = xSwitchBox.ENUM_ArrowDirection.PlusMoins, _ArrowSize = 15 }, 10, 10, 40, 35);
        mySwitch._BackColorOn = Color.Blue;
        mySwitch._BackColorOff = Color.Red;
        // The private images are read by reflection. A renamed field gives null here, and Holds
        // then fails with an exception.
        var fPlus = typeof(xSwitchBox).GetField("_my_ImageArrowPlus_Normal", BindingFlags.NonPublic | BindingFlags.Instance);
        var fMoins = typeof(xSwitchBox).GetField("_my_ImageArrowMoins_Normal", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.True(Holds((Image)fPlus.GetValue(mySwitch), Color.Blue));
        Assert.True(Holds((Image)fMoins.GetValue(mySwitch), Color.Red));
    }
}
