/*
 * Stores name/value pairs, with names matched regardless of case, and converts them to and from
 * one line of name=value items joined by '&'. Special characters are escaped as %name; entities so
 * values can hold spaces, quotes, '&', '=' and '%'.
 */
using System.Linq;
using System.Collections.Generic;

namespace Lorletor.Utils
{
	public class ValuePairLine
	{
		public const char SEP='&';
		public Dictionary<string,string> Values { get; }
		
		public ValuePairLine()
		{
			Values=new Dictionary<string,string>(System.StringComparer.InvariantCultureIgnoreCase);
		}
		
		public void Add(string name,string value)
		{
			Values[name]=value;
		}
		
		public void Remove(string name)
		{
			Values.Remove(name);
		}
		
		public string GetValue(string name)
		{
			string ret;
			if(Values.TryGetValue(name,out ret))
				return ret;
			else return null;
		}
		
		/// <summary>
		/// Existing pairs are kept and matching names are overwritten. Items whose '=' is first or
		/// last (empty name or value) are skipped, so a null value written by GetLine as "name=" is
		/// lost on reading back.
		/// </summary>
		public void SetByLine(string line)
		{
			foreach(var pairStr in line.Split(new [] {SEP},System.StringSplitOptions.RemoveEmptyEntries))
			{
				var sep=pairStr.IndexOf('=');
				if(sep>=1&&sep<pairStr.Length-1)
				{
					Values[xDecode(pairStr.Substring(0,sep))]=xDecode(pairStr.Substring(sep+1));						
				}
			}
		}
		
		public string GetLine()
		{
			return string.Join(SEP.ToString(),Values.Select(kvp=>xEncode(kvp.Key)+"="+xEncode(kvp.Value)));
		}
		
		private string xEncode(string raw)
		{
			// '%' is escaped first and restored last in xDecode, so a literal "%amp;" becomes
			// "%perc;amp;" and round-trips unchanged.
			return raw?.Replace("%","%perc;").Replace("\"","%quot;").Replace("&","%amp;").Replace(" ","%sp;").Replace("=","%eq;");
		}
		
		private string xDecode(string encoded)
		{
			return encoded?.Replace("%eq;","=").Replace("%sp;"," ").Replace("%amp;","&").Replace("%quot;","\"").Replace("%perc;","%");			
		}
		
	}
}
