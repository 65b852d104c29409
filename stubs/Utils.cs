// Stand-in for the maker's runtime library: collections, string and number helpers, settings and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;
using GeneXus.Application;

namespace GeneXus.Utils
{
	public class GXBaseCollection<T>
	{
		List<T> items = new List<T>();

		public GXBaseCollection( IGxContext context, string type, string nameSpace )
		{
		}

		public int Count => items.Count;

		// Positions start at 1.
		public T Item( int index ) => items[index - 1];

		public void Add( T item, int index ) => items.Add(item);

		public string ToJSonString( bool includeState ) => JsonSerializer.Serialize(items);

		public void FromJSonString( string json, object messages )
		{
			items = string.IsNullOrEmpty(json) ? new List<T>() : JsonSerializer.Deserialize<List<T>>(json);
		}
	}

	public class GXExternalCollection<T> : GXBaseCollection<T>
	{
		public GXExternalCollection( IGxContext context, string type, string nameSpace ) : base(context, type, nameSpace)
		{
		}
	}

	public static class StringUtil
	{
		public static int StrCmp( string left, string right ) => string.CompareOrdinal(left ?? "", right ?? "");

		public static string Trim( string text ) => (text ?? "").Trim(' ');

		public static string LTrim( string text ) => (text ?? "").TrimStart(' ');

		public static string RTrim( string text ) => (text ?? "").TrimEnd(' ');

		public static string Str( decimal value, int length, int decimals ) =>
			Math.Round(value, decimals).ToString("F" + decimals, CultureInfo.InvariantCulture).PadLeft(length);

		public static int StringSearch( string text, string sought, int start ) =>
			(text ?? "").IndexOf(sought, start - 1, StringComparison.Ordinal) + 1;
	}

	public static class NumberUtil
	{
		// The number the text starts with.
		public static decimal Val( string text, string decimalPoint )
		{
			Match number = Regex.Match(text ?? "", @"^\s*[-+]?(\d+(\.\d*)?|\.\d+)");
			return number.Success ? decimal.Parse(number.Value, NumberStyles.Float, CultureInfo.InvariantCulture) : 0;
		}
	}
}

namespace GeneXus.Configuration
{
	// Settings are read from the environment.
	public static class Config
	{
		public static bool GetValueOf( string name, out string value )
		{
			value = Environment.GetEnvironmentVariable(name);
			return value != null;
		}
	}
}

namespace GeneXus.Encryption
{
	public static class Crypto
	{
		static readonly string serverKey = GetEncryptionKey();

		public static string GetEncryptionKey( ) => Convert.ToHexString(RandomNumberGenerator.GetBytes(16));

		public static string GetServerKey( ) => serverKey;
	}
}
