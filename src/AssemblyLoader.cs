/*
 * Holds one assembly found by simple name and reaches its types, fields, instances and methods
 * through reflection by name. The constructor first takes an assembly already loaded into the
 * AppDomain, else asks Assembly.Load for it; if that throws, the field stays null and the lookups
 * that use ?. answer null.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class AssemblyLoader
{
	private Assembly assembly;

	public AssemblyLoader(string assemblyName)
	{
		// The last one loaded wins, so a differential update loaded from bytes replaces the build's copy.
		assembly = AppDomain.CurrentDomain.GetAssemblies().LastOrDefault(a => a.GetName().Name == assemblyName);
		if (assembly != null)
		{
			return;
		}
		try
		{
			assembly = Assembly.Load(assemblyName);
		}
		catch (Exception e)
		{
			Debug.LogError($"AssemblyLoader {assemblyName} not found: {e.Message}");
		}
	}

	public Type AssemblyGetType(string typeName)
	{
		return assembly?.GetType(typeName);
	}

	public FieldInfo GetField(string typeName, string fieldName)
	{
		return AssemblyGetType(typeName)?.GetField(fieldName);
	}

	/// <summary>
	/// Uses the type's public parameterless constructor; an unknown type name gives null.
	/// </summary>
	public object CreateInstance(string typeName)
	{
		return assembly?.CreateInstance(typeName);
	}

	public object InvokeStaticMethod(string typeName, string methodName, object[] args)
	{
		return InvokeMethod(typeName, methodName, null, args);
	}

	public object InvokeMethod(string typeName, string methodName, object instance, object[] args = null)
	{
		return AssemblyGetType(typeName).GetMethod(methodName).Invoke(instance, args);
	}
}
