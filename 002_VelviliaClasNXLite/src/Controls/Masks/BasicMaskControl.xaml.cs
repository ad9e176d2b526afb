/*
 * Holds the editable parameters of one basic mask as dependency properties that bind two-way by
 * default: shape, center, radius or length, thickness, a hotspot flag, a hotspot count, and five
 * fixed hotspot slots of X, Y and radius or length. Every value property is registered with the
 * same static callback, OnValueChanged. A change to any one of them, from code, binding or UI,
 * therefore executes BasicUpdatedCommand once. The two command properties have no callback, so
 * assigning them notifies nobody. BasicTypeValues supplies the shape choices and leaves out
 * Undefined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Velvilia.ClasNXLite.Enums;

namespace Velvilia.ClasNXLite.Controls.Masks
{
	/// <summary>
    /// Interaction logic for BasicMaskControl.xaml
	/// </summary>
	public partial class BasicMaskControl : UserControl
    {
        #region Dependency properties

		/// <summary>
		/// Backing property for BasicType property.
		/// </summary>
		public static readonly DependencyProperty BasicTypeProperty =
			DependencyProperty.Register("BasicType", typeof(Enums.BasicMaskType), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		// Backing property for the CenterX value.
		public static readonly DependencyProperty CenterXProperty = DependencyProperty.Register("CenterX", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		// Backing property for the CenterY value.
		public static readonly DependencyProperty CenterYProperty = DependencyProperty.Register("CenterY", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		// Backing property for the RadiusOrLength value.
		public static readonly DependencyProperty RadiusOrLengthProperty = DependencyProperty.Register("RadiusOrLength", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		// Backing property for the Thickness value.
		public static readonly DependencyProperty ThicknessProperty = DependencyProperty.Register("Thickness", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for IsHotspot property.
		/// </summary>
		public static readonly DependencyProperty IsHotspotProperty =
			DependencyProperty.Register("IsHotspot", typeof(bool), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for NumberHotspots property.
		/// </summary>
		public static readonly DependencyProperty NumberHotspotsProperty =
			DependencyProperty.Register("NumberHotspots", typeof(int), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotX1 property.
		/// </summary>
		public static readonly DependencyProperty HotspotX1Property =
			DependencyProperty.Register("HotspotX1", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotX2 property.
		/// </summary>
		public static readonly DependencyProperty HotspotX2Property =
			DependencyProperty.Register("HotspotX2", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotX3 property.
		/// </summary>
		public static readonly DependencyProperty HotspotX3Property =
			DependencyProperty.Register("HotspotX3", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotX4 property.
		/// </summary>
		public static readonly DependencyProperty HotspotX4Property =
			DependencyProperty.Register("HotspotX4", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotX5 property.
		/// </summary>
		public static readonly DependencyProperty HotspotX5Property =
			DependencyProperty.Register("HotspotX5", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotY1 property.
		/// </summary>
		public static readonly DependencyProperty HotspotY1Property =
			DependencyProperty.Register("HotspotY1", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotY2 property.
		/// </summary>
		public static readonly DependencyProperty HotspotY2Property =
			DependencyProperty.Register("HotspotY2", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotY3 property.
		/// </summary>
		public static readonly DependencyProperty HotspotY3Property =
			DependencyProperty.Register("HotspotY3", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotY4 property.
		/// </summary>
		public static readonly DependencyProperty HotspotY4Property =
			DependencyProperty.Register("HotspotY4", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotY5 property.
		/// </summary>
		public static readonly DependencyProperty HotspotY5Property =
			DependencyProperty.Register("HotspotY5", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotRadOrLen1 property.
		/// </summary>
		public static readonly DependencyProperty HotspotRadOrLen1Property =
			DependencyProperty.Register("HotspotRadOrLen1", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotRadOrLen2 property.
		/// </summary>
		public static readonly DependencyProperty HotspotRadOrLen2Property =
			DependencyProperty.Register("HotspotRadOrLen2", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotRadOrLen3 property.
		/// </summary>
		public static readonly DependencyProperty HotspotRadOrLen3Property =
			DependencyProperty.Register("HotspotRadOrLen3", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotRadOrLen4 property.
		/// </summary>
		public static readonly DependencyProperty HotspotRadOrLen4Property =
			DependencyProperty.Register("HotspotRadOrLen4", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for HotspotRadOrLen5 property.
		/// </summary>
		public static readonly DependencyProperty HotspotRadOrLen5Property =
			DependencyProperty.Register("HotspotRadOrLen5", typeof(double), typeof(BasicMaskControl),
			new FrameworkPropertyMetadata() { BindsTwoWayByDefault = true, PropertyChangedCallback = OnValueChanged });

		/// <summary>
		/// Backing property for BasicUpdatedCommand.
		/// </summary>
		public static readonly DependencyProperty BasicUpdatedCommandProperty =
			DependencyProperty.Register("BasicUpdatedCommand", typeof(ICommand), typeof(BasicMaskControl));

		/// <summary>
		/// Backing property for ClearMaskCommand.
		/// </summary>
		public static readonly DependencyProperty ClearMaskCommandProperty =
			DependencyProperty.Register("ClearMaskCommand", typeof(ICommand), typeof(BasicMaskControl));

		/// <summary>
		/// Return all basic type values except "undefined"
		/// </summary>
		public IEnumerable<BasicMaskType> BasicTypeValues
		{
			// Built anew on every read. Enum.GetValues yields the members in order of their
			// underlying values, and the Where drops Undefined so it is never offered as a choice.
			// No change notification is raised for this property.
			get { return Enum.GetValues(typeof(BasicMaskType)).Cast<BasicMaskType>().Where(e => e != BasicMaskType.Undefined); }
		}

		/// <summary>
		/// Shared by all value properties. WPF calls it only after a property's effective value
		/// changes, so setting the same value again does not execute the command, while editing two
		/// properties executes it twice.
		/// </summary>
		private static void OnValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
            // The cast ignores any other DependencyObject handed to the callback, so a
            // non-matching sender does nothing.
            BasicMaskControl mc = dependencyObject as BasicMaskControl;
			if (mc != null)
			{
				// With no command bound, the new value is still stored on the control; only the
				// host notification is skipped.
				if (mc.BasicUpdatedCommand != null)
				{
					// Passes no parameter and does not consult CanExecute, so the host must read
					// the new state from its own bound values rather than from the command
					// argument.
					mc.BasicUpdatedCommand.Execute(null);
				}
			}
		}

		/// <summary>
		/// Which basic shape we have.
		/// </summary>
		public Enums.BasicMaskType BasicType
		{
			// Unset, this returns the enum's zero-valued member, because the registration gives no
			// default value.
			get
			{
				// The unboxing cast needs the stored value to be exactly this enum type, which
				// holds because WPF rejects values of another type in SetValue.
				return (Enums.BasicMaskType)GetValue(BasicTypeProperty);
			}
			set
			{
				// WPF bindings and styles call SetValue directly and bypass this setter, so logic
				// added here would not run for bound changes; such logic belongs in
				// OnValueChanged.
				SetValue(BasicTypeProperty, value);
			}
		}

		/// <summary>
		/// CenterX
		/// </summary>
		public double CenterX
		{
			get
			{
				// Reads 0.0 until set, as no default was registered; the same holds for every
				// other double property here.
				return (double)GetValue(CenterXProperty);
			}
			set
			{
				SetValue(CenterXProperty, value);
			}
		}

		/// <summary>
		/// CenterY
		/// </summary>
		public double CenterY
		{
			get
			{
				return (double)GetValue(CenterYProperty);
			}
			set
			{
				// CenterX and CenterY are separate properties, so moving the center notifies
				// twice, once per axis, and a host reacting to the first call sees the new X with
				// the old Y.
				SetValue(CenterYProperty, value);
			}
		}

		/// <summary>
		/// RadiusOrLength
		/// </summary>
		public double RadiusOrLength
		{
			get
			{
				// Stored as given whatever BasicType is; nothing here converts between a radius
				// and a length.
				return (double)GetValue(RadiusOrLengthProperty);
			}
			set
			{
				SetValue(RadiusOrLengthProperty, value);
			}
		}

		/// <summary>
		/// Thickness
		/// </summary>
		public double Thickness
		{
			get
			{
				// Stored without checks, so it may be negative or larger than RadiusOrLength.
				return (double)GetValue(ThicknessProperty);
			}
			set
			{
				SetValue(ThicknessProperty, value);
			}
		}

		/// <summary>
		/// Is this mask a hotspot list or a single hotspot?
		/// </summary>
		public bool IsHotspot
		{
			get
			{
				// False unless set; flipping it executes BasicUpdatedCommand like any other value
				// change.
				return (bool)GetValue(IsHotspotProperty);
			}
			set
			{
				SetValue(IsHotspotProperty, value);
			}
		}

		/// <summary>
		/// How many hotspots to define
		/// </summary>
		public int NumberHotspots
		{
			get
			{
				// No coercion or validation is registered, so any int, including a negative one or
				// one above the five available hotspot slots, is stored and passed on unchanged.
				return (int)GetValue(NumberHotspotsProperty);
			}
			set
			{
				// Setting the count executes the command at once, before any slot values set
				// afterwards, so a host reading on each notification sees the intermediate states.
				SetValue(NumberHotspotsProperty, value);
			}
		}

		/// <summary>
		/// HotspotX1
		/// </summary>
		public double HotspotX1
		{
			get
			{
				// Hotspot data lives in five fixed numbered slots rather than a collection. Slot n
				// is HotspotXn, HotspotYn and HotspotRadOrLenn, and each slot property fires the
				// update command on its own.
				return (double)GetValue(HotspotX1Property);
			}
			set
			{
				SetValue(HotspotX1Property, value);
			}
		}

		/// <summary>
		/// HotspotX2
		/// </summary>
		public double HotspotX2
		{
			get
			{
				return (double)GetValue(HotspotX2Property);
			}
			set
			{
				SetValue(HotspotX2Property, value);
			}
		}

		/// <summary>
		/// HotspotX3
		/// </summary>
		public double HotspotX3
		{
			get
			{
				return (double)GetValue(HotspotX3Property);
			}
			set
			{
				SetValue(HotspotX3Property, value);
			}
		}

		/// <summary>
		/// HotspotX4
		/// </summary>
		public double HotspotX4
		{
			get
			{
				return (double)GetValue(HotspotX4Property);
			}
			set
			{
				SetValue(HotspotX4Property, value);
			}
		}

		/// <summary>
		/// HotspotX5
		/// </summary>
		public double HotspotX5
		{
			get
			{
				return (double)GetValue(HotspotX5Property);
			}
			set
			{
				SetValue(HotspotX5Property, value);
			}
		}

		/// <summary>
		/// HotspotY1
		/// </summary>
		public double HotspotY1
		{
			get
			{
				// Pairs with HotspotX1 and HotspotRadOrLen1; because they are separate properties,
				// moving hotspot 1 diagonally executes the command twice.
				return (double)GetValue(HotspotY1Property);
			}
			set
			{
				SetValue(HotspotY1Property, value);
			}
		}

		/// <summary>
		/// HotspotY2
		/// </summary>
		public double HotspotY2
		{
			get
			{
				return (double)GetValue(HotspotY2Property);
			}
			set
			{
				SetValue(HotspotY2Property, value);
			}
		}

		/// <summary>
		/// HotspotY3
		/// </summary>
		public double HotspotY3
		{
			get
			{
				return (double)GetValue(HotspotY3Property);
			}
			set
			{
				SetValue(HotspotY3Property, value);
			}
		}

		/// <summary>
		/// HotspotY4
		/// </summary>
		public double HotspotY4
		{
			get
			{
				return (double)GetValue(HotspotY4Property);
			}
			set
			{
				SetValue(HotspotY4Property, value);
			}
		}

		/// <summary>
		/// HotspotY5
		/// </summary>
		public double HotspotY5
		{
			get
			{
				return (double)GetValue(HotspotY5Property);
			}
			set
			{
				SetValue(HotspotY5Property, value);
			}
		}

		/// <summary>
		/// HotspotRadOrLen1
		/// </summary>
		public double HotspotRadOrLen1
		{
			get
			{
				// Sizes follow the same numbering as the X and Y slots. Nothing here links them to
				// NumberHotspots, so slots past the count keep their last values.
				return (double)GetValue(HotspotRadOrLen1Property);
			}
			set
			{
				SetValue(HotspotRadOrLen1Property, value);
			}
		}

		/// <summary>
		/// HotspotRadOrLen2
		/// </summary>
		public double HotspotRadOrLen2
		{
			get
			{
				return (double)GetValue(HotspotRadOrLen2Property);
			}
			set
			{
				SetValue(HotspotRadOrLen2Property, value);
			}
		}

		/// <summary>
		/// HotspotRadOrLen3
		/// </summary>
		public double HotspotRadOrLen3
		{
			get
			{
				return (double)GetValue(HotspotRadOrLen3Property);
			}
			set
			{
				SetValue(HotspotRadOrLen3Property, value);
			}
		}

		/// <summary>
		/// HotspotRadOrLen4
		/// </summary>
		public double HotspotRadOrLen4
		{
			get
			{
				return (double)GetValue(HotspotRadOrLen4Property);
			}
			set
			{
				SetValue(HotspotRadOrLen4Property, value);
			}
		}

		/// <summary>
		/// HotspotRadOrLen5
		/// </summary>
		public double HotspotRadOrLen5
		{
			get
			{
				return (double)GetValue(HotspotRadOrLen5Property);
			}
			set
			{
				// As with every slot, the setter only stores the value; the shared callback is
				// what informs the host.
				SetValue(HotspotRadOrLen5Property, value);
			}
		}

		/// <summary>
		/// Command fires when a basic value changes.
		/// </summary>
		public ICommand BasicUpdatedCommand
		{
			get
			{
				// The property has no change callback. Values set before the host binds a command
				// never produce a notification, and replacing the command executes nothing.
				return (ICommand)GetValue(BasicUpdatedCommandProperty);
			}
			set
			{
				SetValue(BasicUpdatedCommandProperty, value);
			}
		}

		/// <summary>
		/// Holds a host-supplied command; like BasicUpdatedCommand it has no callback, so assigning
		/// it is not treated as a mask change.
		/// </summary>
		public ICommand ClearMaskCommand
		{
			get
			{
				return (ICommand)GetValue(ClearMaskCommandProperty);
			}
			set
			{
				SetValue(ClearMaskCommandProperty, value);
			}
		}

		#endregion Dependency properties

		/// <summary>
		/// ctor
		/// </summary>
		public BasicMaskControl()
		{
			// Builds the element tree from the XAML; bindings set up there may push values into
			// the properties above, each such change running OnValueChanged.
			InitializeComponent();
		}
	}
}
