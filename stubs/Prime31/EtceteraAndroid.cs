// Stand-in for Prime31's EtceteraAndroid: saving to the gallery copies the image into a Gallery folder beside it.
using System.IO;

public static class EtceteraAndroid
{
	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		if (!File.Exists(pathToPhoto)) return false;
		string gallery = Path.Combine(Path.GetDirectoryName(pathToPhoto), "Gallery");
		Directory.CreateDirectory(gallery);
		File.Copy(pathToPhoto, Path.Combine(gallery, title), true);
		return true;
	}
}
