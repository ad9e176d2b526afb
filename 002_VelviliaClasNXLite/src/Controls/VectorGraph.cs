/*
 * Draws the vectors of a Vector2GraphData (the deviation angles): a line from (X1, Y1) to (X2, Y2)
 * for each vector that is not NaN, with MinX..MaxX and MinY..MaxY scaled by one factor into the
 * control's size, so the directions stay true. Nothing is drawn while the data has no extent.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Velvilia.WavefrontToolkit.Graphing;

namespace Velvilia.ClasNXLite.Controls
{
   public class VectorGraph : FrameworkElement
   {
      public static readonly DependencyProperty DataProperty =
         DependencyProperty.Register("Data", typeof(Vector2GraphData), typeof(VectorGraph),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

      public Vector2GraphData Data
      {
         get { return (Vector2GraphData)GetValue(DataProperty); }
         set { SetValue(DataProperty, value); }
      }

      protected override void OnRender(DrawingContext drawingContext)
      {
         Vector2GraphData data = Data;
         if (data == null || !(data.RangeX > 0.0 || data.RangeY > 0.0))
            return;

         double scale = Math.Min(data.RangeX > 0.0 ? ActualWidth / data.RangeX : double.MaxValue,
                                 data.RangeY > 0.0 ? ActualHeight / data.RangeY : double.MaxValue);
         Pen pen = new Pen(Brushes.Black, 1.0);
         for (int i = 0; i < data.TotalSamples; i++)
         {
            Vector2 v = data[i];
            if (double.IsNaN(v.X1) || double.IsNaN(v.Y1) || double.IsNaN(v.X2) || double.IsNaN(v.Y2))
               continue;
            drawingContext.DrawLine(pen, new Point((v.X1 - data.MinX) * scale, (v.Y1 - data.MinY) * scale),
                                         new Point((v.X2 - data.MinX) * scale, (v.Y2 - data.MinY) * scale));
         }
      }
   }
}
