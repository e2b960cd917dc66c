using System.Collections.Generic;

public class AOTGenericReferences
{
	/// <summary>
	/// The AOT assemblies whose metadata Main supplements.
	/// </summary>
	public static readonly IReadOnlyList<string> PatchedAOTAssemblyList = new List<string>
	{
		"mscorlib.dll",
		"System.dll",
		"System.Core.dll",
	};
}
