/*
 * Sends a finished design project out of the program in three ways: as e-mail attachments through
 * the SMTP server from the settings, as an upload to the store server followed by a share link or
 * a letter sent by the server, or as browser downloads. Each export-based coroutine first runs
 * CreateDesignProjectPages, which starts the Exporter. It then reads the pages back through
 * GetDesignProjectPages, which picks the Online array or the other array by GUI mode. Server work
 * goes through Requester.SendRequest with a WWWForm whose "reason" field names the action, and
 * AddStoreFields appends store and region ids in one online version. Results are left in public
 * fields such as mailSendDone, mailSendStatus and the created URIs before the matching info window
 * is opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using UnityEngine;

// Отправка дизайн-проекта на почту, публикация в соцсетях, загрузка проекта на сервер магазина
public class Social : MonoBehaviour
{
	/// <summary>
	/// Shared scene references: every coroutine here reaches the Exporter, GUIManager,
	/// SettingsManager, Requester and Saver through it, so it must be set before any of them runs.
	/// </summary>
	public Links links;

	[HideInInspector] public byte[][] pagesBytes; // страницы дизайн-проекта для письма (Mobile, Terminal, PC)
	[HideInInspector] public byte[][] designProjectPages_bytes; // страницы дизайн-проекта в Online

	[HideInInspector] public int countMails = 0;
	[HideInInspector] public List<string> mailsToSendDesignProject = new List<string>();
	[HideInInspector] public string mailToSendDesignProject = string.Empty;
	/// <summary>
	/// mailSendDone ends true only when every address was sent without an exception; mailSendStatus
	/// collects the reason text for the info window.
	/// </summary>
	[HideInInspector] public bool mailSendDone = false;
	[HideInInspector] public string mailSendStatus = string.Empty;

	/// <summary>
	/// Reset at the start of ShareDesignProject; the two _full values are what GetShareUri builds
	/// the share link and image from.
	/// </summary>
	[HideInInspector] public string createdProjectIndex = string.Empty;
	[HideInInspector] public string createdProjectUri = string.Empty;
	[HideInInspector] public string createdProjectUri_full = string.Empty;
	[HideInInspector] public string firstPageThumbUri = string.Empty;
	[HideInInspector] public string firstPageThumbUri_full = string.Empty;

	/// <summary>
	/// State of the _Syvadex flow: UploadDesignProject_Syvadex clears index and URI, and
	/// SendDesignProjectToMail_Syvadex posts them with the user's address.
	/// </summary>
	[HideInInspector] public string syvadexDesignProjectIndex = string.Empty;
	[HideInInspector] public string syvadexDesignProjectUri = string.Empty;
	[HideInInspector] public string syvadexDesignProjectUserMail = string.Empty;
	[HideInInspector] public string syvadex_mailSendDescription = string.Empty;
	[HideInInspector] public string syvadexPrintableBudgetUri = string.Empty;
	[HideInInspector] public byte[] syvadexPrintableBudgetBytes;

	// Письмо с дизайн-проектом на каждый из адресов, через почтовый сервер из настроек
	public IEnumerator SendDesignProjectToMail(string _sender, List<string> _mails, string _subject, string _body)
	{
		// Both results are reset so a previous send cannot carry into this one's info window.
		mailSendDone = false;
		mailSendStatus = string.Empty;

		// Addresses are trimmed, and null or blank ones are dropped; for example { " a@b ", "",
		// null } leaves only "a@b".
		List<string> mails = new List<string>();
		foreach (string mail in _mails)
		{
			if (mail != null && mail.Trim() != string.Empty)
			{
				mails.Add(mail.Trim());
			}
		}
		// With nothing to send, no export is started: the terminal-mail flag is cleared and the
		// info window reports the missing address.
		if (mails.Count == 0)
		{
			links.exporter.isTerminalMailSend = false;
			mailSendStatus = Translator.GetString("Отсутствует e-mail");
			links.guiManager.OpenCloseSendDesignProjectPostInfo(true);
			yield break;
		}

		// Pages must be exported before they are read; GetDesignProjectPages then picks the array
		// the Exporter filled for the current mode.
		yield return StartCoroutine(CreateDesignProjectPages());
		byte[][] pages = GetDesignProjectPages();

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка дизайн-проекта на e-mail"));
		// One frame is yielded so the wait window is drawn before the blocking SMTP sends.
		yield return null;

		SettingsManager settings = links.settingsManager;
		// Sending needs a custom server: with the default-server option on or an empty address,
		// only the status message is set and mailSendDone stays false.
		if (settings.customMailServer_defaultMailServer || settings.customMailServer_adress.Trim() == string.Empty)
		{
			mailSendStatus = Translator.GetString("Почтовый сервер не указан в настройках");
		}
		else
		{
			int port;
			// An empty or non-numeric port falls back to 25, the standard SMTP port.
			if (!int.TryParse(settings.customMailServer_port.Trim(), out port))
			{
				port = 25;
			}
			// Starts true and is cleared by any failed address, so one failure marks the whole
			// send as not done while the remaining addresses are still tried.
			mailSendDone = true;
			foreach (string mail in mails)
			{
				try
				{
					// A new client and a new message are made for each address and disposed after
					// Send, so each recipient gets a separate letter with its own attachments.
					using (SmtpClient client = new SmtpClient(settings.customMailServer_adress.Trim(), port))
					using (MailMessage message = new MailMessage(_sender, mail, _subject, _body))
					{
						client.EnableSsl = settings.customMailServer_allowSSL;
						// Credentials are set only when a login is given; otherwise none are
						// assigned.
						if (settings.customMailServer_login != string.Empty)
						{
							client.Credentials = new NetworkCredential(settings.customMailServer_login, settings.customMailServer_password);
						}
						message.SubjectEncoding = Encoding.UTF8;
						message.BodyEncoding = Encoding.UTF8;
						for (int i = 0; pages != null && i < pages.Length; i++)
						{
							if (pages[i] == null)
							{
								continue;
							}
							// A PNG file starts with one byte followed by the letters P, N, G, so
							// bytes 1 to 3 decide the type and anything else is attached as JPEG;
							// page 0 becomes page_1.png or page_1.jpg.
							bool isPng = pages[i].Length > 3 && pages[i][1] == 'P' && pages[i][2] == 'N' && pages[i][3] == 'G';
							message.Attachments.Add(new Attachment(new MemoryStream(pages[i]), "page_" + (i + 1) + (isPng ? ".png" : ".jpg"), isPng ? "image/png" : "image/jpeg"));
						}
						client.Send(message);
					}
					print("Дизайн-проект отправлен на " + mail);
				}
				catch (Exception e)
				{
					mailSendDone = false;
					// Each failure appends one line, "address: message", so the status lists every
					// address that failed.
					mailSendStatus += mail + ": " + e.Message + "\n";
					print("Письмо на " + mail + " не отправлено: " + e);
				}
			}
		}

		// On every path past the early exit, whether it succeeded or not, the wait window is
		// closed and the info window opened.
		links.guiManager.CloseWaitWindow();
		links.guiManager.OpenCloseSendDesignProjectPostInfo(true);
	}

	// Публикация дизайн-проекта: загрузка на сервер магазина, затем ссылка на него в соцсеть или письмом покупателю
	public IEnumerator ShareDesignProject(ShareTarget _shareTarget, string _mail = "")
	{
		// Pages are exported before the wait window opens and before the upload form is built.
		yield return StartCoroutine(CreateDesignProjectPages());

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка дизайн-проекта"));
		// These results are read after the request, so clearing them first means a response that
		// sets none of them leaves them empty instead of holding an earlier upload's values.
		createdProjectIndex = createdProjectUri = createdProjectUri_full = firstPageThumbUri = firstPageThumbUri_full = string.Empty;
		links.requester.uploadDesignProjectAccepted = false;
		links.requester.uploadDesignProjectServerAnswer = string.Empty;

		WWWForm form = new WWWForm();
		form.AddField("reason", "uploadProgect");
		form.AddField("userName", links.saver.userName);
		// Pages are added as base64 fields page0, page1 and so on, next to the user name.
		AddPagesToForm(form, GetDesignProjectPages());
		AddStoreFields(form);
		yield return StartCoroutine(links.requester.SendRequest(form, "uploadProgect"));

		// If the upload was rejected with no explanation, the raw response text becomes the answer
		// shown in the status window.
		if (!links.requester.uploadDesignProjectAccepted && links.requester.uploadDesignProjectServerAnswer == string.Empty)
		{
			links.requester.uploadDesignProjectServerAnswer = links.requester.response;
		}
		links.guiManager.CloseWaitWindow();

		// There are three outcomes: an accepted mail share asks the server to send the letter, any
		// other accepted target opens a share page for the uploaded project, and a rejection opens
		// the upload status window.
		if (_shareTarget == ShareTarget.Mail && links.requester.uploadDesignProjectAccepted)
		{
			// заказ принят: письмо покупателю отправляет сервер магазина
			links.requester.SendMailAsRequest(_mail, links.settingsManager.subjectMailDesignProject, links.settingsManager.bodyMailDesignProject);
			links.guiManager.OpenCloseOrderPostInfoWindow(true);
		}
		else if (links.requester.uploadDesignProjectAccepted)
		{
			Application.OpenURL(GetShareUri(_shareTarget, createdProjectUri_full, firstPageThumbUri_full));
		}
		else
		{
			links.guiManager.OpenCloseUploadDesignProjectStatusWindow(true);
		}
	}

	public IEnumerator ShareAboutPrinevel(ShareTarget _shareTarget)
	{
		// Shares the store domain with no image; yield break only makes this method usable as a
		// coroutine.
		Application.OpenURL(GetShareUri(_shareTarget, links.settingsManager.storeDomain, string.Empty));
		yield break;
	}

	// Сохранение полного проекта на сервере; ссылку на него открывает Requester
	public IEnumerator ShareFullProject(string _userMail, string _projectName)
	{
		// Save(false) produces saver.saveXML, which is posted as the project field, so it must
		// finish first.
		yield return StartCoroutine(links.saver.Save(false));

		WWWForm form = new WWWForm();
		form.AddField("reason", "saveFullProject");
		form.AddField("userName", _userMail);
		form.AddField("saveName", _projectName);
		form.AddField("project", links.saver.saveXML);
		AddStoreFields(form);
		yield return StartCoroutine(links.requester.SendRequest(form, "saveFullProject"));

		links.guiManager.CloseWaitWindow();
	}

	public IEnumerator UploadDesignProject_Syvadex()
	{
		// Cleared so a later SendDesignProjectToMail_Syvadex does not post values from an earlier
		// upload unless they are set again.
		syvadexDesignProjectIndex = string.Empty;
		syvadexDesignProjectUri = string.Empty;

		yield return StartCoroutine(CreateDesignProjectPages());

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка дизайн-проекта"));
		WWWForm form = new WWWForm();
		form.AddField("reason", "UploadDesignProject_Syvadex");
		AddPagesToForm(form, GetDesignProjectPages());
		AddStoreFields(form);
		yield return StartCoroutine(links.requester.SendRequest(form, "UploadDesignProject_Syvadex"));
		links.guiManager.CloseWaitWindow();
	}

	public IEnumerator SendDesignProjectToMail_Syvadex()
	{
		syvadex_mailSendDescription = string.Empty;
		// A blank address stops here with a message, and no request is made.
		if (syvadexDesignProjectUserMail.Trim() == string.Empty)
		{
			syvadex_mailSendDescription = Translator.GetString("Отсутствует e-mail");
			links.guiManager.OpenCloseSyvadexDesignProjectMailPostInfoWindow(true);
			yield break;
		}

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка дизайн-проекта на e-mail"));
		WWWForm form = new WWWForm();
		form.AddField("reason", "SendDesignProjectToMail_Syvadex");
		form.AddField("mail", syvadexDesignProjectUserMail.Trim());
		// The index and URI from the last upload identify which project the server mails.
		form.AddField("projectIndex", syvadexDesignProjectIndex);
		form.AddField("projectUri", syvadexDesignProjectUri);
		AddStoreFields(form);
		yield return StartCoroutine(links.requester.SendRequest(form, "SendDesignProjectToMail_Syvadex"));

		// If nothing filled the description during the request, the raw server response is shown
		// instead.
		if (syvadex_mailSendDescription == string.Empty)
		{
			syvadex_mailSendDescription = links.requester.response;
		}
		links.guiManager.CloseWaitWindow();
		links.guiManager.OpenCloseSyvadexDesignProjectMailPostInfoWindow(true);
	}

	// Страницы дизайн-проекта скачиваются браузером
	public IEnumerator DownloadDesignProjectToDrive_Syvadex()
	{
		// Export runs only while the current mode's page array is still null; pages already
		// created are reused.
		if (GetDesignProjectPages() == null)
		{
			yield return StartCoroutine(CreateDesignProjectPages());
		}
		foreach (byte[] page in GetDesignProjectPages())
		{
			if (page != null)
			{
				DownloadFileViaJavascript(page);
				// There is one ExternalCall per page and one frame between calls; null pages are
				// skipped.
				yield return null;
			}
		}
	}

	// Смету для печати готовит сервер; файл по ссылке скачивает Requester и отдаёт в DownloadFileViaJavascript
	public IEnumerator DownloadPrintableBudgetToDrive_Syvadex()
	{
		// Cleared so values from an earlier request do not remain if this one sets none.
		syvadexPrintableBudgetUri = string.Empty;
		syvadexPrintableBudgetBytes = null;

		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт отправка данных"));
		WWWForm form = new WWWForm();
		form.AddField("reason", "DownloadPrintableBudgetToDrive_Syvadex");
		// The budget request carries the tile data built by Requester.CreateTilesDataForOrder.
		form.AddField("tiles", links.requester.CreateTilesDataForOrder());
		AddStoreFields(form);
		yield return StartCoroutine(links.requester.SendRequest(form, "DownloadPrintableBudgetToDrive_Syvadex"));
		links.guiManager.CloseWaitWindow();
	}

	// Скачивание файла в WebGL: функция DownloadFile страницы получает файл в base64
	public void DownloadFileViaJavascript(byte[] _bytes)
	{
		if (_bytes == null)
		{
			return;
		}
		// The file crosses to the page as a base64 string; for example, bytes {1, 2, 3} are sent
		// as "AQID".
		Application.ExternalCall("DownloadFile", Convert.ToBase64String(_bytes));
	}

	// Exporter кладёт страницы в designProjectPages_bytes (Online) или, при isTerminalMailSend, в pagesBytes
	private IEnumerator CreateDesignProjectPages()
	{
		// Only non-Online modes raise the flag here; SendDesignProjectToMail clears it again when
		// no address is given.
		if (links.guiManager.guiMode != GUIMode.Online)
		{
			links.exporter.isTerminalMailSend = true;
		}
		// The export target is Mail, with the page set taken from the settings.
		yield return StartCoroutine(links.exporter.LaunchExport(PrintTarget.Mail, links.settingsManager.pagesForPrint, true));
	}

	private byte[][] GetDesignProjectPages()
	{
		// Must agree with where CreateDesignProjectPages had the Exporter put the pages.
		return links.guiManager.guiMode == GUIMode.Online ? designProjectPages_bytes : pagesBytes;
	}

	// страницы (jpg или png) в base64, поля page0, page1...
	private void AddPagesToForm(WWWForm _form, byte[][] _pages)
	{
		// A null array adds nothing, and a null page is skipped but keeps its index, so { p0,
		// null, p2 } gives fields page0 and page2.
		for (int i = 0; _pages != null && i < _pages.Length; i++)
		{
			if (_pages[i] != null)
			{
				_form.AddField("page" + i, Convert.ToBase64String(_pages[i]));
			}
		}
	}

	private void AddStoreFields(WWWForm _form)
	{
		// Store and region ids are added only in the online version flagged in the settings;
		// otherwise the form is left unchanged.
		if (links.settingsManager.isPelroRoOnlineVersion)
		{
			_form.AddField("syvadex_storeID", links.browserReceiver.Syvadex_StoreID);
			_form.AddField("syvadex_regionID", links.browserReceiver.Syvadex_RegionID);
		}
	}

	private string GetShareUri(ShareTarget _shareTarget, string _uri, string _imageUri)
	{
		// Both addresses are percent-escaped so they survive as query values; for example "a b&c"
		// becomes "a%20b%26c".
		string uri = Uri.EscapeDataString(_uri);
		string imageUri = Uri.EscapeDataString(_imageUri);
		switch (_shareTarget)
		{
			case ShareTarget.Vkontakte: return "https://vk.com/share.php?url=" + uri + "&image=" + imageUri;
			case ShareTarget.Facebook: return "https://www.facebook.com/sharer/sharer.php?u=" + uri;
			case ShareTarget.Twitter: return "https://twitter.com/intent/tweet?url=" + uri;
			case ShareTarget.Odnoklassniki: return "https://connect.ok.ru/offer?url=" + uri + "&imageUrl=" + imageUri;
			// Any other target, Mail included, gives a mailto link with the project address as the
			// letter body.
			default: return "mailto:?body=" + uri;
		}
	}
}
