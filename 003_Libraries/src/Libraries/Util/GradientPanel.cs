/*
 * Panel whose background is a linear gradient from GradientColorTop to GradientColorBottom in the
 * chosen direction. Both colors start as the system control color, so it paints flat until they
 * are set.
 */
namespace Elvivio
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class GradientPanel : Panel
    {
        public Color GradientColorBottom { get; set; }

        public Color GradientColorTop { get; set; }

        public LinearGradientMode GradientMode { get; set; }

        public GradientPanel()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.GradientColorBottom = SystemColors.Control;
            this.GradientColorTop = SystemColors.Control;
            this.GradientMode = LinearGradientMode.Vertical;
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            // LinearGradientBrush rejects an empty rectangle, so a collapsed panel skips the
            // gradient.
            if (this.ClientRectangle.Width == 0 || this.ClientRectangle.Height == 0)
                return;
            using (var fillBrush = new LinearGradientBrush(this.ClientRectangle, this.GradientColorTop, this.GradientColorBottom, this.GradientMode))
            { 
                pevent.Graphics.FillRectangle(fillBrush, this.ClientRectangle);
            }
        }
    }
}
