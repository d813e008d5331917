/*
 * Loads a web page, collects the addresses of its img tags with HtmlAgilityPack, then downloads
 * each address into the images list. CollectionEditor.ApplyValidatedImages later turns the entries
 * that are also in imagesSelected into tiles. Only one run exists at a time: ParseLaunch stops the
 * previous coroutine before starting a new one, and Parse destroys the previous page's textures
 * before it loads anything. A wait window shows progress. Setting General.onStopLoadImagesFromWeb
 * ends the download loop between two images.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HtmlAgilityPack;

// Картинки со страницы сайта для создания плиток в редакторе коллекций
public class WebParser : MonoBehaviour
{
	public Links links;

	// загруженные картинки страницы и выбранные пользователем из них
	public List<Texture2D> images = new List<Texture2D>();
	/// <summary>
	/// Filled by the editor from images; ApplyValidatedImages adds only textures present in both
	/// lists, then clears this one.
	/// </summary>
	public List<Texture2D> imagesSelected = new List<Texture2D>();

	/// <summary>
	/// Enumerator of the running Parse, or null when idle; ParseLaunch stops it so two runs never
	/// fill images at once.
	/// </summary>
	private IEnumerator parse_coroutine;

	public void ParseLaunch(string _url)
	{
		if (parse_coroutine != null)
		{
			StopCoroutine(parse_coroutine);
		}
		parse_coroutine = Parse(_url);
		StartCoroutine(parse_coroutine);
	}

	private IEnumerator Parse(string _url)
	{
		// убираем картинки прошлой страницы
		imagesSelected.Clear();
		// Destroying the old textures does not affect tiles made from them, because SetPhotoToTile
		// stores rotated copies.
		foreach (Texture2D image in images)
		{
			if (image != null) Destroy(image);
		}
		images.Clear();
		// Clears a cancel request left over from an earlier run, so the new run does not stop at
		// its first image.
		General.onStopLoadImagesFromWeb = false;

		_url = _url.Trim();
		if (!_url.Contains("://"))
		{
			_url = "http://" + _url;
		}

		System.Uri pageUri;
		if (!System.Uri.TryCreate(_url, System.UriKind.Absolute, out pageUri))
		{
			print("WebParser. Bad uri: " + _url);
			parse_coroutine = null;
			yield break;
		}

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт поиск картинок на странице"), true, WaitReason.LoadImagesFromWeb);
		// Lets two frames end before the request starts, so the wait window is drawn first.
		for (int i = 0; i < 2; i++) yield return new WaitForEndOfFrame();

		WWW pageWWW = new WWW(_url);
		yield return pageWWW;

		List<string> imageUris = new List<string>();
		// A failed page request leaves imageUris empty, so the loop does nothing and the wait
		// window still closes at the end.
		if (pageWWW.error == null || pageWWW.error == string.Empty)
		{
			HtmlDocument document = new HtmlDocument();
			document.LoadHtml(pageWWW.text);

			foreach (HtmlNode imgNode in document.DocumentNode.Descendants("img"))
			{
				string src = HtmlEntity.DeEntitize(imgNode.GetAttributeValue("src", string.Empty)).Trim();
				if (src == string.Empty) continue;

				// относительные адреса - от адреса страницы
				System.Uri imageUri;
				// Relative sources resolve against the page address; for example, img/a.png on a
				// page under /catalog/ becomes /catalog/img/a.png.
				if (!System.Uri.TryCreate(pageUri, src, out imageUri)) continue;
				// Sources with any other scheme, such as inline data, are dropped.
				if (imageUri.Scheme != "http" && imageUri.Scheme != "https" && imageUri.Scheme != "file") continue;

				// Repeated addresses are kept once, so each picture downloads once, in page order.
				if (!imageUris.Contains(imageUri.AbsoluteUri))
				{
					imageUris.Add(imageUri.AbsoluteUri);
				}
			}
		}
		else
		{
			print("WebParser. WWW Error: " + pageWWW.error + "\r\nuri: " + _url);
		}
		pageWWW.Dispose();

		for (int i = 0; i < imageUris.Count; i++)
		{
			// отмена в окне ожидания
			if (General.onStopLoadImagesFromWeb) break;

			links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка картинок со страницы") + "\n" + (i + 1) + " " + Translator.GetString("из") + " " + imageUris.Count, true, WaitReason.LoadImagesFromWeb);

			WWW imageWWW = new WWW(imageUris[i]);
			yield return imageWWW;

			if ((imageWWW.error == null || imageWWW.error == string.Empty) && imageWWW.bytes != null && imageWWW.bytes.Length != 0)
			{
				// Bytes that do not decode as an image leave a texture no larger than 8x8, so the
				// size check below rejects them together with real images that are too small.
				Texture2D image = new Texture2D(8, 8, TextureFormat.RGB24, false);
				try
				{
					image.LoadImage(imageWWW.bytes);
				}
				catch
				{
				}

				// не картинка (остаётся заглушка 8x8) или слишком мелкая для плитки
				if (image.width > 8 && image.height > 8)
				{
					// Names the texture after the last path segment of its address, for example
					// a.png.
					image.name = System.IO.Path.GetFileName(new System.Uri(imageUris[i]).LocalPath);
					images.Add(image);
				}
				else
				{
					Destroy(image);
				}
			}
			else
			{
				print("WebParser. WWW Error: " + imageWWW.error + "\r\nuri: " + imageUris[i]);
			}
			imageWWW.Dispose();
		}

		// The flag is reset whether the loop finished or was cancelled.
		General.onStopLoadImagesFromWeb = false;
		links.guiManager.CloseWaitWindow();
		parse_coroutine = null;
	}
}
