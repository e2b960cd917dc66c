// Stand-in for HybridCLR's runtime: checks AOT metadata images and loads differential hybrid
// assemblies with plain .NET loading.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.PortableExecutable;

namespace HybridCLR
{
	public enum LoadImageErrorCode
	{
		OK,
		BAD_IMAGE_FORMAT,
		AOT_ASSEMBLY_NOT_FIND,
	}

	public enum HomologousImageMode
	{
		SuperSet,
	}

	public static class RuntimeApi
	{
		/// <summary>
		/// Unlike HybridCLR, which registers the image as metadata for AOT generics, this only
		/// checks the bytes hold PE metadata and ignores mode.
		/// </summary>
		public static LoadImageErrorCode LoadMetadataForAOTAssembly(byte[] dllBytes, HomologousImageMode mode)
		{
			try
			{
				using var reader = new PEReader(new MemoryStream(dllBytes));
				return reader.HasMetadata ? LoadImageErrorCode.OK : LoadImageErrorCode.BAD_IMAGE_FORMAT;
			}
			catch (BadImageFormatException)
			{
				return LoadImageErrorCode.BAD_IMAGE_FORMAT;
			}
		}

		public static LoadImageErrorCode LoadOriginalDifferentialHybridAssembly(string assemblyName)
		{
			try
			{
				Assembly.Load(assemblyName);
				return LoadImageErrorCode.OK;
			}
			catch (FileNotFoundException)
			{
				return LoadImageErrorCode.AOT_ASSEMBLY_NOT_FIND;
			}
		}

		public static LoadImageErrorCode LoadDifferentialHybridAssemblyWithMetaVersion(byte[] dllBytes, byte[] pdbBytes, byte[] originalMetaVersionBytes, byte[] currentMetaVersionBytes)
		{
			try
			{
				Assembly.Load(dllBytes, pdbBytes);
				return LoadImageErrorCode.OK;
			}
			catch (BadImageFormatException)
			{
				return LoadImageErrorCode.BAD_IMAGE_FORMAT;
			}
		}
	}
}
