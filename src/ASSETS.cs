
// The asset server folders Auth.GetAssetUrl points at.
public enum ASSETS
{
	json,
	asset,
}
