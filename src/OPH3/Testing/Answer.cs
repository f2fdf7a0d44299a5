/*
 * Ask returns defaultAnswer whatever the question, options or rememberAnswer are, so callers get
 * their default without being shown any prompt.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace OPH3.Testing
{
	static class Answer
	{
		// Question => Option1 => Option2 => Default answer => Recorded answer
		static readonly Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<bool, bool>>>> Answers = new Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<bool, bool>>>>();

		public static bool Ask(string question, string option1, string option2, bool defaultAnswer, bool rememberAnswer = true)
		{
			try
			{
                return defaultAnswer;
			}
			catch (Exception)
			{
				return defaultAnswer;
			}
		}
	}
}
