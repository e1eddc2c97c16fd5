/*
 * A progress bar control that draws its own fill and border. Value is always clamped to
 * Minimum..Maximum, and it is clamped again whenever either bound changes. Each change to Value
 * invalidates the control, and OnPaint then draws the fill width in proportion to Value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Launcher
{
    [Designer(typeof(ColorProgressBarDesigner))]
    internal class ColorProgressBar : Control
    {
        public enum FillStyles
        {
            Solid
        }

        private int minimum;
        private int maximum = 100;
        private int value;

        public ColorProgressBar()
        {
            // These styles make WinForms double-buffer all painting through OnPaint, which avoids
            // flicker, and repaint the whole bar when it is resized.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Color BarColor { get; set; }
        public Color BorderColor { get; set; }
        public FillStyles FillStyle { get; set; }
        public int Step { get; set; }

        public int Minimum
        {
            get { return minimum; }
            // Assigning the stored value back through Value re-clamps it to the new bound and
            // repaints.
            set { minimum = value; Value = this.value; }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; Value = this.value; }
        }

        public int Value
        {
            get { return value; }
            set
            {
                // The lower bound is tested first, so if Minimum exceeds Maximum, values below
                // Minimum become Minimum and all others become Maximum.
                this.value = value < minimum ? minimum : value > maximum ? maximum : value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int range = maximum - minimum;
            // Example: width 102, range 0..100, Value 45 gives 100*45/100 = 45 pixels. A range of
            // zero or less draws no fill.
            int width = range > 0 ? (ClientSize.Width - 2) * (value - minimum) / range : 0;
            using (var bar = new SolidBrush(BarColor))
                e.Graphics.FillRectangle(bar, 1, 1, width, ClientSize.Height - 2);
            // The border is drawn after the fill, so it sits on top of the fill's one-pixel inset.
            using (var border = new Pen(BorderColor))
                e.Graphics.DrawRectangle(border, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }
    }
}
