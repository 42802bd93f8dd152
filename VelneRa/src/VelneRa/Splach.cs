/*
 * Shows a fixed-size splash window (502×279 client area) whose background image is loaded from the
 * form's resources, centered and double-buffered. The form is built in code, and it is disposed if
 * that setup fails.
 */
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;

namespace VelneRa
{
    /// <summary>
    /// Splash Screen when  and initializing
    /// </summary>
    public class Splach : System.Windows.Forms.Form
    {
        /// <summary>
        /// If InitializeComponent throws, the partly built form is disposed in the finally block
        /// before the exception leaves the constructor.
        /// </summary>
        public Splach()
        {
            bool success = false;
            try
            {
                InitializeComponent();
                success = true;
            }
            finally
            {
                if (!success)
                    base.Dispose(true);
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Splach));
            SuspendLayout();
            // 
            // Splach
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            BackgroundImageLayout = ImageLayout.Center;
            ClientSize = new System.Drawing.Size(502, 279);
            DoubleBuffered = true;
            Name = "Splach";
            Text = "Splash";
            ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned here, so the null check skips it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

    }
}
