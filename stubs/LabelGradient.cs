// Stand-in for the third-party caption label LabelGradient (not served by any registry): a label
// that paints a two-colour gradient and a 3D border behind its text.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LabelGradient
{
  public class LabelGradient : Label
  {
    #region fields
    Color myGradientColorOne = SystemColors.ActiveCaption;
    Color myGradientColorTwo = SystemColors.Control;
    Border3DStyle myBorderStyle = Border3DStyle.Flat;
    #endregion

    #region properties
    public Color GradientColorOne { get { return myGradientColorOne; } set { myGradientColorOne = value; Invalidate(); } }
    public Color GradientColorTwo { get { return myGradientColorTwo; } set { myGradientColorTwo = value; Invalidate(); } }
    public new Border3DStyle BorderStyle { get { return myBorderStyle; } set { myBorderStyle = value; Invalidate(); } }
    #endregion

    protected override void OnPaint(PaintEventArgs e)
    {
      Rectangle myRectangle = ClientRectangle;
      if ((myRectangle.Width == 0) || (myRectangle.Height == 0)) return;
      using (LinearGradientBrush myBrush = new LinearGradientBrush(myRectangle, myGradientColorOne, myGradientColorTwo, LinearGradientMode.Horizontal))
        e.Graphics.FillRectangle(myBrush, myRectangle);
      ControlPaint.DrawBorder3D(e.Graphics, myRectangle, myBorderStyle);
      TextRenderer.DrawText(e.Graphics, Text, Font, myRectangle, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
    }
  }
}
