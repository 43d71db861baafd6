/*
 * Adds an extension that returns the folder holding an assembly's file.
 */
using System.IO;
using System.Reflection;

namespace Lorletor.Utils
{
  public static class AssemblyEx
  {
    public static string GetDirectory(this Assembly o)
    { return Path.GetDirectoryName(o.Location); }
  }
}
