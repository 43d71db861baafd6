/*
 * Finds and creates types by name, by base type or by a constant marker field, searching the
 * assemblies in the directory given to InitReflection. The first search scans that directory's
 * top-level .dll and .exe files and skips names that match IGNORE_ASSES. It caches an index of
 * each assembly's types by simple name and by full name, and later searches read that cache. An
 * assembly passed in explicitly is added to the cache when first asked for. The FindSingle,
 * ImplementorsOf and Create families all go through FindTypes, and CreateXmlObject chooses the
 * type to deserialize from the XML root element's name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Data;
using Lorletor.Utils.Properties;

namespace Lorletor.Utils
{
  public class Reflection
  {
    /// <summary>
    /// Each scanned file name is compared against these entries with EqualsApproxI, and a match
    /// keeps the file out of the type index. Some entries contain * as a pattern.
    /// </summary>
    public static readonly string[] IGNORE_ASSES = new [] { "HtmlAgilityPack.dll", 
      "BouncyCastle.Crypto.dll", "Ionic.Zip.dll", 
      "DotNetZip.dll", "Xceed.Wpf.*", "Xbim.*", "Esent.Interop.dll", "ICSharpCode.SharpZipLib.dll", 
      "JetBrains.Annotations.dll", "log4net.dll", 
      "Newtonsoft.Json.dll", "Ninject.dll", "System.*", "Microsoft.*", "PdfSharp.*", "Spire.*", "*.vshost.exe", "*vshost32.exe",
      "sqlceca35.dll", "sqlcecompact35.dll", "sqlceer35EN.dll", "sqlceme35.dll", "sqlceoledb35.dll", "sqlceqp35.dll", "sqlcese35.dll",
      "Lorletor.*", "Dallatia.LON.Monitor.exe", "Dallatia.ServiceManage.exe", "Dallatia.SiteMonitor.exe", "Dallatia.SiteMonitorConfig.exe", "Key Generator.exe", "Site Graphics.exe", "Site Graphics Designer.exe", "Site Graphics Key Generator.exe" };

    #region Assemblies

    /// <summary>
    /// Null until the first scan. After that it is replaced, never mutated, through
    /// Interlocked.Exchange, so a reader holding an older dictionary keeps a consistent view.
    /// </summary>
    private static Dictionary<Assembly, AssMap> assemblyTypesCache = null;

    /// <summary>
    /// Index of one assembly's loaded types, filled by xCreateAssMap.
    /// </summary>
    protected class AssMap
    {
      public Assembly Ass { get; }
      /// <summary>
      /// Maps a simple name to every type with that name, since different namespaces or nesting can
      /// share one.
      /// </summary>
      public Dictionary<string, List<Type>> TypeByName { get; }
      /// <summary>
      /// Maps a full name to its type; if a full name repeats, the last type added wins.
      /// </summary>
      public Dictionary<string, Type> TypeByFullname { get; }
      /// <summary>
      /// Builds a fresh array on each call, a snapshot of the full-name index.
      /// </summary>
      public IEnumerable<Type> AllTypes => TypeByFullname.Values.ToArray();

      public AssMap(Assembly ass)
      {
        Ass = ass;
        TypeByName = new Dictionary<string, List<Type>>();
        TypeByFullname = new Dictionary<string, Type>();
      }
    }

    /// <summary>
    /// Keyed by the resolved type, so each type's XmlSerializer is built once and then reused by
    /// CreateXmlObject.
    /// </summary>
    private static readonly CacheCreationTS<Type, XmlSerializer> msSerializerCache
      = new CacheCreationTS<Type, XmlSerializer>();

    #region InitReflection

    /// <summary>
    /// Shared by all threads; set once by InitReflection (through Manage.sInit) before any scan.
    /// </summary>
    private static readonly ThreadValue<string> msExecAssPath = new ThreadValue<string>();

    /// <summary>
    /// Accepts either a directory or a file path; for a file, its containing directory becomes the
    /// scan root. Only a call made before the first scan has effect, because the index built by
    /// that scan is kept and never rebuilt.
    /// </summary>
    public static void InitReflection(string execAssPath)
    {
      msExecAssPath.Value = Files.sIsDirectory(execAssPath) ? execAssPath
        : new FileInfo(execAssPath).DirectoryName;
    }

    /// <summary>
    /// Uses the process's entry assembly rather than the path set by InitReflection, so the two can
    /// differ.
    /// </summary>
    public static string GetEntryAssemblyDirectory()
    {
      return Path.GetDirectoryName(GetEntryAssemblyExe());
    }

    public static string GetEntryAssemblyExe()
    {
      return Path.GetFullPath(Assembly.GetEntryAssembly().Location);
    }

    #endregion

    /// <summary>
    /// Runs the directory scan on first use, then returns every indexed assembly.
    /// </summary>
    public static IEnumerable<Assembly> GetAssemblies()
    {
      return xCodeAssemblies(null).Select(r => r.Ass);
    }

    #endregion

    #region CreateObject

    /// <summary>
    /// Resolves the name through FindSingleType, so an unknown or ambiguous name throws before
    /// anything is constructed.
    /// </summary>
    public static TBaseType CreateObject<TBaseType>(string type)
      where TBaseType : class
    { return CreateObject<TBaseType>(FindSingleType(type, typeof(TBaseType))); }

    /// <summary>
    /// Needs a public parameterless constructor. An instance that cannot be assigned to TBaseType
    /// comes back as null because of the as cast.
    /// </summary>
    public static TBaseType CreateObject<TBaseType>(Type type)
      where TBaseType : class
    {
      return type.GetConstructor(new Type[] { }).Invoke(new object[] { }) as TBaseType;
    }

    #endregion

    #region CreateXmlObject

    public static TBaseType CreateXmlObject<TBaseType>(string xml)
      where TBaseType : class
    {
      var xmldoc = new XmlDocument();
      xmldoc.LoadXml(xml);
      return CreateXmlObject<TBaseType>(xmldoc);
    }

    public static TBaseType CreateXmlObject<TBaseType>(string xml, string typeModify)
      where TBaseType : class
    {
      var xmldoc = new XmlDocument();
      xmldoc.LoadXml(xml);
      return CreateXmlObject<TBaseType>(xmldoc, typeModify);
    }

    /// <summary>
    /// The format "{0}" leaves the root element name unchanged as the type name.
    /// </summary>
    public static TBaseType CreateXmlObject<TBaseType>(XmlDocument xml)
      where TBaseType : class
    { return CreateXmlObject<TBaseType>(xml, "{0}"); }

    public static TBaseType CreateXmlObject<TBaseType>(XmlDocument xml, string typeModify)
      where TBaseType : class
    {
      using (var memStream = new MemoryStream())
      {
        // The document is written to a memory stream and read back so that the serializer gets a
        // reader; setting XmlResolver to null turns off external resolution.
        xml.Save(memStream);
        memStream.Seek(0, SeekOrigin.Begin);
        var reader = new XmlTextReader(memStream);
        reader.XmlResolver = null;
        reader.MoveToContent();
        // MoveToContent has stopped on the root element, whose name is formatted with typeModify.
        // For example, root Pump with typeModify "{0}Config" looks up PumpConfig under TBaseType.
        var serializer = msSerializerCache.Get(FindSingleType(string.Format(typeModify, reader.Name), typeof(TBaseType))
                                               , r => new XmlSerializer(r));
        return serializer.Deserialize(reader) as TBaseType;
      }
    }

    public static string GetXmlObjectName(XmlDocument xml)
    { return GetXmlObjectName(xml, "{0}"); }

    /// <summary>
    /// Applies the same root-name formatting as CreateXmlObject but does not resolve or
    /// deserialize, so it shows which type name would be looked up.
    /// </summary>
    public static string GetXmlObjectName(XmlDocument xml, string typeModify)
    {
      using (var memStream = new MemoryStream())
      {
        xml.Save(memStream);
        memStream.Seek(0, SeekOrigin.Begin);
        var reader = new XmlTextReader(memStream);
        reader.XmlResolver = null;
        reader.MoveToContent();
        return string.Format(typeModify, reader.Name);
      }
    }

    /// <summary>
    /// Uses the caller's serializer instead of resolving a type. The direct cast throws
    /// InvalidCastException on a mismatched result rather than returning null.
    /// </summary>
    public static TBaseType CreateXmlObject<TBaseType>(XmlDocument xml, XmlSerializer seriliazer)
      where TBaseType : class
    {
      using (var memStream = new MemoryStream())
      {
        xml.Save(memStream);
        memStream.Seek(0, SeekOrigin.Begin);
        var reader = new XmlTextReader(memStream);
        reader.XmlResolver = null;
        reader.MoveToContent();
        return (TBaseType)seriliazer.Deserialize(reader);
      }
    }

    #endregion

    #region FindTypes

    public static IEnumerable<Type> FindTypes(string typeName, Type baseType)
    { return FindTypes(typeName, baseType, null); }

    /// <summary>
    /// A name containing a dot is matched exactly by full name, giving at most one candidate per
    /// assembly. Otherwise every type with that simple name in each assembly is tried. Results are
    /// lazy, so the scan runs only when the sequence is enumerated.
    /// </summary>
    public static IEnumerable<Type> FindTypes(string typeName, Type baseType, Assembly ass)
    {
      if (typeName.Contains("."))
      {
        foreach (var ar in xCodeAssemblies(ass))
        {
          Type t;
          if (ar.TypeByFullname.TryGetValue(typeName, out t) && !t.IsAbstract)
            if (t == baseType || t.IsSubclassOf(baseType) || t.GetInterface(baseType.Name) != null)
              yield return t;
        }
      }
      else
        foreach (var ar in xCodeAssemblies(ass))
        {
          List<Type> types;
          if (!ar.TypeByName.TryGetValue(typeName, out types))
            continue;

          foreach (var t in types)
          {
            if (t.IsAbstract)
              continue;

            if (t == baseType || t.IsSubclassOf(baseType) || t.GetInterface(baseType.Name) != null)
              yield return t;
          }
        }
    }

    public static IEnumerable<Type> FindTypes(Type[] baseTypes)
    { return FindTypes(baseTypes, null); }

    /// <summary>
    /// Both a null array and an empty one yield nothing. Otherwise a non-abstract type is returned
    /// only if it satisfies every base type; for example, new[] { typeof(A), typeof(IB) } needs a
    /// type that derives from A and also implements IB.
    /// </summary>
    public static IEnumerable<Type> FindTypes(Type[] baseTypes, Assembly ass)
    {
      if (baseTypes != null)
      {
        if (baseTypes.Length == 0)
          yield break;
        else
          foreach (var ar in xCodeAssemblies(ass))
            foreach (var type in ar.AllTypes)
            {
              if (type.IsAbstract)
                continue;

              if (baseTypes.All(r => type == r || type.IsSubclassOf(r) || type.GetInterface(r.Name) != null))
                yield return type;
            }
      }
    }

    public static Type FindSingleType(string type, Type baseType)
    { return FindSingleType(type, baseType, null); }

    /// <summary>
    /// Throws NotImplementedException both when nothing matches and when more than one type does.
    /// Two non-abstract Foo classes under the base type in different assemblies produce the message
    /// with "2 possibilities".
    /// </summary>
    public static Type FindSingleType(string type, Type baseType, Assembly ass)
    {
      var list = FindTypes(type, baseType, ass).ToArray();

      if (list.Length == 0)
        throw new NotImplementedException($"{baseType.Name} type not found");

      if (list.Length > 1)
        throw new NotImplementedException($"{baseType.Name} type has {list.Length} possibilities.");

      return list[0];
    }

    public static Type FindSingleTypes(Type[] baseTypes)
    { return FindSingleTypes(baseTypes, null); }

    /// <summary>
    /// Applies the same one-match rule to a set of base types; the error messages list the base
    /// type names.
    /// </summary>
    public static Type FindSingleTypes(Type[] baseTypes, Assembly ass)
    {
      var list = FindTypes(baseTypes, ass).ToArray();

      if (list.Length == 0)
        throw new NotImplementedException($"[{string.Join(", ", baseTypes.Select(r => r.Name))}] type not found");

      if (list.Length > 1)
        throw new NotImplementedException($"[{string.Join(", ", baseTypes.Select(r => r.Name))}] type has {list.Length} possibilities.");

      return list[0];
    }

    #endregion

    #region FindTypeFor

    /// <summary>
    /// Each implementor's public field fieldName must be a constant whose value Equals typeid. A
    /// missing field or a non-constant field throws inside the try, and that type is skipped. The
    /// boxed types must agree: an int constant 5 matches typeid 5 but not 5L. When nothing matches,
    /// allowNull chooses between returning null and throwing NotImplementedException.
    /// </summary>
    public static Type FindTypeFor<TTypeId>(Type baseType, string fieldName, TTypeId typeid, bool allowNull)
    {
      foreach (var type in ImplementorsOf(baseType))
      {
        try
        {
          if (type.GetField(fieldName)
            .GetRawConstantValue()
            .Equals(typeid))
            return type;
        }
        catch { }
      }

      if (allowNull) return null;
      else throw new NotImplementedException();
    }

    #endregion

    #region ImplementorsOf

    /// <summary>
    /// Every non-abstract type in the indexed assemblies that equals, derives from or implements
    /// baseType.
    /// </summary>
    public static Type[] ImplementorsOf(Type baseType)
    { return FindTypes(new[] { baseType }).ToArray(); }

    public static Type[] ImplementorsOf(ICollection<Type> baseTypes)
    { return FindTypes(baseTypes.ToArray()).ToArray(); }

    #endregion

    #region CreateObjectFor

    /// <summary>
    /// The constructor is chosen from the runtime types of conParams, which are read before the
    /// loop, so a null argument fails there. Inside the loop, any exception, including one Invoke
    /// wraps from the constructor, moves on to the next implementor. NotImplementedException is
    /// thrown only after every implementor has been tried.
    /// </summary>
    public static TBaseType CreateObjectFor<TBaseType, TTypeIdType>(string fieldName, TTypeIdType typeid, params object[] conParams)
      where TBaseType : class
    {
      var types = GetParamTypes(conParams);

      foreach (var type in ImplementorsOf(typeof(TBaseType)))
      {
        try
        {
          if (type.GetField(fieldName)
            .GetRawConstantValue()
            .Equals(typeid))
          {
            var obj1 = type.GetConstructor(types)
              ?.Invoke(conParams)
              as TBaseType;
            if (obj1 != null) return obj1;
          }
        }
        catch { }
      }

      throw new NotImplementedException();
    }

    #endregion

    #region Create

    /// <summary>
    /// Selects the constructor the same way as CreateObjectFor but for a known type. A missing
    /// constructor and a result not assignable to TBaseType both end in NotImplementedException.
    /// </summary>
    public static TBaseType Create<TBaseType>(Type type, params object[] conParams)
      where TBaseType : class
    {
      var obj1 = type.GetConstructor(GetParamTypes(conParams))
        ?.Invoke(conParams)
        as TBaseType;
      if (obj1 != null) return obj1;

      throw new NotImplementedException();
    }

    #endregion

    #region GetParamTypes

    /// <summary>
    /// A null array gives Type.EmptyTypes, which selects the parameterless constructor.
    /// </summary>
    public static Type[] GetParamTypes(params object[] conParams)
    {
      var types = conParams == null ? Type.EmptyTypes : new Type[conParams.Length];
      if (conParams != null)
        for (var i = 0; i < conParams.Length; i++)
          types[i] = conParams[i].GetType();
      return types;
    }

    #endregion

    #region Create

    /// <summary>
    /// Unlike the generic Create, reports a missing parameterless constructor with a message that
    /// names the type.
    /// </summary>
    public static object Create(Type type)
    {
      var cons = type.GetConstructor(Type.EmptyTypes);
      if (cons == null)
        throw new Exception(string.Format(Resources.TextDoesNotContainEmptyConstructor, type?.FullName));
      return cons.Invoke(null);
    }

    #endregion


    #region CodeAssemblies

    /// <summary>
    /// ReflectionTypeLoadException still carries the types that did load, with nulls in place of
    /// the failures. Dropping those nulls lets a partly loadable assembly still be indexed.
    /// </summary>
    protected static AssMap xCreateAssMap(Assembly ass)
    {
      Type[] types;
      try
      {
        types = ass.GetTypes();
      }
      catch (ReflectionTypeLoadException re)
      {
        types = re.Types.Where(r => r != null).ToArray();
      }

      var map = new AssMap(ass);

      if (types.Length > 0)
      {
        foreach (var t in types)
        {
          List<Type> list;
          if (!map.TypeByName.TryGetValue(t.Name, out list))
            map.TypeByName[t.Name] = list = new List<Type>();
          list.Add(t);

          map.TypeByFullname[t.FullName] = t;
        }
      }

      return map;
    }

    /// <summary>
    /// Copy-on-write: the current index is copied, the new assembly's map is added, and the copy is
    /// published with Interlocked.Exchange. Dictionaries already handed to readers stay untouched.
    /// If the assembly is already indexed, its existing map is returned.
    /// </summary>
    protected static AssMap xAddToExistingCodeAssemblies(Assembly newAss)
    {
      if (newAss == null)
        return null;

      // Ensures the initial scan has run, so assemblyTypesCache is not null below.
      xCodeAssemblies(null);

      AssMap map;
      if (assemblyTypesCache.TryGetValue(newAss, out map))
        return map;

      var newDict = new Dictionary<Assembly, AssMap>();
      foreach (var kvp in assemblyTypesCache)
        newDict[kvp.Key] = kvp.Value;
      newDict[newAss] = map = xCreateAssMap(newAss);

      Interlocked.Exchange(ref assemblyTypesCache
              , newDict);

      return map;
    }

    /// <summary>
    /// With onlyAss null, returns every indexed assembly. Otherwise returns only that assembly's
    /// map, indexing it first if the directory scan did not include it.
    /// </summary>
    protected static IEnumerable<AssMap> xCodeAssemblies(Assembly onlyAss)
    {
      if (msExecAssPath == null)
        throw new Exception("Dallatia.Utils not initiated.");

      Dictionary<Assembly, AssMap> cache = null;
      cache = assemblyTypesCache;

      var so = SearchOption.TopDirectoryOnly;
      if (cache == null)
      {
        cache = new Dictionary<Assembly, AssMap>();

        // Scans only the top level of the InitReflection directory, .dll files before .exe files.
        // Load failures are swallowed so that one bad file does not stop the scan.
        foreach (var ext in new[] { @"*.dll", @"*.exe" })
          foreach (var fi in new DirectoryInfo(msExecAssPath.Value).GetFiles(ext, so))
          {
            if (IGNORE_ASSES.Any(fi.Name.EqualsApproxI)) continue;
            try
            {
              var ass = Assembly.LoadFrom(fi.FullName);

              // Uses the instance already loaded in the AppDomain with the same full name, so
              // lookups by that instance through onlyAss find it in the cache.
              foreach (var ass2 in AppDomain.CurrentDomain.GetAssemblies())
                if (ass2.FullName == ass.FullName)
                {
                  ass = ass2;
                  break;
                }

              cache[ass] = xCreateAssMap(ass);
            }
            catch { }
          }

        // Published only after the whole scan, so no reader sees a partly filled dictionary.
        Interlocked.Exchange(ref assemblyTypesCache
                , cache);
      }

      if (onlyAss != null)
      {
        assemblyTypesCache.TryGetValue(onlyAss, out var map);
        if (map == null)
          map = xAddToExistingCodeAssemblies(onlyAss);
        if (map == null)
          return new AssMap[0];
        return new[] { map };
      }

      return assemblyTypesCache.Values;
    }

    #endregion
  }
}
