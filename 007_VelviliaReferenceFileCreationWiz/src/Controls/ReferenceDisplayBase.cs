/*
 * An Image whose Source is bound to its own Reference dependency property through
 * ReferenceToImageConverter. Assigning Reference causes the converter to repaint the AOI outlines
 * and centroids as a new grayscale bitmap.
 */
using Velvilia.ReferenceFileCreationWizard.Converters;
using Velvilia.ReferenceFileCreationWizard.HelperObjects;
using Velvilia.WaveFrontAPI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Velvilia.ReferenceFileCreationWizard.Controls
{
    public class ReferenceDisplayBase : Image
    {
        public static readonly DependencyProperty ReferenceProperty =
    DependencyProperty.Register("Reference", typeof(DrawableReference), typeof(ReferenceDisplayBase));

        public DrawableReference Reference
        {
            get { return (DrawableReference)GetValue(ReferenceProperty); }
            set { SetValue(ReferenceProperty, value); }
        }

        public ReferenceDisplayBase()
        {
            // RelativeSource.Self makes this element the binding source. Because the binding is
            // set in the constructor, it is active before any markup assigns Reference.
            this.SetBinding(SourceProperty,
                new Binding("Reference") { RelativeSource = RelativeSource.Self, Converter = new ReferenceToImageConverter() });
        }


    }
}
