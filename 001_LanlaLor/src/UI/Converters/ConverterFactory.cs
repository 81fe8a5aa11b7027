/*
 * Builds one-way Xamarin.Forms value converters from delegates or from a dictionary, keeping the
 * converter classes private behind factory methods. The delegate-based converters return the
 * default value when the input is null, or null or empty for the string variant, unless
 * AllowDefault is set. They also return the default when the delegate throws. The generic and
 * string variants wrap their typed delegate in a cast so they reuse the untyped converter's logic.
 * ConvertBack throws NotSupportedException in every class, so none of them can serve a two-way
 * binding.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Xamarin.Forms;

namespace LanlaLor.UI.Converters
{
	public static class ConverterFactory
	{
		public static IValueConverter Make([NotNull] Func<object, object> func, object defaultValue = null, bool allowDefault = false)
		{
			return new Converter(func, defaultValue) { AllowDefault = allowDefault };
		}

		public static IValueConverter MakeWithParam([NotNull] Func<object, object, object> func, object defaultValue = null, bool allowDefault = false)
		{
			return new ConverterWithParam(func, defaultValue) { AllowDefault = allowDefault };
		}

		public static IValueConverter Make<T>([NotNull] Func<T, object> func, object defaultValue = null, bool allowDefault = false)
		{
			return new Converter<T>(func, defaultValue) { AllowDefault = allowDefault };
		}

		public static IValueConverter MakeString([NotNull] Func<string, object> func, object defaultValue = null, bool allowDefault = false)
		{
			// IsString turns on the empty-string check; a non-string input then fails the cast and
			// yields the default.
			return new Converter<string>(func, defaultValue) { IsString = true, AllowDefault = allowDefault};
		}

		public static IValueConverter FromDictionary([NotNull] IDictionary dictionary, object defaultValue = null)
		{
			return new DictionaryConverter(dictionary, defaultValue);
		}

		private class Converter : IValueConverter
		{
			private readonly object _defaultValue;
			private readonly Func<object, object> _func;
			public bool IsString { get; set; }
			public bool AllowDefault { get; set; }

			public Converter(Func<object, object> func, object defaultValue = null)
			{
				_func = func;
				_defaultValue = defaultValue;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				try
				{
					// With AllowDefault true, null (or "") reaches the delegate instead. For
					// example, MakeString(f) given "" returns the default, while MakeString(f,
					// allowDefault: true) calls f("").
					if (!AllowDefault && (IsString && string.IsNullOrEmpty((string) value) || !IsString && value == null))
					{
						return _defaultValue;
					}
					return _func(value);
				}
				catch (Exception)
				{
					// Any exception, including a failed cast in the string check or in
					// Converter<T>, becomes the default instead of escaping into the binding.
					return _defaultValue;
				}
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				throw new NotSupportedException();
			}
		}

		private class ConverterWithParam : IValueConverter
		{
			private readonly object _defaultValue;
			private readonly Func<object, object, object> _func;
			public bool IsString { get; set; }
			public bool AllowDefault { get; set; }

			public ConverterWithParam(Func<object, object, object> func, object defaultValue = null)
			{
				_func = func;
				_defaultValue = defaultValue;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				try
				{
					if (!AllowDefault && (IsString && string.IsNullOrEmpty((string) value) || !IsString && value == null))
					{
						return _defaultValue;
					}
					// The binding's ConverterParameter becomes the delegate's second argument.
					return _func(value, parameter);
				}
				catch (Exception)
				{
					return _defaultValue;
				}
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				throw new NotSupportedException();
			}
		}

		private class Converter<T> : Converter
		{
			/// <summary>
			/// The cast (T)o throws on a mismatched type, for instance a boxed int given to
			/// Converter&lt;string&gt;; the base Convert catches it and returns the default.
			/// </summary>
			public Converter(Func<T, object> func, object defaultValue = null) : base(o => func((T)o), defaultValue)
			{
			}
		}

		private class DictionaryConverter : IValueConverter
		{
			private readonly IDictionary _dictionary;
			private readonly object _defaultValue;

			public DictionaryConverter(IDictionary dictionary, object defaultValue = null)
			{
				_dictionary = dictionary;
				_defaultValue = defaultValue;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				// Null is tested first, so Contains is never called with a null key. A key that is
				// not present also gives the default.
				return value == null || !_dictionary.Contains(value) ? _defaultValue : _dictionary[value];
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				throw new NotSupportedException();
			}
		}
	}
}
