/*
 * A value converter that maps a bool to one of two objects held in bindable properties, TrueObject
 * or FalseObject. ConvertBack returns true only when the value given is TrueObject.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Converters
{
	internal class BoolToObjectConverter : BindableObject, IValueConverter
	{
		public object FalseObject
		{
			get { return (object)GetValue(FalseObjectProperty); }
			set { SetValue(FalseObjectProperty, value); }
		}

		public object TrueObject
		{
			get { return (object)GetValue(TrueObjectProperty); }
			set { SetValue(TrueObjectProperty, value); }
		}

		/// <summary>
		/// Both properties are created without a default, so each stays null until set.
		/// </summary>
		public static readonly BindableProperty FalseObjectProperty = BindableProperty.Create("FalseObject", typeof(object), typeof(BoolToObjectConverter));

		public static readonly BindableProperty TrueObjectProperty = BindableProperty.Create("TrueObject", typeof(object), typeof(BoolToObjectConverter));

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null input gives null rather than FalseObject, and a non-null input that is not a
			// bool makes the cast throw.
			if (value == null) return null;
			else
			{
				if((bool)value == true) return TrueObject;
				else return FalseObject;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// This == on object compares references, so a value equal to TrueObject but held in a
			// different instance maps back to false.
			if (value == TrueObject) return true;
			else return false;
		}
	}
}
