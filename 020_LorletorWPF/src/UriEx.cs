using System;
using System.Reflection;
using System.IO;

namespace Lorletor.WPF
{
	public static class UriEx
	{
		// { assembly, name } to "pack://application:,,,/assembly;component/Resources/name"
		public static Uri
		sToResource(
			this System.Reflection.Assembly	assembly,
			string							name
		)
		{
			// Uses the assembly's simple name, without version or key, as the assembly part of the
			// pack address.
			return (sToResource(assembly.GetName().Name, name));
		}

		// { assembly, name, size, .png } to "pack://application:,,,/assembly;component/Resources/name$size.png"
		// - .png default extension
		public static Uri
		sToSizedImage(
			Assembly					assembly,
			string						name,
			int							size
		)
		{
			// The size goes straight after the name: ("close", 16) gives "Resources/close16.png".
			return (sToResource(assembly, name + size + ".png"));
		}

		// { assembly, name } to "pack://application:,,,/assembly;component/Resources/name"
		public static Uri
		sToResource(
			string						assembly,
			string						name
		)
		{
			return (new Uri("pack://application:,,,/" + assembly + ";component/Resources/" + name));
		}

		// { assembly, name } to "pack://application:,,,/assembly;component/path"
		public static Uri
		sToPacked(
			System.Reflection.Assembly	assembly,
			string						name
		)
		{
			return (sToPacked(assembly.GetName().Name, name));
		}

		// { assembly, name } to "pack://application:,,,/assembly;component/path"
		public static Uri
		sToPacked(
			string						assembly,
			string						name
		)
		{
			return (new Uri("pack://application:,,,/" + assembly + ";component/" + name));
		}

		// { path } to full local path
		public static Uri
		sToLocalFile(
			this string					path
		)
		{
			// A relative path resolves against the current directory, so the same input can give
			// different results if that directory changes.
			return (new Uri(
				Path.GetFullPath(path)
			));
		}

		// Exe-Assembly

		// { name, size, .png } to "pack://application:,,/Resources/$name$size.png"
		// - .png default extension
		public static Uri
		sToExeAssSizedImage(
			string						name,
			int							size
		)
		{
			// ("save", 32) gives "Resources/save32.png" in the application's own assembly.
			return (sToExeAssResource(name + size + ".png"));
		}

		// { name } to "pack://application:,,,/Resources/$name"
		public static Uri
		sToExeAssResource(
			string						name
		)
		{
			return (new Uri("pack://application:,,,/Resources/" + name, UriKind.Absolute));
		}

		public const string
		DEFAULT_EXTENSION = "png"
		;
	}
}
