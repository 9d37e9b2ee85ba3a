// Stand-in for the HybridCLR plug-in's RuntimeApi: .NET needs no AOT metadata, so loading checks that the bytes are an assembly image and accepts it.
namespace HybridCLR
{
    public enum HomologousImageMode { Consistent, SuperSet }

    public enum LoadImageErrorCode { OK = 0, BAD_IMAGE = 1, NOT_IMPLEMENT = 2, AOT_ASSEMBLY_NOT_FIND = 3, HOMOLOGOUS_ONLY_SUPPORT_AOT_ASSEMBLY = 4, HOMOLOGOUS_ASSEMBLY_HAS_LOADED = 5 }

    public static class RuntimeApi
    {
        public static LoadImageErrorCode LoadMetadataForAOTAssembly(byte[] dllBytes, HomologousImageMode mode)
        {
            bool pe = dllBytes != null && dllBytes.Length > 64 && dllBytes[0] == 'M' && dllBytes[1] == 'Z';
            return pe ? LoadImageErrorCode.OK : LoadImageErrorCode.BAD_IMAGE;
        }
    }
}
