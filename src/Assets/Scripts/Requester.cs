/*
 * Exchanges data with the store's server script through Unity's legacy WWW API. Each public
 * coroutine builds a WWWForm with a "reason" field plus context fields, then waits on SendRequest.
 * SendRequest posts the form and, depending on the reason, parses the text reply into objects
 * reached through links: settings, the parser catalogue, the budget, social sharing and the GUI.
 * Catalogue loading has to run in order: brands, then the collections of one brand, then the tiles
 * of one collection, because each step looks up the list the previous one filled. The raw reply
 * sits in the shared response field, and callers read it right after their own request finishes.
 * The order coroutines turn the budget into semicolon-separated text and then post it, pass it to
 * page JavaScript, or open a basket URL.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class Requester : MonoBehaviour 
{
	/// <summary>
	/// Hub that gives access to the other components. Every method dereferences it without a check,
	/// so it has to be assigned before any coroutine here starts.
	/// </summary>
	public Links links;
	/// <summary>
	/// Overwritten by every SendRequest call. It holds either the reply text or "Error:\r\n"
	/// followed by the network error, which is why callers test it with StartsWith("Error").
	/// </summary>
	[HideInInspector] public string response = string.Empty;

	/// <summary>
	/// Starts true. Only the createOrder and createOrder_quavirix branches change it, so a failed
	/// network request leaves whatever value the previous order set.
	/// </summary>
	[HideInInspector] public bool orderAccepted = true;
	[HideInInspector] public string orderServerAnswer = string.Empty;

	/// <summary>
	/// Set by the uploadProgect reply branch. On failure, the server's message goes into
	/// uploadDesignProjectServerAnswer.
	/// </summary>
	[HideInInspector] public bool uploadDesignProjectAccepted = true;
	[HideInInspector] public string uploadDesignProjectServerAnswer = string.Empty;

	[HideInInspector] public List<CheckSumForDesignProject> checkSumsForDesignProjects = new List<CheckSumForDesignProject>();

	/// <summary>
	/// Posts the form to the configured store script, waits for the reply, and dispatches on
	/// _reason. Each reason has its own reply format, and that format's fields are written into
	/// shared state. Reasons that match no branch only store the text in response. The method
	/// contains nested yields, so callers that need the parsed result must yield on it through
	/// StartCoroutine.
	/// </summary>
	public IEnumerator SendRequest(WWWForm _form, string _reason)
	{
		print("Вызов метода, посылающего запрос, с reason: " + _reason);

		string storeScriptUri = links.settingsManager.storeScriptUri;
		// When the configured script URI contains this host, three reasons are sent to separate
		// fixed scripts instead. Every other reason goes to storeScriptUri unchanged.
		if (storeScriptUri.Contains("tileshop.example"))
        {
			if (_reason == "SendDesignProjectToMail_Syvadex" || _reason == "DownloadPrintableBudgetToDrive_Syvadex")
            {
				storeScriptUri = "http://tiles-vendor.example/uploads/others/WebGLTest/Test_01/ServerScript.php";
			}
			if (_reason == "UploadDesignProject_Syvadex")
			{
				storeScriptUri = "http://tiles-vendor.example/uploads/others/WebGLTest/Store/test.php";
			}

		}

		// Passing a WWWForm makes this a POST request. The yield suspends the coroutine until the
		// transfer finishes or fails.
		WWW www = new WWW(storeScriptUri, _form);
		yield return www;

		// A null or empty error counts as success. Anything else falls through to the else branch
		// at the end, which stores the error text in response.
		if (www.error == null || www.error == string.Empty)
		{
			response = www.text;

			// The glue reply has one glue per line and nine semicolon-separated fields per line,
			// in the order the initializer reads them.
			if (_reason == "getListOfGlues")
            {
				// The list is cleared only when the reply has text, so an empty reply keeps the
				// previously loaded glues.
				if (!string.IsNullOrEmpty(response))
                {
					links.glueManager.Glues.Clear();
				}
				string[] newLines = response.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
				foreach (var glueLine in newLines)
                {
					var parameters = glueLine.Split(new string[] { ";" }, System.StringSplitOptions.None);
					// Lines with fewer than nine fields are skipped. Lines with extra fields are
					// accepted, and the extras are ignored.
					if (parameters.Length < 9)
					{
						continue;
					}
					// Sizes arrive as text such as "30x60". Both the Latin x and its look-alike
					// character are turned into ';' so that Tools.StringToV2 receives "30;60".
					// Only the exact lowercase text "true" sets an allow flag.
					Glue newGlue = new Glue()
					{
						article = parameters[0],
						imageUri = parameters[1],
						allowGranite = parameters[2] == "true",
						allowCeramic = parameters[3] == "true",
						maxSizeGranite = Tools.StringToV2(parameters[4].Replace("x", ";").Replace("х", ";")),
						maxSizeCeramic = Tools.StringToV2(parameters[5].Replace("x", ";").Replace("х", ";")),
						expense = Tools.TrimStringToFloat_float(parameters[6]),
						weight = Tools.TrimStringToFloat_float(parameters[7]),
						price = Tools.TrimStringToFloat_float(parameters[8])
					};
					links.glueManager.Glues.Add(newGlue);
				}
			}

			// Expects exactly "index;uri". Any other number of fields leaves both social fields
			// unchanged.
			if (_reason == "UploadDesignProject_Syvadex")
            {
				string response0 = response.Trim();
				string[] parts0 = response0.Split(new string[] { ";" }, System.StringSplitOptions.None);
				if (parts0.Length == 2)
				{
					links.social.syvadexDesignProjectIndex = parts0[0];
					links.social.syvadexDesignProjectUri = parts0[1];
				}
			}

			// The first field is compared case-insensitively with the server's success literal. On
			// a match, the translated success text is shown. Otherwise the second field, or an
			// empty string, becomes the status.
			if (_reason == "SendDesignProjectToMail_Syvadex")
			{
				string response0 = response.Trim();
				string[] parts0 = response0.Split(new string[] { ";" }, System.StringSplitOptions.None);
				if (parts0.Length > 0)
				{
					if (parts0[0].Equals("успех", System.StringComparison.CurrentCultureIgnoreCase))
					{
						links.social.syvadex_mailSendDescription = Translator.GetString("Дизай-проект успешно отправлен на email");
					}
					else
					{
						string description = string.Empty;
						if (parts0.Length > 1)
						{
							description = parts0[1];
						}
						links.social.syvadex_mailSendDescription = description;
					}
				}
				// An empty status, whether from a failure reply without a message or an empty
				// server message, is replaced by the translated unknown-status text.
				if (links.social.syvadex_mailSendDescription == string.Empty)
				{
					links.social.syvadex_mailSendDescription = Translator.GetString("Статус неизвестен");
				}
			}

			if (_reason == "DownloadPrintableBudgetToDrive_Syvadex")
			{
				string response0 = response.Trim();
				string[] parts0 = response0.Split(new string[] { ";" }, System.StringSplitOptions.None);
				// A single field is taken as the download URI. For any other field count, the
				// download below uses whatever URI the field held before.
				if (parts0.Length == 1)
				{
					links.social.syvadexPrintableBudgetUri = parts0[0];
				}

				// Second request, a plain GET, that fetches the file itself. On success, the bytes
				// are kept and handed to DownloadFileViaJavascript. On failure, only the error is
				// logged.
				WWW downloadWWW = new WWW(links.social.syvadexPrintableBudgetUri);
				yield return downloadWWW;

				if (string.IsNullOrEmpty(downloadWWW.error))
                {
					links.social.syvadexPrintableBudgetBytes = downloadWWW.bytes;
					links.social.DownloadFileViaJavascript(links.social.syvadexPrintableBudgetBytes);
				}
				else
                {
					Debug.Log(downloadWWW.error);
                }
			}

			// The store names are ';'-separated and each one is trimmed. A new list replaces the
			// old one on every reply.
			if (_reason == "getListOfStores")
            {
				links.settingsManager.storesList = new List<string>();
				string response0 = response;
				string[] parts0 = response0.Split(new string[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries);
				foreach (var store in parts0)
                {
					string store0 = store.Trim();
					links.settingsManager.storesList.Add(store0);
					// The first store in the reply becomes the current store only when no store is
					// selected yet, so an existing choice survives a reload.
					if (links.settingsManager.currentStore == string.Empty)
                    {
						links.settingsManager.currentStore = store0;
                    }
                }
			}

			if (_reason == "getQuavirixStore")
			{
				string response0 = response;
				string store0 = response0;
				// The reply is stored as is, without trimming.
				links.settingsManager.quavirixStore = store0;
			}

			if (_reason == "getStoreContacts")
			{
				string response0 = response.Trim();
				string[] parts0 = response0.Split(new string[] { ";" }, System.StringSplitOptions.None);
				// Exactly four fields (support mail, phone, store mail, schedule) are needed.
				// Contacts are enabled only in that case, so any other count leaves
				// contactsDisabled as it was.
				if (parts0.Length == 4)
                {
					links.settingsManager.supportMail = parts0[0];
					links.settingsManager.storePhone = parts0[1];
					links.settingsManager.storeMail = parts0[2];
					links.settingsManager.storeShedule = parts0[3];
					links.settingsManager.contactsDisabled = false;
				}
			}

			if (_reason == "getMinimumCostOrder")
			{
				string response0 = response.Trim();
				links.settingsManager.minimumCostOrder = 0;
				try
				{
					links.settingsManager.minimumCostOrder = 0;
					// Only whole numbers parse. "1500" gives 1500, while "1500.5" or an empty
					// reply throws, and the catch sets 0.
					links.settingsManager.minimumCostOrder = System.Convert.ToInt32(response0);
				}
				catch
				{
					links.settingsManager.minimumCostOrder = 0;
				}
			}

			if (_reason == "getDiscount")
			{
				string response0 = response.Trim();
				try
				{
					links.budgeter.discountValue = 0;
					// The server sends a percentage, which becomes a price multiplier. For "10",
					// 10 becomes 1 - 10/100 = 0.9. For "0" or "100", the value ends as 0 and
					// allowDiscount is not set. The code never sets allowDiscount back to false
					// here.
					links.budgeter.discountValue = System.Convert.ToSingle(response0);
					if (links.budgeter.discountValue != 0)
                    {
						links.budgeter.discountValue = 1 - (links.budgeter.discountValue / 100);
					}
					if (links.budgeter.discountValue != 0)
                    {
						links.budgeter.allowDiscount = true;
                    }
				}
				catch
				{
					links.budgeter.discountValue = 0;
				}
			}

			if (_reason == "getUserLocation")
            {
				string response0 = response.Trim();
				string[] parts0 = response0.Split(new string[] { ";" }, System.StringSplitOptions.None);
				// Expects "location;currency". The currency changes the money unit only outside
				// the online demo, and only for the two recognised currency strings. Any other
				// string keeps the current unit.
				if (parts0.Length == 2)
				{
					links.settingsManager.userLocation = parts0[0];
					if (!links.settingsManager.isOnlineDemoVersion)
					{
						if (parts0[1] == "руб")
						{
							links.settingsManager.SetUnitMoney(MoneyUnits.Rub);
						}
						else if (parts0[1] == "грн")
						{
							links.settingsManager.SetUnitMoney(MoneyUnits.Uah);
						}
					}
				}
            }

			// The fields are positional and each one is optional. Field 0 is the status, 1 is the
			// server answer, 2 is the store phone, 3 to 6 are the post-order window texts, and 7
			// is the post page URI. A field missing from the reply leaves its previous value in
			// place.
			if (_reason == "createOrder")
			{
				string response0 = response.Trim();
				string[] parts0 = response0.Split(new string[] { ";" }, System.StringSplitOptions.None);
				if (parts0.Length > 0)
				{
					// Split always yields at least one element, so after any successful transfer
					// this comparison decides orderAccepted. Only an exact match with the success
					// literal counts.
					orderAccepted = parts0[0] == "успех";
				}
				if (parts0.Length > 1)
				{
					orderServerAnswer = parts0[1];
				}
				if (parts0.Length > 2)
				{
					links.settingsManager.onlineOrderStorePhone = parts0[2];
				}
				if (parts0.Length > 3)
                {
					links.guiManagerGeneral.textForOrderPostInfo_Window_01 = parts0[3];
				}
				if (parts0.Length > 4)
				{
					links.guiManagerGeneral.textForOrderPostInfo_Window_02 = parts0[4];
				}
				if (parts0.Length > 5)
				{
					links.guiManagerGeneral.textForOrderPostInfo_ExternalLinks_Text_01 = parts0[5];
				}
				if (parts0.Length > 6)
				{
					links.guiManagerGeneral.textForOrderPostInfo_ExternalLinks_Button_01 = parts0[6];
				}
				if (parts0.Length > 7)
                {
					links.settingsManager.postPageUri = parts0[7];
				}

				// On success, the second field is treated as the order index that later mails and
				// shares use.
				if (orderAccepted)
				{
					links.parser.orderIndex = orderServerAnswer;
				}
			}

			if (_reason == "createOrder_quavirix")
			{
				// Clears the order index and marks the order as accepted without looking at the
				// reply.
				links.parser.orderIndex = string.Empty;
				orderAccepted = true;
			}


			if (_reason == "uploadProgect")
			{
				// The reply counts as success if it contains the success literal anywhere. The
				// leading "literal;" prefix is then removed before the remaining fields are split.
				if (response.Contains("успех"))
				{
					string response0 = response.Replace("успех;", string.Empty).Trim();
					
					string[] parts0 = response0.Split(new string[] { ";" }, System.StringSplitOptions.None);
					// Three fields means the index, the relative project URI and the relative
					// thumbnail URI. The full URI is storeDomain + uri + "#project" + index, so
					// index "42" with uri "p/view" becomes storeDomain + "p/view#project42".
					if (parts0.Length == 3)
					{
						links.social.createdProjectIndex = parts0[0].Trim();
						links.social.createdProjectUri = parts0[1].Trim();
						links.social.firstPageThumbUri = parts0[2].Trim();
						links.social.createdProjectUri_full = links.settingsManager.storeDomain + links.social.createdProjectUri + "#project" + links.social.createdProjectIndex;
						links.social.firstPageThumbUri_full = links.settingsManager.storeDomain + links.social.firstPageThumbUri;
					}
					else if (parts0.Length == 2)
					{
						links.social.createdProjectIndex = string.Empty;
						links.social.createdProjectUri = parts0[0].Trim();
						links.social.firstPageThumbUri = parts0[1].Trim();
						links.social.createdProjectUri_full = links.social.createdProjectUri;
						links.social.firstPageThumbUri_full = links.social.firstPageThumbUri;
					}
					uploadDesignProjectAccepted = true;
				}
				else
                {
					// For a failure, the failure prefix is removed and the rest is kept as the
					// message to show.
					uploadDesignProjectServerAnswer = response.Replace("неудача;", string.Empty).Trim();
					uploadDesignProjectAccepted = false;
				}
			}

			if (_reason == "saveFullProject")
			{
				// A non-empty reply is taken as the absolute project URI. In the Windows editor it
				// is opened directly. Elsewhere it goes through OpenURL_Web, which is given prompt
				// and button texts.
				if (response != string.Empty)
				{
					links.social.createdProjectUri = response.Trim();
					links.social.createdProjectUri_full = links.social.createdProjectUri;

					if (Application.platform == RuntimePlatform.WindowsEditor)
					{
						Application.OpenURL(links.social.createdProjectUri_full);
					}
					else
                    {
						links.general.OpenURL_Web(links.social.createdProjectUri_full, string.Empty, Translator.GetString("Переход к дизайн-проекту"), Translator.GetString("Перейти"), string.Empty);
					}
				}
			}
		}
		else
		{
			// The "Error" prefix is what every caller checks, so a successful reply whose text
			// happens to start with "Error" is treated the same way as a failure.
			response = "Error:\r\n" + www.error;
		}

		print("Отправка запроса завершена. dataPath: " + Application.dataPath + " | script: " + storeScriptUri + " | reason: " + _reason + "\r\nresponse: " + response);
	}

	/// <summary>
	/// Decides whether the page hosting the build may run. First, Application.dataPath must contain
	/// one of the lines of the local allowed-domains file. Then a remote list can revoke that. A
	/// result that is still false opens the blocking window.
	/// </summary>
	public IEnumerator LoadAllowedDomains()
	{
		// Waits one frame before running, so the rest of this coroutine executes on the next
		// frame.
		yield return null;

		print("LoadAllowedDomains: "
			+ Application.dataPath);

		links.parser.isAllowedDomain = false;

		string allowedDomainsList = links.parser.allowedDomainsListFile.text;
		// The text is normalised to "\n" line endings so that files saved with CRLF split the same
		// way. Any single matching line sets the flag, and later lines never clear it.
		string[] lines = allowedDomainsList.Replace("\r\n", "\n").Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
		print("allowedDomainsList: " + allowedDomainsList);
		foreach (var line in lines)
		{
			if (Application.dataPath.Contains(line.Trim()))
			{
				links.parser.isAllowedDomain = true;
			}
		}

		// The remote disallowed list is fetched only when the local check passed and the data path
		// does not contain "https". A failed download only logs the error and keeps the local
		// result.
		if (links.parser.isAllowedDomain && !Application.dataPath.Contains("https"))
        {
			string uri = "http://tiles-vendor.example/uploads/program_online/disallowed_domains.txt";
			WWW www = new WWW(uri);
			yield return www;

			if (www.error == null || www.error == string.Empty)
			{
				string response = www.text;
				string[] lines0 = response.Replace("\r\n", "\n").Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
				foreach (var line in lines0)
				{
					if (Application.dataPath.Contains(line.Trim()))
					{
						links.parser.isAllowedDomain = false;
					}
				}
			}
			else
			{
				print("Error:\r\n" + www.error);
			}
		}

		// In the Windows editor, forceActivated_editor overrides both lists.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			if (links.activator.forceActivated_editor)
			{
				links.parser.isAllowedDomain = true;
			}
		}

		if (!links.parser.isAllowedDomain)
        {
			links.guiManager.OpenCloseCrackedWindow(true);
		}
	}

	/// <summary>
	/// This and the similar wrappers below add the store and region identifiers only for the
	/// PelroRo online version. They then wait for SendRequest, which writes the parsed result into
	/// settings.
	/// </summary>
	public IEnumerator GetStoreContacts()
    {
		WWWForm form = new WWWForm();
		form.AddField("reason", "getStoreContacts");
		form.AddField("storeName", links.settingsManager.quavirixStore);
		if (links.settingsManager.isPelroRoOnlineVersion)
        {
			form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
			form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
		}
		yield return StartCoroutine(SendRequest(form, "getStoreContacts"));
	}

	public IEnumerator GetUserLocation()
	{
		WWWForm form = new WWWForm();
		form.AddField("reason", "getUserLocation");
		if (links.settingsManager.isPelroRoOnlineVersion)
        {
			form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
			form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
		}
		yield return StartCoroutine(SendRequest(form, "getUserLocation"));
	}

	public IEnumerator GetMinimumCostOrder()
    {
		WWWForm form = new WWWForm();
		form.AddField("reason", "getMinimumCostOrder");
		if (links.settingsManager.isPelroRoOnlineVersion)
		{
			form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
			form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
		}
		yield return StartCoroutine(SendRequest(form, "getMinimumCostOrder"));
	}

	public IEnumerator GetDiscount()
    {
		WWWForm form = new WWWForm();
		form.AddField("reason", "getDiscount");
		if (links.settingsManager.isPelroRoOnlineVersion)
		{
			form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
			form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
		}
		yield return StartCoroutine(SendRequest(form, "getDiscount"));
	}

	/// <summary>
	/// Shows a wait window and waits three end-of-frame steps so the window is drawn before the
	/// request runs. It then asks for the start brand and collection. A reply of exactly
	/// "brand;collection" sets both.
	/// </summary>
	public IEnumerator GetStartCollection()
    {
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка базы плиток.\nОпределение стартовой коллекции"));
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame();
		}
		// Every catalogue step clears parseCollections_01 before it sends its request.
		links.parser.parseCollections_01.Clear();

		if (links.browserReceiver.Syvadex_StartCollection != string.Empty)
		{
			Debug.Log("Стартовая коллекция получена со страницы: " + links.parser.startBrand + " / " + links.parser.startCollection);
		}

		WWWForm form = new WWWForm();
		form.AddField("reason", "getStartCollection");
		if (links.settingsManager.isPelroRoOnlineVersion)
		{
			form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
			form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
			form.AddField("collection", links.browserReceiver.Syvadex_StartCollection);
		}

		yield return StartCoroutine(SendRequest(form, "getStartCollection"));

		if (!response.StartsWith("Error"))
		{
			string[] collectionsWithBrands = response.Split(new string[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries);
			if (collectionsWithBrands.Length == 2)
			{
                links.parser.startBrand = collectionsWithBrands[0];
				links.parser.startCollection = collectionsWithBrands[1];
			}
			// For the PelroRo online version, the start brand is always replaced with the single
			// fixed brand name, whatever the reply held.
			if (links.settingsManager.isPelroRoOnlineVersion)
			{
				links.parser.startBrand = "Syvadex";
			}
		}
	}
	
	/// <summary>
	/// Rebuilds parser.brands from a ';'-separated reply. It has to run before
	/// GetListOfCollectionsInBrand, because that method looks up its brand in this list.
	/// </summary>
	public IEnumerator GetListOfBrands()
    {
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка базы плиток.\nПолучение списка производителей"));
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame();
		}
		links.parser.parseCollections_01.Clear();

		WWWForm form = new WWWForm();
		form.AddField("reason", "getListOfBrands");
		if (links.settingsManager.isPelroRoOnlineVersion)
		{
			form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
			form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
		}

		yield return StartCoroutine(SendRequest(form, "getListOfBrands"));

		// The list is cleared even when the request failed, so an error leaves no brands at all.
		links.parser.brands.Clear();
		if (!response.StartsWith("Error"))
		{
			// A semicolon escaped with a backslash is hidden as "\g" before the split and restored
			// afterwards. For example, "A\;B;C" becomes "A\gB;C", then ["A\gB","C"], then
			// ["A;B","C"].
			response = response.Replace("\\;", "\\g");
			string[] brandNames = response.Split(new string[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < brandNames.Length; i++)
			{
				brandNames[i] = brandNames[i].Replace("\\g", ";").Trim();
			}

			foreach (string brandName in brandNames)
			{
				Brand brand = new Brand();
				brand.brandLogo = null;
				brand.brandName = brandName;
				links.parser.brands.Add(brand);
			}
		}

		if (links.settingsManager.isOnlineDemoVersion && Translator.language == Language.En)
        {
			for (int i = 0; i < links.parser.brands.Count; i++)
			{
				Brand tmpBrand = links.parser.brands[i];
				// In the English online demo, names whose first character is in
				// Parser.alphabet_rus are removed. The i-- after RemoveAt keeps the next item from
				// being skipped.
				if (Parser.alphabet_rus.IndexOf(tmpBrand.brandName[0]) != -1)
				{
					links.parser.brands.RemoveAt(i);
					i--;
				}
			}
		}

		// The PelroRo online version always ends up with exactly one brand that has an empty
		// collection list, whatever the server returned.
		if (links.settingsManager.isPelroRoOnlineVersion)
        {
			links.parser.brands.Clear();
			links.parser.brands.Add(new Brand("Syvadex", null, new List<Collection>()));
		}

		// Sorting happens after all filtering, and the returned list replaces the old reference.
		links.parser.brands = links.parser.SortBrands_CyrillicPriority(links.parser.brands);

		// The wait window is closed only when finishParsing is set, so during a longer parse chain
		// it stays open for the next step.
		if (links.parser.finishParsing)
		{
			links.guiManager.CloseWaitWindow();
		}
	}

	/// <summary>
	/// Fills the collections of one brand that already exists in parser.brands. GetBrandByName has
	/// to find it, which means GetListOfBrands must have run first.
	/// </summary>
	public IEnumerator GetListOfCollectionsInBrand(string _brandName)
    {
		if (links.settingsManager.isPelroRoOnlineVersion)
        {
			_brandName = "Syvadex";
        }

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка базы плиток.\nПолучение списка коллекций для производителя")
			+ " «" + _brandName + "»");
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame(); 
		}
		links.parser.parseCollections_01.Clear();

		WWWForm form = new WWWForm();
		form.AddField("reason", "getListOfCollectionsInBrand");
		form.AddField("brand", _brandName);
		if (links.settingsManager.isPelroRoOnlineVersion)
		{
			form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
			form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
		}
		yield return StartCoroutine(SendRequest(form, "getListOfCollectionsInBrand"));

		Brand foundedBrand = links.parser.GetBrandByName(_brandName, links.parser.brands);
		// The brand's collections are cleared before the error check, so a failed request leaves
		// the brand empty.
		foundedBrand.collections.Clear();
		
		if (!response.StartsWith("Error"))
		{
			response = response.Replace("\\;", "\\g");
			string[] collectionNames = response.Split(new string[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < collectionNames.Length; i++)
            {
				collectionNames[i] = collectionNames[i].Replace("\\g", ";").Trim();
			}

			for (int i = 0; i < collectionNames.Length; i++)
			{
				string collectionName = collectionNames[i].Trim();
				Collection newCollection = new Collection();
				// Each collection's index is its position at the moment it is added, as a string.
				// The first is "0", the second "1", and so on. Tiles copy this value into
				// ticCollectionIndex later.
				newCollection.collectionIndex = foundedBrand.collections.Count.ToString();
				newCollection.collectionName = collectionName;
				newCollection.brandName = _brandName;
				foundedBrand.collections.Add(newCollection);
			}
		}

		if (links.settingsManager.isOnlineDemoVersion && Translator.language == Language.En)
		{
			for (int i = 0; i < foundedBrand.collections.Count; i++)
			{
				Collection tmpCollection = foundedBrand.collections[i];
				if (Parser.alphabet_rus.IndexOf(tmpCollection.collectionName[0]) != -1)
				{
					foundedBrand.collections.RemoveAt(i);
					i--;
				}
			}
		}

		if (links.parser.finishParsing)
		{
			links.guiManager.CloseWaitWindow();
		}
	}
	
	/// <summary>
	/// Loads the tiles of one collection that must already exist under its brand from the earlier
	/// steps. It parses one tile per reply line, then regroups the tiles by type, and each group
	/// passes through the layouter's orientation expansion.
	/// </summary>
	public IEnumerator GetListOfTilesInCollection(string _brandName, string _collectionName)
    {
		if (links.settingsManager.isPelroRoOnlineVersion)
		{
			_brandName = "Syvadex";
		}

		string windowText = Translator.GetString("Коллекция") + " «" + (links.guiManager.allowDisplayBrand ? _brandName + " - " : string.Empty) 
			+ _collectionName + "» " + Translator.GetString("загружается") + "\n" + Translator.GetString("получение списка плиток");
		links.guiManager.OpenWaitWindow(windowText);
		
		for (int i = 0; i < 3; i++) 
		{
			yield return new WaitForEndOfFrame();
		}
		links.parser.parseCollections_01.Clear();

		WWWForm form = new WWWForm();
		form.AddField("reason", "getListOfTilesInCollection");
		form.AddField("brand", _brandName);
		form.AddField("collection", _collectionName);

		Debug.Log("GetListOfTiles. SyraviaParameters: " + links.browserReceiver.Syvadex_StoreID + " / " + links.browserReceiver.Syvadex_RegionID);
		if (links.settingsManager.isPelroRoOnlineVersion)
        {
			form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
			form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
		}
		// Different builds send extra fields the server can use to select prices or stock:
		// pricesVersion for Torriza and the store name for Quavirix.
		if (links.settingsManager.isTorrizaVersion)
		{
			form.AddField("pricesVersion", links.settingsManager.pricesVersion);
		}
		if (links.settingsManager.isQuavirixVersion)
        {
			form.AddField("store", links.settingsManager.quavirixStore);
        }
		
		yield return StartCoroutine(SendRequest(form, "getListOfTilesInCollection"));

		Brand foundedBrand = links.parser.GetBrandByName(_brandName, links.parser.brands);
		Collection foundedCollection = null;
		foreach (Collection collection in foundedBrand.collections)
		{
			if (collection.brandName == _brandName && collection.collectionName == _collectionName)
			{
				foundedCollection = collection;
				break;
			}
		}

		// The tiles are cleared before the error check, so a failed request leaves the collection
		// empty.
		foundedCollection.tics.Clear();
		if (!response.StartsWith("Error"))
        {
			
			string[] tilesInCollection = response.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < tilesInCollection.Length; i++)
			{
				// The escaping is the same as for brand names. Every field is also trimmed. Fields
				// by position: 0 name, 1 width, 2 length, 3 type, 4 price, 5 units, 6 image URI, 7
				// article, 8 ID, and optionally 9 stock, 10 box content, 11 weight, 12 page URI.
				string parametersString = tilesInCollection[i].Replace("\\;", "\\g");
				string[] parameters = parametersString.Trim().Split(new string[] { ";" }, System.StringSplitOptions.None);
				for (int j = 0; j < parameters.Length; j++)
                {
					parameters[j] = parameters[j].Replace("\\g", ";").Trim();
				}
				// Lines with fewer than nine fields are skipped.
				if (parameters.Length < 9)
				{
					continue;
				}
				
				TileInCollection tic = new TileInCollection();
				tic.ticCollectionIndex = foundedCollection.collectionIndex;
				tic.ticCollectionName = foundedCollection.collectionName;
				tic.ticBrandName = foundedCollection.brandName;
				tic.ticName = parameters[0];
				tic.ticTexture_horizontal = null;
				tic.ticTexture_vertical = null;

				// Type words are compared case-insensitively with the current culture. Wall tiles
				// map to Face, decor to Decor, the border variants to Border (the glass variant
				// also sets IsGlassBorder), and floor and porcelain to Floor.
				string ticType = parameters[3];
				if (ticType.Equals("настенная плитка", System.StringComparison.CurrentCultureIgnoreCase)
					|| ticType.Equals("настенная", System.StringComparison.CurrentCultureIgnoreCase))
				{
					tic.ticType = TicType.Face;
				}
				else if (ticType.Equals("декор", System.StringComparison.CurrentCultureIgnoreCase))
				{
					tic.ticType = TicType.Decor;
				}
				else if (ticType.Equals("бордюр", System.StringComparison.CurrentCultureIgnoreCase)
					|| ticType.Equals("карандаш", System.StringComparison.CurrentCultureIgnoreCase)
					|| ticType.Equals("угловой бордюр", System.StringComparison.CurrentCultureIgnoreCase)
					|| ticType.Equals("стеклянный бордюр", System.StringComparison.CurrentCultureIgnoreCase))
				{
					tic.ticType = TicType.Border;
					if (ticType.Equals("стеклянный бордюр", System.StringComparison.CurrentCultureIgnoreCase))
                    {
						tic.IsGlassBorder = true;
					}
				}
				else if (ticType.Equals("напольная плитка", System.StringComparison.CurrentCultureIgnoreCase)
					|| ticType.Equals("напольная", System.StringComparison.CurrentCultureIgnoreCase)
					|| ticType.Equals("керамогранит", System.StringComparison.CurrentCultureIgnoreCase))
				{
					tic.ticType = TicType.Floor;
				}
				else if (ticType.Equals("неизвестно", System.StringComparison.CurrentCultureIgnoreCase))
				{
					// The literal "неизвестно" maps to Border, while any other unrecognised type
					// word falls to Decor below.
					tic.ticType = TicType.Border;
				}
				else
				{
					tic.ticType = TicType.Decor;
				}
				tic.ticType_russianName = links.parser.GetTicTypeRussianName(tic.ticType);

				float size_width = 0;
				float size_length = 0;
				try
				{
					// Both '.' and ',' are replaced with Tools.floatSeparator so either decimal
					// style parses. If either size fails, both become 0.3.
					size_width = System.Convert.ToSingle(parameters[1].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
					size_length = System.Convert.ToSingle(parameters[2].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
				}
				catch
				{
					size_width = 0.3f;
					size_length = 0.3f;
				}
				// Length goes into x and width into y, each multiplied by parser.sizeScale.
				tic.ticSize = new Vector2(size_length * links.parser.sizeScale, size_width * links.parser.sizeScale);

				//price
				if (parameters[4] == "None")
				{
					// Both the literal "None" and a price that cannot be parsed end up as 0.
					tic.ticPrice = 0;
				}
				else
				{
					try
					{
						tic.ticPrice = System.Convert.ToSingle(parameters[4].Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator));
					}
					catch
					{
						tic.ticPrice = 0;
					}
				}

				//units
				if (parameters[5] != string.Empty
					&& (string.Equals(parameters[5], UnitsManager.GetUnitStringByEnum(Units.pcs)) 
							|| string.Equals(parameters[5], UnitsManager.GetUnitStringByEnum(Units.sqm)) 
							|| string.Equals(parameters[5], UnitsManager.GetUnitStringByEnum(Units.box))))
				{
					// The unit text is kept only when it exactly equals one of the three known
					// unit strings.
					tic.ticUnits = parameters[5];
				}
				else
				{
					// Without a valid unit, Face and Floor tiles are counted in square metres,
					// Decor and Border tiles in pieces, and any other type in square metres.
					if (tic.ticType == TicType.Face
						|| tic.ticType == TicType.Floor)
					{
						tic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.sqm);
					}
					else if (tic.ticType == TicType.Decor
						|| tic.ticType == TicType.Border)
					{
						tic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.pcs);
					}
					else
					{
						tic.ticUnits = UnitsManager.GetUnitStringByEnum(Units.sqm);
					}
				}

				//image
				tic.ticImageWebUri = parameters[6];

				//article
				tic.ticArticle = parameters[7];

				//countID
				tic.ticID = parameters[8];

				if (links.settingsManager.isQuavirixVersion)
				{
					// The stock field is read only for Quavirix and only when it is present.
					if (parameters.Length > 9)
					{
						tic.ticRemainingCountInStore = Tools.TrimStringToFloat_float(parameters[9]);
					}
				}

				if (links.settingsManager.allowRoundTilesCountToBoxes 
					|| links.settingsManager.isPelroRoOnlineVersion 
					|| links.settingsManager.isTorrizaVersion)
                {
					//шт или м2
					if (parameters.Length > 10)
                    {
						// When field 10 contains "шт", it is a piece count per box and is rounded
						// to an int. Otherwise it is taken as the area per box.
						string ticCountStr = parameters[10];
						if (ticCountStr.Contains("шт"))
						{
							tic.ticCountInBox = Mathf.RoundToInt(Tools.TrimStringToFloat_float(ticCountStr));
						}
						else
						{
							tic.ticAreaInBox = Tools.TrimStringToFloat_float(ticCountStr);
						}
                    }
					if (tic.ticAreaInBox != 0)
					{
						float ticArea = tic.GetArea();
						// The pieces per box come from the box area, rounded up. If ticAreaInBox
						// is 1.5 and GetArea returns 0.09, 1.5/0.09 = 16.67 becomes 17.
						int countInBox = Mathf.CeilToInt(tic.ticAreaInBox / ticArea);
						tic.ticCountInBox_fromArea = countInBox;
					}
                }

				//weight
				if (links.settingsManager.isPelroRoOnlineVersion)
                {
					// Weight and page URI are read only for the PelroRo online version. Both are
					// sent back later in order lines.
					if (parameters.Length > 11)
					{
						tic.syvadex_ticWeight = parameters[11];
					}
					if (parameters.Length > 12)
                    {
						tic.syvadex_ticUri = parameters[12];
					}
				}

				tic.ticImageUri = links.parser.GetPathTicImage(tic, false);
				
				// Tiles without a web image URI are dropped after everything has been parsed.
				if (string.IsNullOrEmpty(tic.ticImageWebUri))
                {
					continue;
                }
				foundedCollection.tics.Add(tic);
			}

			// The tiles are regrouped so the collection lists Face, then Floor, then Border, then
			// Decor, then Other. Each group is removed from tics, then appended again in that
			// order.
			List<TileInCollection> ticsFace = new List<TileInCollection>();
			List<TileInCollection> ticsFloor = new List<TileInCollection>();
			List<TileInCollection> ticsBorder = new List<TileInCollection>();
			List<TileInCollection> ticsDecor = new List<TileInCollection>();
			List<TileInCollection> ticsOthers = new List<TileInCollection>();
			
			// The i-- after each RemoveAt keeps the loop on the element that moved into the freed
			// slot. A tile whose type matches none of the five stays in place ahead of the
			// regrouped ones.
			for (int i = 0; i < foundedCollection.tics.Count; i++)
			{
				TileInCollection tmp_tic = foundedCollection.tics[i];
				if (tmp_tic.ticType == TicType.Face)
				{
					ticsFace.Add(tmp_tic);
					foundedCollection.tics.RemoveAt(i);
					i--;
					continue;
				}
				else if (tmp_tic.ticType == TicType.Floor)
				{
					ticsFloor.Add(tmp_tic);
					foundedCollection.tics.RemoveAt(i);
					i--;
					continue;
				}
				else if (tmp_tic.ticType == TicType.Border)
				{
					ticsBorder.Add(tmp_tic);
					foundedCollection.tics.RemoveAt(i);
					i--;
					continue;
				}
				else if (tmp_tic.ticType == TicType.Decor)
				{
					ticsDecor.Add(tmp_tic);
					foundedCollection.tics.RemoveAt(i);
					i--;
					continue;
				}
				else if (tmp_tic.ticType == TicType.Other)
				{
					ticsOthers.Add(tmp_tic);
					foundedCollection.tics.RemoveAt(i);
					i--;
					continue;
				}
			}
			
			// Each group is replaced by what GetTicsInAllOrientations returns, and that result is
			// appended. The appended set can therefore differ from the parsed tiles.
			ticsFace									= links.layouter.GetTicsInAllOrientations(ticsFace);
			foundedCollection.tics.AddRange(ticsFace);
			
			ticsFloor									= links.layouter.GetTicsInAllOrientations(ticsFloor);
			foundedCollection.tics.AddRange(ticsFloor);

			ticsBorder									= links.layouter.GetTicsInAllOrientations(ticsBorder);
			foundedCollection.tics.AddRange(ticsBorder);

			ticsDecor									= links.layouter.GetTicsInAllOrientations(ticsDecor);
			foundedCollection.tics.AddRange(ticsDecor);

			ticsOthers									= links.layouter.GetTicsInAllOrientations(ticsOthers);
			foundedCollection.tics.AddRange(ticsOthers);
		}

		// The English demo filter is applied after the orientation expansion, so it checks every
		// resulting tile.
		if (links.settingsManager.isOnlineDemoVersion 
			&& Translator.language == Language.En)
		{
			for (int i = 0; i < foundedCollection.tics.Count; i++)
			{
				TileInCollection tmp_tic = foundedCollection.tics[i];
				if (Parser.alphabet_rus.IndexOf(tmp_tic.ticName[0]) != -1)
				{
					foundedCollection.tics.RemoveAt(i);
					i--;
				}
			}
		}

		if (links.parser.finishParsing)
		{
			links.guiManager.CloseWaitWindow();
		}
	}

	/// <summary>
	/// Fills _collection.collectionImageUris, either by building the URI locally for the online
	/// fake base or by asking the server. It then resets the image slots to one null per URI.
	/// Images are loaded right away only in the Welrivex build.
	/// </summary>
	public IEnumerator GetCollectionImageUri(Collection _collection, bool _waitWindow)
	{
		string _brandName = _collection.brandName;
		if (links.settingsManager.isPelroRoOnlineVersion)
		{
			_brandName = "Syvadex";
		}

		// The wait window and its three-frame delay are used only when the caller asks for them.
		// The close at the end has the same condition.
		if (_waitWindow)
		{
			links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка изображения коллекции"));

			for (int i = 0; i < 3; i++)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		links.parser.parseCollections_01.Clear();

		_collection.collectionImageUris.Clear();
		if (links.parser.allowOnlineFakeBase)
		{
			string uri = links.parser.onlineFakeBaseDirectoryUri + "Images/"
				+ _brandName + "/" + _collection.collectionName + "/"
				+ _collection.collectionName + ".jpg";
			_collection.collectionImageUris.Add(uri);
		}
		else
		{
			WWWForm form = new WWWForm();
			form.AddField("reason", "getCollectionImageUri");
			form.AddField("brand", _brandName);
			form.AddField("collection", _collection.collectionName);
			if (links.settingsManager.isPelroRoOnlineVersion)
			{
				form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
				form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
			}

			yield return StartCoroutine(SendRequest(form, "getCollectionImageUri"));

			if (!response.StartsWith("Error"))
			{
				// Empty entries are skipped. URIs that do not start with "http" are treated as
				// relative and prefixed with storeDomain.
				string[] uris = response.Split(new char[] { ';' });
				for (int i = 0; i < uris.Length; i++)
				{
					if ((uris[i].Trim() != string.Empty))
					{
						string uri = uris[i].Trim();
						if (uri.StartsWith("http"))
						{
							_collection.collectionImageUris.Add(uri);
						}
						else
						{
							_collection.collectionImageUris.Add(links.settingsManager.storeDomain + uri);
						}
					}
				}
			}
		}
		

		// The previous render images are unloaded first. The null slots added next line up by
		// index with collectionImageUris, which LoadRenderImage uses.
		links.parser.UnloadRenderImage(_collection, true, true);
		for (int i = 0; i < _collection.collectionImageUris.Count; i++)
		{
			_collection.collectionImages.Add(null);
		}

		// Each image is loaded in turn, and each load is awaited before the next one starts.
		if (links.settingsManager.isWelrivexVersion)
        {
			for (int i = 0; i < _collection.collectionImages.Count; i++)
			{
				yield return StartCoroutine(links.parser.LoadRenderImage(_collection, false, i, false, false));
			}
		}

		if (_waitWindow && links.parser.finishParsing)
		{
			links.guiManager.CloseWaitWindow();
		}
	}
	
	/// <summary>
	/// Sends the budget as an order to the store script. On acceptance, it goes on to share the
	/// design project by mail with the customer address. On rejection, it closes the wait window
	/// and shows the post-order info window.
	/// </summary>
	public IEnumerator CreateOrder()
	{
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка данных для заказа"));
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame();
		}
		links.parser.orderIndex = string.Empty;

		// The same discount multiplier is applied to the total here and to each line in
		// CreateTilesDataForOrder. With a total of 1000 and a multiplier of 0.9, the server
		// receives "900" (format f0).
		float totalCost = links.budgeter.GetTotalTilesCost();
		if (links.budgeter.allowDiscount)
		{
			totalCost *= links.budgeter.discountValue;
		}

		WWWForm form = new WWWForm();
		form.AddField("reason", "createOrder");
		
		// "f2" sends two decimals and "f0" sends whole amounts. Both use the current culture's
		// decimal separator.
		string moneyFormat = links.settingsManager.allowSendPennyInOrder ? "f2" : "f0";
		string tilesData = this.CreateTilesDataForOrder();
		string gluesData = this.CreateGluesDataForOrder();
		
		form.AddField("tiles", tilesData);
		form.AddField("glues", gluesData);
		form.AddField("totalCost", totalCost.ToString(moneyFormat));
		// Customer fields that still hold their default placeholder text are sent as empty
		// strings.
		form.AddField("nameCustomer", links.guiManager.customerName == links.guiManager.customerName_default ? string.Empty : links.guiManager.customerName);
		form.AddField("emailCustomer", links.guiManager.customerMail == links.guiManager.customerMail_default ? string.Empty : links.guiManager.customerMail);
		form.AddField("phoneCustomer", links.guiManager.customerPhone == links.guiManager.customerPhone_default ? string.Empty : links.guiManager.customerPhone);
		form.AddField("adressCustomer", links.guiManager.customerAdress == links.guiManager.customerAdress_default ? string.Empty : links.guiManager.customerAdress);
		form.AddField("commentCustomer", links.guiManager.customerComment == links.guiManager.customerComment_default ? string.Empty : links.guiManager.customerComment);
		// Only the Soltatro build tells the server which store is currently selected.
		if (links.settingsManager.isSoltatroVersion)
        {
			form.AddField("store", links.settingsManager.currentStore);
		}

		string printText = "Запрос createOrder\n" + tilesData + "\n" 
			+ totalCost.ToString(moneyFormat) + "\n"
			+ links.guiManager.customerName + "\n"
			+ links.guiManager.customerMail + "\n"
			+ links.guiManager.customerPhone + "\n"
			+ links.guiManager.customerAdress + "\n"
			+ links.guiManager.customerComment;

		if (links.settingsManager.isSoltatroVersion)
		{
			printText += "\n" + links.settingsManager.currentStore;
		}

		print(printText);

		yield return StartCoroutine(SendRequest(form, "createOrder"));
		
		// orderAccepted is read right after the request. ShareDesignProject is started without
		// being awaited, and this branch leaves the wait window open.
		if (orderAccepted)
        {
			StartCoroutine(links.social.ShareDesignProject(ShareTarget.Mail, links.guiManager.customerMail));
        }
		else
        {
			links.guiManager.CloseWaitWindow();
			links.guiManager.OpenCloseOrderPostInfoWindow(true);
		}
	}

	/// <summary>
	/// Builds one line per budget tile, joined with "\r\n" and without a trailing newline. The line
	/// is article;brand;collection;name;price;units;count;cost. PelroRo builds add the image URI in
	/// front and weight;uri; at the end. An empty budget returns an empty string.
	/// </summary>
	public string CreateTilesDataForOrder()
    {
		string moneyFormat = links.settingsManager.allowSendPennyInOrder ? "f2" : "f0";
		string result = string.Empty;

		for (int j = 0; j < links.budgeter.budgetTics.Count; j++)
		{
			UsedTic bt = links.budgeter.budgetTics[j];
			string ticCountParameter = string.Empty;
			// The count depends on the tile's unit: area with five decimals for square metres, the
			// tile count for pieces, and the box count for boxes. Any other unit leaves the count
			// empty.
			if (string.Equals(bt.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.sqm)))
			{
				ticCountParameter = bt.areaTiles_withReserve.ToString("f5");
			}
			else if (string.Equals(bt.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.pcs)))
			{
				ticCountParameter = bt.countTiles_withReserve.ToString();
			}
			else if (string.Equals(bt.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.box)))
			{
				ticCountParameter = bt.countBoxes_withReserve.ToString();
			}
			
			// The line cost includes the reserve and the discount multiplier when a discount is
			// allowed.
			float ticCost = bt.costTiles_withReserve;
			if (links.budgeter.allowDiscount)
			{
				ticCost *= links.budgeter.discountValue;
			}

			if (links.settingsManager.isPelroRoOnlineVersion)
            {
				result = result + bt.tic.ticImageWebUri + ";";
			}
			result = result
				+ bt.tic.ticArticle + ";"
				+ bt.tic.ticBrandName + ";"
				+ bt.tic.ticCollectionName + ";"
				+ bt.tic.ticName + ";"
				+ bt.tic.ticPrice.ToString(moneyFormat) + ";"
				+ bt.tic.ticUnits + ";"
				+ ticCountParameter + ";"
				+ ticCost.ToString(moneyFormat);

			if (links.settingsManager.isPelroRoOnlineVersion)
			{
				result = result + ";" + bt.tic.syvadex_ticWeight + ";";
				result = result + bt.tic.syvadex_ticUri + ";";
			}

			// The separator goes between lines only, never after the last one.
			if (j != links.budgeter.budgetTics.Count - 1)
			{
				result = result + "\r\n";
			}
		}

		return result;

    }

	/// <summary>
	/// One "article;count;cost" line per budget glue, joined with "\r\n". Count and cost use
	/// default formatting, not moneyFormat.
	/// </summary>
	public string CreateGluesDataForOrder()
	{
		string result = string.Empty;

		List<BudgetGlue> budgetGlues = links.glueManager.GetAllBudgetGlues();

		for (int i = 0; i < budgetGlues.Count; i++)
        {
			BudgetGlue bg = budgetGlues[i];
			result += bg.glue.article + ";" + bg.countGlue + ";" + bg.cost;

			if (i != budgetGlues.Count - 1)
			{
				result = result + "\r\n";
			}
		}

		return result;
	}

	/// <summary>
	/// Does not contact the store script. It builds a basket URL listing tile IDs with their
	/// counts, then offers to open it through OpenURL_Web. The order is always treated as accepted.
	/// </summary>
	public IEnumerator CreateOrder_quavirix()
	{
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка данных для заказа"));
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame();
		}
		links.parser.orderIndex = string.Empty;

		string storeScriptUri = string.Empty;
		// Terminal builds use a different basket path on the same host.
		if (links.settingsManager.isQuavirixTerminalVersion)
        {
			storeScriptUri = "http://buildstore.example/t/personal/basket/";
		}
		else
        {
			storeScriptUri = "http://buildstore.example/personal/basket/";
		}

		string parameters = string.Empty;

		for (int j = 0; j < links.budgeter.budgetTics.Count; j++)
		{
			UsedTic bt = links.budgeter.budgetTics[j];
			string ticCountParameter = string.Empty;
			if (string.Equals(bt.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.sqm)))
			{
				ticCountParameter = bt.areaTiles_withReserve.ToString("f5");
			}
			else if (string.Equals(bt.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.pcs)))
			{
				ticCountParameter = bt.countTiles_withReserve.ToString();
			}
			else if (string.Equals(bt.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.box)))
			{
				ticCountParameter = bt.countBoxes_withReserve.ToString();
			}

			// Each item is written as "IDxCOUNT" with ';' between items. Two tiles give, for
			// example, "elementids=101x2.50000;205x4" once the prefix is added.
			parameters = parameters + bt.tic.ticID + "x" + ticCountParameter;

			if (j != links.budgeter.budgetTics.Count - 1)
			{
				parameters += ";";
			}
		}

		parameters = "elementids=" + parameters;
		
		storeScriptUri = storeScriptUri + "?" + parameters;

		string printText = "Запрос createOrder_quavirix\n" + storeScriptUri;

		print(printText);

		links.general.OpenURL_Web(storeScriptUri, string.Empty, 
			Translator.GetString("Перейти в корзину?"), Translator.GetString("Перейти"), string.Empty);
		links.parser.orderIndex = string.Empty;
		orderAccepted = true;

		if (orderAccepted)
		{
			links.guiManager.CloseWaitWindow();
		}
		else
		{
			links.guiManager.CloseWaitWindow();
			links.guiManager.OpenCloseOrderPostInfoWindow(true);
		}

		// Clears the buying flag once the basket URL has been offered.
		links.guiManager.onBuyProcess = false;
		print("Отправка запроса завершена. dataPath: " + Application.dataPath + " | script: " + storeScriptUri);
	}

	/// <summary>
	/// Posts only the tile lines, plus the store and region identifiers for PelroRo. It always
	/// shows the post-order window afterwards, whatever the reply was.
	/// </summary>
	public IEnumerator CreateOrder_Syvadex_Old()
	{
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка данных для заказа"));
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame();
		}
		links.parser.orderIndex = string.Empty;

		WWWForm form = new WWWForm();
		form.AddField("reason", "createOrder");

		string tilesData = this.CreateTilesDataForOrder();
		form.AddField("tiles", tilesData);
		if (links.settingsManager.isPelroRoOnlineVersion)
		{
			form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
			form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
		}

		string printText = "Запрос createOrder\n" + tilesData;

		print(printText);

		yield return StartCoroutine(SendRequest(form, "createOrder"));

		links.guiManager.CloseWaitWindow();
		links.guiManager.OpenCloseOrderPostInfoWindow(true);
	}

	/// <summary>
	/// Makes no HTTP request. It passes the tile lines to the hosting page's AddToShopList
	/// JavaScript function through Application.ExternalCall, then shows the post-order window.
	/// </summary>
	public IEnumerator CreateOrder_Syvadex()
    {
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка данных для заказа"));
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForEndOfFrame();
		}
		links.parser.orderIndex = string.Empty;

		string tilesData = this.CreateTilesDataForOrder();
		string printText = "Параметр для AddToShopList\n" + tilesData;
		print(printText);
		Application.ExternalCall("AddToShopList", tilesData);

		links.guiManager.CloseWaitWindow();
		links.guiManager.OpenCloseOrderPostInfoWindow(true);
	}

	/// <summary>
	/// Starts the mail request and returns at once. It sends whatever the project URI and order
	/// index fields hold when it is called, so those should already be set by an upload and order
	/// reply. The response field changes later, when the request finishes.
	/// </summary>
	public void SendMailAsRequest(string _adress, string _title, string _text)
	{
		string tmpProjectUri = links.social.createdProjectUri_full;
		string tmpAdress = _adress;
		string tmpTitle = _title;
		string tmpText = _text;
		string tmpOrderIndex = links.parser.orderIndex;
		string tmpDesignProject = tmpProjectUri;

		WWWForm form = new WWWForm();

		form.AddField("reason", "sendMailToCustomer");
		form.AddField("adress", tmpAdress);
		form.AddField("title", tmpTitle);
		form.AddField("text", tmpText);
		form.AddField("orderIndex", tmpOrderIndex);
		form.AddField("designProject", tmpDesignProject);
		if (links.settingsManager.isPelroRoOnlineVersion)
		{
			form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
			form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
		}

		print("Форма для запроса sendMailToCustomer. Поле adress: " + tmpAdress
			+ ", title: " + tmpTitle
			+ ", orderIndex: " + tmpOrderIndex
			+ ", designProject: " + tmpDesignProject + "\n");

		StartCoroutine(SendRequest(form, "sendMailToCustomer"));
	}
	
	/// <summary>
	/// The reply is stored untrimmed in settingsManager.quavirixStore, which GetStoreContacts and
	/// the tile request then send as the store name.
	/// </summary>
	public IEnumerator GetQuavirixStore()
    {
		print("GetQuavirixStore");
		WWWForm form = new WWWForm();
		form.AddField("reason", "getQuavirixStore");
		if (links.settingsManager.isPelroRoOnlineVersion)
        {
			form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
			form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
		}
		yield return StartCoroutine(SendRequest(form, "getQuavirixStore"));

	}

	/// <summary>
	/// The reply replaces storesList and may set currentStore if it is still empty. CreateOrder
	/// then sends that store in Soltatro builds.
	/// </summary>
	public IEnumerator GetListOfStores()
    {
		print("GetListOfStores");
		WWWForm form = new WWWForm();
		form.AddField("reason", "getListOfStores");
		if (links.settingsManager.isPelroRoOnlineVersion)
		{
			form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
			form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
		}
		yield return StartCoroutine(SendRequest(form, "getListOfStores"));
	}
}
