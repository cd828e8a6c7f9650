/*
 * Small helpers for building HTTP requests: the verb name of a MethodType, OAuth-style
 * percent-encoding, Unix time in seconds, and name=value query pairs.
 */
using System;

namespace Scan2Evernote2
{
	public static class MethodTypeExtensions
	{
	    public static string ToUpperString(this MethodType methodType)
		{
	        switch (methodType)
	        {
	            case MethodType.Get:
	                return "GET";
	            case MethodType.Post:
	                return "POST";
	        }
	        // Any MethodType value other than Get or Post falls through to this exception.
	        throw new ArgumentException();
		}
	}
	static class Utility
	{
		private static readonly DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// OAuthで推奨されているURLエンコード
		/// </summary>
		public static string UrlEncode(this string stringToEscape)
		{
			// EscapeDataString may leave !*'() literal, so the Replace chain percent-encodes them,
			// e.g. "a(b)" becomes "a%28b%29".
			return Uri.EscapeDataString(stringToEscape)
				.Replace("!", "%21").Replace("*", "%2A").Replace("'", "%27")
				.Replace("(", "%28").Replace(")", "%29");
		}

		/// <summary>
		/// UnixTime に変換
		/// </summary>
		public static long ToUnixTime(this DateTime target)
		{
			// The subtraction ignores Kind, so pass a UTC value; the cast truncates, e.g. 1.9
			// seconds after the epoch gives 1.
			return (long)(target - unixEpoch).TotalSeconds;
		}
	}
	// リクエスト用パラメーター
	public class Parameter
	{
	    public string name = string.Empty;
	    public string value = string.Empty;

		public Parameter(string n, string v) { name = n; value = v; }

		/// <summary>
		/// URL用のクエリパラメーターに変換
		/// </summary>
		public string ToQueryParameter()
		{
		    // Nothing is encoded here; name and value must already be encoded, e.g. via UrlEncode.
		    return name + "=" + value;
		}
	}
}
