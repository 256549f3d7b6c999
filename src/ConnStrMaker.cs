/*
 * Finds placeholders written as ~~Name~~ in a connection string and lists their names as prompts,
 * then builds the final string by substituting answers given in the same order.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Specialized;

namespace PelroLio.WinQry
{
	class ConnStrMaker
	{
		string myConnStr;
		Regex  myRegex = new Regex("~~[^~~]*~~");

		public ConnStrMaker(string connStr)
		{
			myConnStr = connStr;
		}

		public StringCollection GetPrompts()
		{
			StringCollection col = new StringCollection();

			for(Match match = myRegex.Match(myConnStr); match.Success; match = match.NextMatch())
			{
				Group  group  = match.Groups[0];
				string text   = group.ToString();
				string prompt = text.Replace("~", "");

				col.Add(prompt);
			}

			return col;
		}

		/// <summary>
		/// answers must hold at least one entry per placeholder; "Srv=~~Host~~;Pwd=~~Pass~~" with
		/// {"db1","x"} gives "Srv=db1;Pwd=x".
		/// </summary>
		public string GetConnStr(StringCollection answers)
		{
			Match match = myRegex.Match(myConnStr);
			string connStr = myConnStr;
			
			int idx = 0;
			
			for(; match.Success; match = match.NextMatch())
			{
				Group group = match.Groups[0];	
				string text = group.ToString();

				connStr = connStr.Replace(text, answers[idx++]);					
			}

			return connStr;
		}
    }
}
