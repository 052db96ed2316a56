using System;
using System.Windows.Forms;
using WW.Cad.Drawing;
using WW.Cad.Drawing.GDI;
using WW.Math;

namespace CadLibCCW
{
   /// <summary>
   /// The control CadViewControl shows in a host window. It draws the model of the CadModel it is
   /// given with that model's own graphics config, so the colour map and the visible layers show.
   /// </summary>
   public class CadViewUserControl : UserControl
   {
      /// <summary>
      /// Null until SetCadModel is called.
      /// </summary>
      internal ICadModel cadModel;
      private GDIGraphics3D graphics3D;
      private Matrix4D viewTransform = Matrix4D.Identity;

      public CadViewUserControl()
      {
         BackColor = System.Drawing.Color.White;
         DoubleBuffered = true;
      }

      public void SetCadModel(ICadModel cadModel)
      {
         this.cadModel = cadModel;
      }

      /// <summary>
      /// Takes the model's current colour map and repaints, so changed layers and texts show.
      /// </summary>
      public void UpdateCadView()
      {
         graphics3D = new GDIGraphics3D(((CadModel)cadModel).CreateGraphicsConfig());
         Refresh();
      }

      /// <summary>
      /// Fits the drawing's bounds to the client area and repaints.
      /// </summary>
      public void ZoomExtents()
      {
         BoundsCalculator boundsCalculator = new BoundsCalculator();
         boundsCalculator.GetBounds(CadLibUtil.GetDxfModel(cadModel));
         Bounds3D bounds = boundsCalculator.Bounds;
         if (bounds.Initialized)
         {
            double scale = 0.95 * Math.Min(ClientSize.Width / Math.Max(bounds.Max.X - bounds.Min.X, 1e-9),
                                           ClientSize.Height / Math.Max(bounds.Max.Y - bounds.Min.Y, 1e-9));
            viewTransform = Matrix4D.Translation(ClientSize.Width / 2.0, ClientSize.Height / 2.0, 0)
               * Matrix4D.Scaling(scale, -scale, scale)
               * Matrix4D.Translation(-bounds.Center.X, -bounds.Center.Y, 0);
         }
         UpdateCadView();
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);
         if (cadModel != null && graphics3D != null)
         {
            graphics3D.Draw(e.Graphics, CadLibUtil.GetDxfModel(cadModel), viewTransform);
         }
      }
   }
}
