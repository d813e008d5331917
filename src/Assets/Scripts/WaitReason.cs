/// <summary>
/// Five wait reasons valued 0 to 4; Other is zero, the default.
/// </summary>
public enum WaitReason
{
	Other, GetBrandsFromPrinevelRu, InstallZipCollection, LoadImagesFromWeb, LoadTilesImages
}
