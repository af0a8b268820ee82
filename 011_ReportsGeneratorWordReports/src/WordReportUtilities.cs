/*
 * Static helpers that prepare values for Open XML Word reports: multi-line text becomes runs with
 * line breaks, Base64 text or byte arrays become readable streams, and amounts become en-US
 * currency strings. They also pick the longer of two diagnosis lists, choose a hex color by visit
 * type, build the logo URI, and cap text length.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Mibemex;
using System;
using System.Globalization;
using System.IO;

namespace ReportsGenerator.WordReports
{
	public class WordReportUtilities
	{
		public WordReportUtilities()
		{
		}

		/// <summary>
		/// Splitting on CR and LF and dropping empty entries means "\r\n" and blank lines add no
		/// empty Text. Each kept line is followed by a Break, including the last, and an empty
		/// input appends nothing.
		/// </summary>
		public static void ConvertBreaks(ref Run currentRun, string comments)
		{
			foreach (string comment in comments.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				currentRun.Append(
					new Text(comment)
					{
						Space = SpaceProcessingModeValues.Preserve
					}
				);
				currentRun.Append(new Break());
			}
		}

		/// <summary>
		/// Convert.FromBase64String throws FormatException on invalid input, before any stream is
		/// created.
		/// </summary>
		public static Stream GetBinaryDataStream(string base64String)
		{
			Stream binaryDataStream = new MemoryStream(Convert.FromBase64String(base64String));
			return binaryDataStream;
		}



		public static Stream GetBinaryDataStream(byte[] bytes)
		{
			Stream binaryDataStream = new MemoryStream(bytes);
			return binaryDataStream;
		}


		/// <summary>
		/// A null array counts as missing, so arrays of 3 and 5 give 5, one null array gives the
		/// other's length, and two nulls give 0.
		/// </summary>
		public static int GetDiagnosisLength(string[] providerDiagnosis, string[] reviewerDiagnosis)
		{
			if (providerDiagnosis != null && reviewerDiagnosis != null)
			{
				if (providerDiagnosis.Length >= reviewerDiagnosis.Length)
				{
					return providerDiagnosis.Length;
				}
				else
				{
					return reviewerDiagnosis.Length;
				}
			}
			else if (providerDiagnosis != null)
			{
				return providerDiagnosis.Length;
			}
			else if (reviewerDiagnosis != null)
			{
				return reviewerDiagnosis.Length;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Null amounts show "$0.00"; other values go to the non-nullable overload below.
		/// </summary>
		public static string DisplayAsMoney(float? amount)
		{
			if (amount.HasValue)
			{
				return DisplayAsMoney(amount.Value);
			}
			else
			{
				return "$0.00";
			}
		}

		public static string DisplayAsMoney(double? amount)
		{
			if (amount.HasValue)
			{
				return DisplayAsMoney(amount.Value);
			}
			else
			{
				return "$0.00";
			}
		}

		public static string DisplayAsMoney(decimal? amount)
		{
			if (amount.HasValue)
			{
				return DisplayAsMoney(amount.Value);
			}
			else
			{
				return "$0.00";
			}
		}

		/// <summary>
		/// The fixed en-US culture keeps output independent of the server locale, so 1234.5 gives
		/// "$1,234.50".
		/// </summary>
		public static string DisplayAsMoney(float amount)
		{
			return amount.ToString("C2", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
		}

		public static string DisplayAsMoney(double amount)
		{
			return amount.ToString("C2", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
		}

		public static string DisplayAsMoney(decimal amount)
		{
			return amount.ToString("C2", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
		}

		/// <summary>
		/// A sick visit takes precedence over a preventative one.
		/// </summary>
		public static string GetVisitColor(bool isSickVisit, bool isPreventativeVisit, bool useBlackAsDefault)
		{
			if (isSickVisit)
			{
				return "6495ED";
			}

			if (isPreventativeVisit)
			{
				return "FF0000";
			}

			if (useBlackAsDefault)
			{
				return "000000";
			}

			return "800000";
		}

		public static Uri GetLogoImageURI()
		{
			return new Uri(MibemexVariables.MibemexDirectory + "mibemexlogo1.png", UriKind.RelativeOrAbsolute);
		}

        /// <summary>
        /// Longer text keeps theMaxLength - 3 characters plus "...", so 40 characters with a
        /// maximum of 32 become 29 characters plus "...", 32 in total.
        /// </summary>
        public static String truncateText(String theText, int theMaxLength = 32767)
        {
			if (theText.Length > theMaxLength)
			{
				return theText.Substring(0, theMaxLength - 3) + "...";
            }

			return theText;
        }
    }
}
