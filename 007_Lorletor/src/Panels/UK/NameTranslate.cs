/*
 * Replaces each {key} in a name with the matching string from a ResourceManager, keeping the text
 * before, between and after the braces; e.g. "Aux {Board} 2" becomes "Aux " plus the Board
 * resource plus " 2".
 */
using System;
using System.Text;
using System.Resources;

namespace Lorletor.Panels.UK
{
	public class NameTranslate
	{		

		public static ResourceManager RM;

		public static String sTranlate(String name)
		{
			//if there are no magic open braces then return just the plain name!!
			int open = name.IndexOf('{', 0);
			if (open == -1)
				return name;
			//else, begin the real translation work
			StringBuilder sb = new StringBuilder();
			sb.Append(name.Substring(0, open));
			// RM is created on first use if no caller has set it.
			if( RM == null )
				RM = new ResourceManager("Lorletor.Panel.ConfigTransfer.UK.Properties.Resources", typeof(Lorletor.Panel.ConfigTransfer.UK.Properties.Resources).Assembly);
			while (open > -1)
			{
				int clos = name.IndexOf('}', open);
				// An unclosed brace or a key with no resource both throw, with the whole name in
				// the message.
				if (clos == -1)
					throw new Exception(String.Format(Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.TranslationNotExist, name));
				String key = name.Substring(open + 1, clos - open - 1);
				String value = RM.GetString(key);
				if (value == null)
					throw new Exception(String.Format(Lorletor.Panel.ConfigTransfer.UK.Properties.Resources.TranslationNotExist, name));
				sb.Append(value);
				open = name.IndexOf('{', clos);
				if (open == -1)
					sb.Append(name.Substring(clos + 1, name.Length - clos - 1));
				else
					sb.Append(name.Substring(clos + 1, open - clos - 1));
			}

			return sb.ToString();
		}
	}	
}
