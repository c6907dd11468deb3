using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
   /// <summary>
   /// Provides the driver with a progress bar that supports a colour of the individual's choosing.
   /// </summary>
   public class EMFProgressBar : ProgressBar
   {
      /// <summary>
      /// Stores the colour of the progress bar.
      /// </summary>
      Color BarColor;
      /// <summary>
      /// Stores the warning level limit value.
      /// </summary>
      int m_WarningLimit;
      /// <summary>
      /// Stores whether a warning level limit has been set.
      /// </summary>
      bool m_WarningLimitSpecified;
      /// <summary>
      /// Stores the error level limit value.
      /// </summary>
      int m_ErrorLimit;
      /// <summary>
      /// Stores whether an error level limit has been set.
      /// </summary>
      bool m_ErrorLimitSpecified;

      /// <summary>
      /// Test whether a visual theme is active or not
      /// </summary>
      /// <returns>bool</returns>
      [DllImport("UxTheme.dll")]
      public static extern bool IsThemeActive();

      /// <summary>
      /// This value is replaced in the constructor by the actual theme check.
      /// </summary>
      private bool m_aero = true;

      /// <summary>
      /// constructor
      /// </summary>
      public EMFProgressBar()
      {
         //the control paints itself
         this.SetStyle(ControlStyles.UserPaint, true);
         // Setting the colour through the property also invalidates the control.
         ProgressBarColor = Color.Green;
         m_ErrorLimitSpecified = false;
         m_WarningLimitSpecified = false;
         // A negative limit is never drawn because its mark position is below zero.
         m_WarningLimit = -1;

         //conditionally, if we're on windows >= vista, then use aero themes if enabled
         m_aero = IsAeroEnabled();
      }

      /// <summary>
      /// Checks if using aero themes
      /// </summary>
      /// <returns>yay or nay</returns>
      private bool IsAeroEnabled()
      {
         bool res = false;
         // Major version 6 and higher is Vista or later. Older systems, and systems other than
         // Windows (Mono on Unix also reports 6), never make the theme call and use the normal
         // background.
         if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major > 5)
         {
            res = IsThemeActive();         
         }

         return res;
      }

      protected override void OnPaintBackground(PaintEventArgs pevent)
      {
         //if using Aero then don't paint the background at all.
         if (m_aero)
         {
            // OnPaint covers the whole area with its bitmap, so the background is not needed.
            return;
         }
         else
         {
            base.OnPaintBackground(pevent);
         }
      }

      /// <summary>
      /// Handles the plotting of the control.
      /// </summary>
      /// <param name="e">the parameters used by the event</param>
      protected override void OnPaint(PaintEventArgs e)
      {
         // The bar is composed off-screen and copied in one call, so a half-drawn bar is never
         // shown.
         using (Image img = new Bitmap(Width, Height))
         {
            using (Graphics gfx = Graphics.FromImage(img))
            {
               Rectangle rec = new Rectangle(0, 0, Width, Height);
               if (ProgressBarRenderer.IsSupported)
                  ProgressBarRenderer.DrawHorizontalBar(gfx, rec);
               // For example, 100×20 becomes a 96×16 rectangle starting at (2,2).
               rec.Inflate(new Size(-2, -2)); // padding of 2 pixels around the colour

               // For example, Value 30 of Maximum 120 on a 96-pixel inner width gives 24 pixels.
               rec.Width = (int)(rec.Width * ((double)Value / (double)Maximum));

               //prevent trying to draw an invalid rectangle
               if (rec.Width == 0)
                  rec.Width = 1; 

               //paint the linear gradient which is responsible for the status bar's colour
               //n.b. the background color is set to the control's background colour so the 
               //empty section of the element will adhere to the Aero theme.
               System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rec, this.BackColor, BarColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
               gfx.FillRectangle(brush, 2, 2, rec.Width, rec.Height);
               brush.Dispose();

               if (m_WarningLimitSpecified)
               {
                  //paint the warning level limit
                  int limitLocation = (int)((double)this.Width * ((double)WarningLimit/ (double)Maximum));
                  // A limit equal to Maximum would land at x = Width, one pixel outside the
                  // bitmap.
                  if (limitLocation == this.Width)
                     limitLocation--;

                  //to boost performance don't draw what can't be seen
                  if (limitLocation > 0)
                     gfx.DrawLine(Pens.Black, new Point(limitLocation, 0), new Point(limitLocation, rec.Height));
               }

               if (m_ErrorLimitSpecified)
               {
                  //paint the error level limit
                  int limitLocation = (int)((double)this.Width * ((double)ErrorLimit/ (double)Maximum));
                  if (limitLocation == this.Width)
                     limitLocation--;

                  //to boost performance don't draw what can't be seen
                  if (limitLocation > 0)
                     gfx.DrawLine(Pens.Black, new Point(limitLocation, 0), new Point(limitLocation, rec.Height));
               }

               e.Graphics.DrawImage(img, 0, 0);
               img.Dispose();
            }
         }
      }
      /// <summary>
      /// Allows the user to change the colour of the control.
      /// </summary>
      [DefaultValue(typeof(Color), "Green")]
      public Color ProgressBarColor
      {
         get { return BarColor; }
         set 
         { 
            BarColor = value;
            this.Invalidate();
         }
      }

      /// <summary>
      /// Allows the user to specify a value for the warning level limit.
      /// </summary>
      [DefaultValue(-1)]
      public int WarningLimit
      {
         get { return m_WarningLimit; }
         // Setting a value also turns the mark on. The mark appears at the next repaint, because
         // this setter does not invalidate the control.
         set 
         { 
            m_WarningLimit = value;
            m_WarningLimitSpecified = true;
         }
      }

      /// <summary>
      /// Allows the user to specify a value for the error level limit.
      /// </summary>
      [DefaultValue(-1)]
      public int ErrorLimit
      {
         get { return m_ErrorLimit; }
         set 
         { 
            m_ErrorLimit = value;
            m_ErrorLimitSpecified = true;
         }
      }
   }
}
