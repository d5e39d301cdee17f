/*
 * Keeps the current language in static state, English until one is set. Serialized String fields
 * pick their matching text from that setting on each read.
 */
using UnityEngine;
using System;

public class Localize
{

	public enum Language
	{
		JAPANESE,
		ENGLISH,
		KOREAN,
		MAX
	};


	private static bool sIsConfigured = false;

	private static Language sLanguage = Language.ENGLISH;

	public static Language GetLanguage() 
	{
		return sLanguage;
	}

	public static bool IsConfigured()
	{
		return sIsConfigured;
	}

	public static void SetLanguage(string iLanguage)
	{
		// Enum.Parse needs an exact member name such as "KOREAN" and throws on anything else.
		SetLanguage((Language)Enum.Parse(typeof(Language), iLanguage));
		sIsConfigured = true;
	}

	public static void SetLanguage(Language iLanguage)
	{
		sLanguage = iLanguage;
		sIsConfigured = true;
	}

	
	[System.Serializable]
	public class String
	{
		public string Japanese;
		public string English;
		public string Korean;
		
		/// <summary>
		/// Reads the language at call time, so a later language switch changes the result; MAX
		/// matches no case and returns null.
		/// </summary>
		public string Get()
		{
			string aText = null;
			switch (Localize.GetLanguage()) {
				case Language.JAPANESE:
					aText = Japanese;
					break;
				case Language.ENGLISH:
					aText = English;
					break;
				case Language.KOREAN:
					aText = Korean;
					break;
			}
			return aText;
		}
		
		public override string ToString()
		{
			return Get();
		}
		
		public static implicit operator string(String iValue)
		{
			return iValue.Get();
		}
	}
}
