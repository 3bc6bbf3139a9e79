/*
 * Resolves types by full name from the assemblies already in the app domain and from extra
 * assembly files registered by path. Loaded assemblies are cached in a static table keyed by path,
 * so each path is loaded at most once.
 */
using System;
using System.Collections;
using System.Reflection;

namespace App.Portable.Utils
{
	public class ClassPathLoader
	{
		private static Hashtable AssemblyList = new Hashtable();

		public static void addClassPath(string path)
		{
			if (Tools.isEmpty(path))
			{
				return;
			}
			if (AssemblyList[path] == null)
			{
				Assembly asms = Assembly.LoadFrom(path);
				if (asms != null)
				{
					AssemblyList.Add(path, asms);
				}
			}
		}

		public static void addClassPaths(string[] pathlist)
		{
			if (pathlist == null)
			{
				return;
			}
			int size = pathlist.Length;
			for (int i = 0; i < size; i++)
			{
				addClassPath(pathlist[i]);
			}
		}

		public static Type loadClass(string fullclassname)
		{
			Assembly[] asmlist = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly asm in asmlist)
			{
				Type type = findTypeFromAssembly(asm, fullclassname);
				if (type != null)
				{
					return type;
				}
			}
			// Registered assemblies are searched only after every assembly in the current domain,
			// so a name found in both resolves to the domain copy.
			foreach (Assembly asm in AssemblyList.Values)
			{
				Type type = findTypeFromAssembly(asm, fullclassname);
				if (type != null)
				{
					return type;
				}
			}
			return null;
		}

		private static Type findTypeFromAssembly(Assembly asm, string fullclassname)
		{
			if (asm == null)
			{
				return null;
			}
			Module[] modulelist = asm.GetModules();
			int size = modulelist.Length;
			for (int i = 0; i < size; i++)
			{
				// Module.GetType returns null when the name is absent from this module, so the
				// loop moves on to the next one.
				Type clazz = modulelist[i].GetType(fullclassname);
				if (clazz != null)
				{
					return clazz;
				}
			}
			return null;
		}
	}
}
