/*
 * Wraps LocalizationManager term lookup: Get returns the translation as is, and GetOrTerm swaps an
 * empty translation for a fallback.
 */
using UnityEngine;

namespace I2.Loc
{
	public static class ScriptLocalization
	{
		public static string Get (string Term, bool FixForRTL=false, int maxLineLengthForRTL=0)
		{
			return LocalizationManager.GetTermTranslation( Term, FixForRTL, maxLineLengthForRTL);
		}

		public static string GetOrTerm(string Term, string fallBack = null, bool FixForRTL=false){
			if (fallBack == null) fallBack = Term;
			string loc = LocalizationManager.GetTermTranslation (Term, FixForRTL, 0);
			// Only an empty result falls back; with no fallBack given, the term itself is
			// returned.
			return loc != string.Empty ? loc : fallBack;
		}
	}
}
