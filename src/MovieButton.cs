/*
 * Drives a button from a remotely hosted JSON description. The JSON and a PNG of its image are
 * cached in PlayerPrefs, and the button's children, labels, texture and background are decorated
 * from that cache. Each localization load waits for loading to finish and decorates at once from
 * the cached copy. When a URL is set, it also downloads fresh data and decorates again afterwards;
 * with no URL the cache is cleared. The JSON is stored under saveName and the image as base64
 * under its own URL.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Fields are filled from the JSON keys named in the attributes, and the colors are parsed from
/// their hex strings on every read.
/// </summary>
public class MovieButtonData {
	[JSON.JsonName("image")]
	public string ImageUrl;
	[JSON.JsonName("headline")]
	public string HeadlineText;
	[JSON.JsonName("body")]
	public string BodyText;
	[JSON.JsonName("textcolor")]
	public string TextColorHex;
	[JSON.JsonName("backgroundcolor")]
	public string BackgroundColorHex;
	[JSON.JsonName("url")]
	public string LinkUrl;
	[JSON.JsonName("hidden")]
	public bool Hidden = false;
	[JSON.JsonName("visible")]
	public bool Visible = true;

	public Color TextColor {
		get {
			return ColorExtensions.FromHex(Color.white, TextColorHex);
		}
	}
	public Color BackgroundColor {
		get {
			return ColorExtensions.FromHex(Color.white, BackgroundColorHex);
		}
	}

	public bool ShouldDisplay {
		get {
			// Hides only when visible is false and hidden is true. JSON with just "hidden": true
			// still displays, because Visible keeps its default of true.
			return Visible || !Hidden;
		}
	}
}

public class MovieButton : MonoBehaviour {
	
	[SerializeField]
	private string saveName = "MovieButtonJSON";

	[SerializeField]
	private SerializedString jsonUrl;
	[SerializeField]
	private UILabel headline;
	[SerializeField]
	private UILabel body;
	[SerializeField]
	private bool allowTextColorChange;
	[SerializeField]
	private UIWidget background;
	[SerializeField]
	private bool allowBackgroundColorChange;
	[SerializeField]
	private UITexture texture;

	/// <summary>
	/// Last successfully parsed data; a failed parse leaves the previous value in place.
	/// </summary>
	private MovieButtonData data;
	/// <summary>
	/// Box the image is fitted into, taken from the texture widget's size on its first decoration.
	/// </summary>
	private Vector2 maxImageSize;
	private Texture2D shownImage;
	
	void Start() {
		// Re-runs the whole update on every localization load, so texts and data are refreshed
		// then.
		Localization.onLocalizationLoaded += StartButtonUpdate;
		StartButtonUpdate();
	}

	void OnDestroy() {
		Localization.onLocalizationLoaded -= StartButtonUpdate;
	}
	
	private void StartButtonUpdate() {
		Coroutines.Run(WaitForLocalization());
	}

	IEnumerator WaitForLocalization() {
		// Nothing is read or decorated until localization reports that it has finished loading.
		while(!Localization.loadingFinished) {
			yield return null;
		}
		// Decorate below runs right away from the cached JSON without waiting for the download,
		// which decorates again when it is done.
		if(!string.IsNullOrEmpty(jsonUrl.value.Value)) {
			Coroutines.Run(DownloadJSON());
		} else {
			PlayerPrefs.DeleteKey(saveName);
		}
		Decorate();
	}

	IEnumerator DownloadJSON() {
		// In the editor every "@" is removed from the URL; the same rule decides visibility in
		// Decorate.
		var request = new WWW(Application.isEditor ? jsonUrl.value.Value.Replace("@", string.Empty) : jsonUrl.value.Value);
		if(!string.IsNullOrEmpty(request.url)) {
			yield return request;
			
			if(string.IsNullOrEmpty(request.error)) {
				// The JSON is cached before it is parsed, so a text that fails to parse is still
				// kept and Decorate tries it again.
				PlayerPrefs.SetString(saveName, request.text);
				Debug.Log("LOADED MOVIE BTN JSON: " + PlayerPrefs.GetString(saveName));
				try {
					data = JSON.ToObject<MovieButtonData>(PlayerPrefs.GetString(saveName));
				} catch (Exception ex) {
					Debug.LogError("COULD NOT PARSE MOVIE BUTTON JSON: " + ex);
				}

				if(data != null && !string.IsNullOrEmpty(data.ImageUrl)) {
					request = new WWW(data.ImageUrl);
					yield return request;
					if(string.IsNullOrEmpty(request.error)) {
						var image = new Texture2D(4, 4);
						request.LoadImageIntoTexture(image);
						try {
							// The image is re-encoded to PNG and kept as base64 text keyed by its
							// URL, which DecorateTexture reads back.
							PlayerPrefs.SetString(data.ImageUrl, Convert.ToBase64String(image.EncodeToPNG()));
						} catch (Exception ex) {
							Debug.LogError("COULD NOT ENCODE MOVIE BUTTON IMAGE: " + ex);
						}
					} else {
						Debug.LogError("COULD NOT DOWNLOAD MOVIE BUTTON IMAGE: " + request.error);
					}
				}
			} else {
				Debug.LogError("COULD NOT DOWNLOAD MOVIE BUTTON JSON: " + request.error + " url: " + request.url);
				// A failed JSON download clears the cache, so the button hides after the Decorate
				// below.
				PlayerPrefs.DeleteKey(saveName);
			}
		} else {
			PlayerPrefs.DeleteKey(saveName);
		}
		Decorate();
	}

	private void Decorate() {
		if(PlayerPrefs.HasKey(saveName)) {
			try {
				data = JSON.ToObject<MovieButtonData>(PlayerPrefs.GetString(saveName));
			} catch (Exception ex) {
				Debug.LogError("COULD NOT PARSE MOVIE BUTTON JSON: " + ex);
			}
		} else {
			data = null;
		}
		// Shown only with parsed data that allows display and a URL that is non-empty after the
		// editor's "@" removal.
		var visible = data != null && data.ShouldDisplay && !string.IsNullOrEmpty(Application.isEditor ? jsonUrl.value.Value.Replace("@", string.Empty) : jsonUrl.value.Value);

		// Hiding acts on the children only, so this component stays active and can show them again
		// later.
		SetEnabled(visible);
		if(visible) {
			DecorateHeadline();
			DecorateBody();
			DecorateTexture();
			DecorateBackground();
		}
	}

	private void DecorateHeadline() {
		if(headline != null) {
			if(!string.IsNullOrEmpty(data.HeadlineText)) {
				headline.text = new UnlocalizedStringItem(data.HeadlineText, headline.stringEffect);
				if(allowTextColorChange) {
					headline.color = data.TextColor;
				}
			}
			// An empty headline disables the label, whatever text it held before.
			headline.enabled = !string.IsNullOrEmpty(data.HeadlineText);
		}
	}

	private void DecorateBody() {
		if(body != null) {
			if(!string.IsNullOrEmpty(data.BodyText)) {
				body.text = new UnlocalizedStringItem(data.BodyText, body.stringEffect);
				if(allowTextColorChange) {
					body.color = data.TextColor;
				}
			}
			body.enabled = !string.IsNullOrEmpty(data.BodyText);
		}
	}

	private void DecorateTexture() {
		if(texture != null) {
			// Taken once, from the first size, so later images are always fitted into the original
			// box rather than into the previous image's size.
			if(maxImageSize.magnitude <= 0.0f) {
				maxImageSize = new Vector2(texture.width, texture.height);
			}

			// Availability rests on the cached entry, so the texture is enabled even if decoding
			// it fails below.
			bool hasImage = !string.IsNullOrEmpty(data.ImageUrl) && PlayerPrefs.HasKey(data.ImageUrl);
			if(hasImage) {
				var image = new Texture2D(4, 4, TextureFormat.ARGB32, false);
				if(image.LoadImage(Convert.FromBase64String(PlayerPrefs.GetString(data.ImageUrl)))) {
					// The image of an earlier decoration is let go, so the textures don't pile up.
					Destroy(shownImage);
					shownImage = image;
					texture.mainTexture = image;
					// Fits the image inside the box and keeps its aspect ratio. With a 200x100
					// box, a 400x100 image is wider (4 > 2) and becomes 200x50, while a 100x100
					// image is fitted by height and becomes 100x100.
					if((float)image.width / (float)image.height > maxImageSize.x / maxImageSize.y) {
						texture.width = Mathf.RoundToInt(maxImageSize.x);
						texture.height = Mathf.RoundToInt(texture.width / ((float)image.width / (float)image.height));
					} else {
						texture.height = Mathf.RoundToInt(maxImageSize.y);
						texture.width = Mathf.RoundToInt(texture.height / ((float)image.height / (float)image.width));
					}
				}
			}
			texture.enabled = hasImage;
		}
	}

	private void DecorateBackground() {
		if(background != null && allowBackgroundColorChange) {
			background.color = data.BackgroundColor;
		}
	}

	private void SetEnabled(bool visible) {
		for(int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(visible);
		}
	}

	void OnClick() {
		// Uses the last parsed data, the same data that Decorate used.
		if(!string.IsNullOrEmpty(data.LinkUrl)) {
			Application.OpenURL(data.LinkUrl);
		}
	}
}
