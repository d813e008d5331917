/*
 * Decides whether the application is licensed for the current platform by checking a locally
 * stored record and a remote users list, and records each new activation locally and remotely.
 * ProcessOnEnable must run first so that platform is set. CheckActivation is the driving
 * coroutine, and activationStep selects one of three flows. CheckActivationInPrefs loads stored
 * credentials into the entered fields. CheckActivationInWeb downloads and decrypts the users list
 * and the per-login activations list. Results pass through shared fields (prefsFound,
 * webFound_user, webFound_activations, foundedUser, activationError), which CheckActivation reads
 * after each awaited helper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using Microsoft.Win32;

/// <summary>
/// CheckActivation sets NotChecked while it runs and always leaves Activated or NotActivated when
/// it finishes.
/// </summary>
public enum ActivationStatus
{
    NotChecked,
    Activated,
    NotActivated
}

/// <summary>
/// ServerError marks a failed users-list download, ListError an empty or nodeless list, and the
/// rest mark lookup or licensing outcomes decided in CheckActivation.
/// </summary>
public enum ActivationError
{
    None,
    ServerError,
    ListError,
    UserNotFound,
    ActivationNotFound,
    NoAvailableLicenses
}

/// <summary>
/// Selects which branch CheckActivation runs; FirstCheck is set by the caller's flag, the other
/// steps carry over between runs.
/// </summary>
public enum ActivationStep
{
    None,
    FirstCheck,
    InputData,
    SubmitData
}

public class Activator : MonoBehaviour
{
    public Links links;

    /// <summary>
    /// Value name for the activation text in PlayerPrefs and both registry hives; the company
    /// fields use their own fixed names.
    /// </summary>
    public static string activationPrefsName = "KeyError";

    public ActivationStatus activationStatus;

    public ActivationError activationError;

    public ActivationStep activationStep;

    /// <summary>
    /// Set only for Terminal and PC; Online and Mobile leave whatever value it already had.
    /// </summary>
    public static string branchName = string.Empty;

    /// <summary>
    /// Chosen from the GUI mode; if no mode matches, it keeps its previous value, initially the
    /// enum default.
    /// </summary>
    private Platform platform;

    /// <summary>
    /// True while a non-bypassed check runs, false once it ends.
    /// </summary>
    public bool isProcess;

    /// <summary>
    /// Replaced by the web lookup, filled with activation counts, incremented on submit and then
    /// serialized to the server.
    /// </summary>
    public UserForActivation foundedUser;

    /// <summary>
    /// These three flags are cleared at the start of every non-bypassed check, so results never
    /// carry over between runs.
    /// </summary>
    public bool prefsFound;

    public bool webFound_user;

    public bool webFound_activations;

    public bool allowPrint;

    /// <summary>
    /// Counts only when running in the Windows editor, while forceActivated_full applies on any
    /// platform.
    /// </summary>
    public bool forceActivated_editor;

    public bool forceActivated_full;

    /// <summary>
    /// The four entered fields are overwritten from storage during FirstCheck, used as credentials
    /// for the web lookup and written back to storage on activation.
    /// </summary>
    public string enteredCompanyName = string.Empty;

    public string enteredCompanyEmail = string.Empty;

    public string enteredCompanyLogin = string.Empty;

    public string enteredCompanyPassword = string.Empty;

    public List<UserForActivation> allUsers = new List<UserForActivation>();

    private string usersListUri = "http://activation.example/uploads/others/Activator/UsersList";

    private string activationScriptUri = "http://activation.example/uploads/others/Activator/Activator.php";

    /// <summary>
    /// Appended to the users-list address for every download.
    /// </summary>
    public string usersListUriAddString = string.Empty;

    /// <summary>
    /// Must run before CheckActivation, because platform selects the stored text, the license
    /// counts and the activation counts used there.
    /// </summary>
    public void ProcessOnEnable()
    {
        if (links.guiManager.guiMode == GUIMode.Terminal)
        {
            platform = Platform.Terminal;
        }
        else if (links.guiManager.guiMode == GUIMode.PC)
        {
            platform = Platform.PC;
        }
        else if (links.guiManager.guiMode == GUIMode.Online)
        {
            platform = Platform.Online;
        }
        else if (links.guiManager.guiMode == GUIMode.Mobile)
        {
            platform = Platform.Mobile;
        }

        // Only the Terminal and PC modes get a branch name.
        if (platform == Platform.Terminal)
        {
            branchName = @"SOFTWARE\Prinevel\Prinevel";
        }
        else if (platform == Platform.PC)
        {
            branchName = @"SOFTWARE\Prinevel\Prinevel_PC";
        }
    }

    /// <summary>
    /// Coroutine that resets state, runs the branch for the current step and ends with a final
    /// status; callers can poll isProcess.
    /// </summary>
    public IEnumerator CheckActivation(bool _isFirstCheck)
    {
        if (allowPrint) print("CheckActivation: " + _isFirstCheck);

        // Because && binds tighter than ||, the editor flag needs the Windows editor while the
        // full flag alone is enough; any of these skips every storage and network check.
        if (links.general.version_demo || links.general.version_dalrodor || (forceActivated_editor && Application.platform == RuntimePlatform.WindowsEditor || forceActivated_full))
        {
            SetActivationStatus(ActivationStatus.Activated);
            SetActivationStep(ActivationStep.None);
            SetActivationError(ActivationError.None);
            isProcess = false;
        }
        else
        {
            // A fresh check starts from empty results, so a failed lookup cannot reuse an earlier
            // user.
            allUsers = new List<UserForActivation>();

            foundedUser = new UserForActivation();

            prefsFound = false;

            webFound_user = false;

            webFound_activations = false;

            SetActivationStatus(ActivationStatus.NotChecked);
            SetActivationError(ActivationError.None);
            isProcess = true;

            // Without the flag, the step left from the previous run, or one set through
            // SetActivationStep, chooses the branch.
            if (_isFirstCheck) SetActivationStep(ActivationStep.FirstCheck);

            // Startup path: a valid stored record is required, and the web then confirms it.
            if (activationStep == ActivationStep.FirstCheck)
            {
                yield return StartCoroutine(CheckActivationInPrefs());

                if (prefsFound)
                {
                    yield return StartCoroutine(CheckActivationInWeb());

                    // A server or list error still counts as success when the stored record
                    // matched. For example, with "activated: pc" stored, a login present and the
                    // list download failing, ServerError is set and the status becomes Activated.
                    if (webFound_user ||
                        activationError == ActivationError.ServerError || activationError == ActivationError.ListError)
                    {
                        // Rejects only when the activations list was found for this login and
                        // shows zero activations for this platform; a missing or unmatched list
                        // does not block.
                        if (webFound_activations && foundedUser.GetActivationsCount(platform) == 0)
                        {
                            SetActivationError(ActivationError.ActivationNotFound);
                        }
                        else
                        {
                            SetActivationStatus(ActivationStatus.Activated);
                        }
                    }
                    else
                    {
                        SetActivationError(ActivationError.ActivationNotFound);
                    }
                }
                else
                {
                    SetActivationError(ActivationError.ActivationNotFound);
                }

                // Writes only on success, so a failed startup check leaves the stored record
                // untouched.
                WriteActivationStatusToPrefs();

                // Clears the error on success, including a ServerError or ListError that was
                // tolerated above.
                if (activationStatus == ActivationStatus.Activated)
                {
                    SetActivationStep(ActivationStep.None);
                    SetActivationError(ActivationError.None);
                }

                else
                {
                    // On failure the status window shows activationError to the user.
                    links.guiManager.OpenCloseActivationWindow(false);
                    links.guiManager.OpenCloseActivationStatusWindow(true);
                }
            }
            else if (activationStep == ActivationStep.InputData)
            {
                // Credential-entry path: it only verifies the user and moves on to SubmitData;
                // nothing is activated yet.
                links.guiManager.OpenWaitWindow(Translator.GetString("Идёт проверка пользователя"));

                yield return StartCoroutine(CheckActivationInWeb());

                // Covers lookups that ended without a user and without setting an error.
                if (!webFound_user && activationError == ActivationError.None)
                {
                    SetActivationError(ActivationError.UserNotFound);
                }

                // None, NoAvailableLicenses and ActivationNotFound all clear and open the
                // activation window; ServerError, ListError and UserNotFound show the status
                // window instead.
                if (activationError == ActivationError.None || activationError == ActivationError.NoAvailableLicenses || activationError == ActivationError.ActivationNotFound)
                {
                    SetActivationError(ActivationError.None);

                    SetActivationStep(ActivationStep.SubmitData);
                    links.guiManager.CloseWaitWindow();
                    links.guiManager.OpenCloseActivationWindow(true);
                    links.guiManager.OpenCloseActivationStatusWindow(false);
                }
                else
                {
                    links.guiManager.CloseWaitWindow();
                    links.guiManager.OpenCloseActivationWindow(false);
                    links.guiManager.OpenCloseActivationStatusWindow(true);
                }
            }
            else if (activationStep == ActivationStep.SubmitData)
            {
                // Submit path: it re-fetches the lists so the license and activation counts are
                // current before it adds an activation.
                links.guiManager.OpenWaitWindow(Translator.GetString("Идёт активация СанВиза"));

                yield return StartCoroutine(CheckActivationInWeb());

                if (webFound_user)
                {
                    // For example, with activations_pc at 2 and licenses still available, the
                    // count becomes 3 and the status becomes Activated.
                    if (foundedUser.GetAvailableLicensesCount(platform) > 0)
                    {
                        foundedUser.SetActivationsCount(platform, foundedUser.GetActivationsCount(platform) + 1);

                        SetActivationStatus(ActivationStatus.Activated);
                    }
                    else
                    {
                        SetActivationError(ActivationError.NoAvailableLicenses);
                    }
                }
                else
                {
                    SetActivationError(ActivationError.UserNotFound);
                }

                // Stored locally before the server upload, so a failed upload still leaves the
                // local record written.
                WriteActivationStatusToPrefs();

                if (activationStatus == ActivationStatus.Activated)
                {
                    // Uploads the incremented counts only on success; the upload result does not
                    // change the status.
                    yield return StartCoroutine(WriteActivationStatusToWeb());
                }

                // Returns to no step whatever the outcome, so the next run needs a step set again.
                SetActivationStep(ActivationStep.None);
                links.guiManager.CloseWaitWindow();
                links.guiManager.OpenCloseActivationWindow(false);
                links.guiManager.OpenCloseActivationStatusWindow(true);
            }

            // Any path that did not reach Activated ends as NotActivated, so NotChecked never
            // remains after a check.
            if (activationStatus != ActivationStatus.Activated)
            {
                SetActivationStatus(ActivationStatus.NotActivated);
            }

            isProcess = false;
        }
    }

    /// <summary>
    /// Fills the entered fields from storage and sets prefsFound when the stored text matches.
    /// </summary>
    IEnumerator CheckActivationInPrefs()
    {
        if (allowPrint) print("CheckActivationInPrefs");

        // Waits one frame before reading.
        yield return null;

        string prefsValue = string.Empty;

        // If the read throws, the message is printed, prefsValue stays empty and the entered
        // fields keep their previous values.
        try
        {
            string[] readTexts = ReadLicensesFromRegistry();

            prefsValue = readTexts[0];
            enteredCompanyName = readTexts[1];
            enteredCompanyEmail = readTexts[2];
            enteredCompanyLogin = readTexts[3];
            enteredCompanyPassword = readTexts[4];
        }
        catch (Exception e)
        {
            print(e.Message);
        }

        if (prefsValue != string.Empty)
        {
            if (allowPrint) print("Найдена запись в реестре: " + prefsValue);
        }
        else
        {
            if (allowPrint) print("Отсутствует запись в реестре");
        }

        // Accepts the legacy text or the current platform's text; for example, "activated:
        // terminal" stored while platform is PC does not match. A login must also be present.
        if (prefsValue == GetActivatedPrefsText_old() || prefsValue == GetActivatedPrefsText(platform))
        {
            if (enteredCompanyLogin != string.Empty)
            {
                if (allowPrint) print("Найдена подходящая запись в реестре: " + prefsValue);

                prefsFound = true;

                yield break;
            }
        }

        if (allowPrint) print("Отсутствует подходящая запись в реестре");

        prefsFound = false;
    }

    /// <summary>
    /// Runs two sequential downloads; the second runs only if the first succeeds and a user
    /// matches.
    /// </summary>
    IEnumerator CheckActivationInWeb()
    {
        if (allowPrint) print("CheckActivationInWeb");

        string usersListText = string.Empty;

        string activationsListText = string.Empty;

        WWW usersListWWW = new WWW(usersListUri + usersListUriAddString);

        yield return usersListWWW;

        // A null or empty error string is treated as a successful download.
        if (usersListWWW.error == null || usersListWWW.error == string.Empty)
        {
            usersListText = usersListWWW.text;
            usersListText = Tools.GetDecryptedString_AES(usersListText, links.parser.errorText);
        }
        else
        {
            if (allowPrint) print("Список пользователей не загружен: " + usersListWWW.error);

            // Stops early with webFound_user false, which FirstCheck treats as tolerable because
            // of this error value.
            SetActivationError(ActivationError.ServerError);

            yield break;
        }

        // Parsing may set ListError; the lookup still runs before that error is checked.
        allUsers = GetUsersFromUsersList(usersListText);

        foundedUser = GetUserFromUsersList(enteredCompanyLogin, enteredCompanyPassword, allUsers);

        if (activationError != ActivationError.None)
        {
            yield break;
        }

        // A lookup without a match yields a user whose companyLogin is empty.
        if (foundedUser.companyLogin == string.Empty)
        {
            SetActivationError(ActivationError.UserNotFound);

            yield break;
        }

        webFound_user = true;

        // The activations file is addressed by the entered login, the same relative name
        // WriteActivationStatusToWeb posts to.
        string activationsListUri = "http://activation.example/uploads/others/Activator/UsersActivations/" + enteredCompanyLogin;

        if (allowPrint) print("activationsListUri: " + activationsListUri);

        WWW activationsListWWW = new WWW(activationsListUri);

        yield return activationsListWWW;

        if (activationsListWWW.error == null || activationsListWWW.error == string.Empty)
        {
            activationsListText = activationsListWWW.text;
            activationsListText = Tools.GetDecryptedString_AES(activationsListText, links.parser.errorText);
        }
        else
        {
            // Only logged: no error is set and webFound_activations stays false, so FirstCheck
            // does not reject on it.
            print("Список активаций не загружен: " + activationsListWWW.error);

            yield break;
        }

        // Writes the counts onto foundedUser through the ref parameter.
        GetCountActivationsForUser(ref foundedUser, activationsListText);
    }

    /// <summary>
    /// Parses the decrypted users XML into users with license counts; any element named user, at
    /// any depth, counts.
    /// </summary>
    List<UserForActivation> GetUsersFromUsersList(string _usersListText)
    {
        List<UserForActivation> users = new List<UserForActivation>();

        // Empty text sets ListError and returns an empty list, so the later lookup finds no user.
        if (_usersListText == null || _usersListText.Length == 0)
        {
            SetActivationError(ActivationError.ListError);

            return users;
        }

        try
        {
            XmlDocument doc = new XmlDocument();
            // Null resolver keeps LoadXml from fetching external DTDs or entities.
            doc.XmlResolver = null;

            doc.LoadXml(_usersListText);

            XmlNodeList nodeList = doc.GetElementsByTagName("user");

            if (nodeList.Count > 0)
            {
                foreach (XmlElement node in nodeList)
                {
                    // A missing companyLogin or companyPassword child yields an empty string
                    // rather than skipping the user.
                    string userlogin = node.GetElementsByTagName("companyLogin").Count > 0 ? node.GetElementsByTagName("companyLogin")[0].InnerText : string.Empty;
                    string userpassword = node.GetElementsByTagName("companyPassword").Count > 0 ? node.GetElementsByTagName("companyPassword")[0].InnerText : string.Empty;

                    UserForActivation user = new UserForActivation(userlogin, userpassword);

                    // Each license count is read per platform element; parsing the text is left to
                    // Tools.ConverStringToInt.
                    user.licensesCount_terminal = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(node, "licensesCount_terminal"));
                    user.licensesCount_pc = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(node, "licensesCount_pc"));
                    user.licensesCount_online = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(node, "licensesCount_online"));
                    user.licensesCount_mobile = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(node, "licensesCount_mobile"));

                    users.Add(user);
                }
            }
            else
            {
                // A well-formed document without user elements is also a list error.
                SetActivationError(ActivationError.ListError);

                print("list.Count == 0");
            }
        }
        catch (System.Runtime.Serialization.SerializationException e)
        {
            // Sets ListError, then rethrows, so the exception leaves this method and the calling
            // coroutine.
            SetActivationError(ActivationError.ListError);

            print("Failed to deserialize. Reason: " + e.Message);
            throw;
        }

        return users;
    }

    /// <summary>
    /// Returns the first user whose login and password both equal the given ones (case-sensitive
    /// ordinal compare), otherwise a new empty user.
    /// </summary>
    UserForActivation GetUserFromUsersList(string _login, string _password, List<UserForActivation> _users)
    {
        UserForActivation user = new UserForActivation();

        foreach (UserForActivation _user in _users)
        {
            if (_user.companyLogin == _login)
            {
                if (_user.companyPassword == _password)
                {
                    user = _user;

                    if (allowPrint) print("Найдена запись в веб-списке: " + _user.companyLogin);

                    break;
                }
            }
        }

        if (user == null)
        {
            print("Отсутствует запись в веб-списке");
        }

        return user;
    }

    /// <summary>
    /// Copies one node's activation and cancel counts onto _user and sets webFound_activations when
    /// that node matches the entered credentials.
    /// </summary>
    void GetCountActivationsForUser(ref UserForActivation _user, string _activationsListText)
    {
        // Empty text is not an error: counts stay unchanged and webFound_activations stays false.
        if (_activationsListText == null || _activationsListText.Length == 0)
        {
            return;
        }

        try
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            doc.LoadXml(_activationsListText);

            // Matches any UserForActivation element, the root name that XmlSerializer gives the
            // uploaded data.
            XmlNodeList nodeList = doc.GetElementsByTagName("UserForActivation");

            if (nodeList.Count > 0)
            {
                bool foundValue = false;

                foreach (XmlElement node in nodeList)
                {
                    string currentActivationCompanyLogin = Tools.GetElementTextFromXMLElement(node, "companyLogin");
                    string currentActivationCompanyPassword = Tools.GetElementTextFromXMLElement(node, "companyPassword");

                    // Counts are copied before the match test, so the loop leaves either the
                    // matching node's counts or, with no match, the last node's.
                    _user.activations_terminal = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(node, "activations_terminal"));
                    _user.activations_pc = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(node, "activations_pc"));
                    _user.activations_online = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(node, "activations_online"));
                    _user.activations_mobile = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(node, "activations_mobile"));

                    _user.cancels_terminal = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(node, "cancels_terminal"));
                    _user.cancels_pc = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(node, "cancels_pc"));
                    _user.cancels_online = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(node, "cancels_online"));
                    _user.cancels_mobile = Tools.ConverStringToInt(Tools.GetElementTextFromXMLElement(node, "cancels_mobile"));

                    // Nodes with an empty login or password never match.
                    if (currentActivationCompanyLogin != string.Empty &&
                        currentActivationCompanyPassword != string.Empty)
                    {
                        if (currentActivationCompanyLogin == enteredCompanyLogin &&
                            currentActivationCompanyPassword == enteredCompanyPassword)
                        {
                            foundValue = true;

                            webFound_activations = true;

                            print("Найдена запись в списках активаций: " + currentActivationCompanyLogin);

                            break;
                        }
                    }
                }

                if (!foundValue)
                {
                    print("Отсутствует запись в списках активаций");
                }
            }
            else
            {
                SetActivationError(ActivationError.ListError);

                print("Список активаций list.Count == 0");
            }
        }
        catch (System.Runtime.Serialization.SerializationException e)
        {
            SetActivationError(ActivationError.ListError);

            print("Failed to deserialize. Reason: " + e.Message);
            throw;
        }
    }

    public string GetActivatedPrefsText_old()
    {
        string activatedString = "activated";

        return activatedString;
    }

    /// <summary>
    /// For example, Platform.PC gives "activated: pc"; a platform outside the four falls back to
    /// the legacy text.
    /// </summary>
    public string GetActivatedPrefsText(Platform _platform)
    {
        string activatedString = GetActivatedPrefsText_old();

        if (_platform == Platform.Terminal)
        {
            activatedString = "activated: terminal";
        }
        else if (_platform == Platform.PC)
        {
            activatedString = "activated: pc";
        }
        else if (_platform == Platform.Online)
        {
            activatedString = "activated: online";
        }
        else if (_platform == Platform.Mobile)
        {
            activatedString = "activated: mobile";
        }

        return activatedString;
    }

    /// <summary>
    /// Writes only when activated, so the conditional always yields the platform text here;
    /// failures are printed and swallowed.
    /// </summary>
    void WriteActivationStatusToPrefs()
    {
        if (allowPrint) print("WriteActivationStatusToPrefs: " + activationStatus);

        try
        {
            if (activationStatus == ActivationStatus.Activated)
            {
                if (allowPrint) print("Записываем в реестр введенные данные");

                WriteLicensesToRegistry(
                    activationStatus == ActivationStatus.Activated ? GetActivatedPrefsText(platform) : string.Empty,
                    enteredCompanyName,
                    enteredCompanyEmail,
                    enteredCompanyLogin,
                    enteredCompanyPassword);
            }   
        }
        catch (Exception e)
        {
            print(e.Message);
        }
    }

    /// <summary>
    /// Serializes foundedUser to indented XML, encrypts it and posts it to the activation script as
    /// the per-login activations file.
    /// </summary>
    IEnumerator WriteActivationStatusToWeb()
    {
        if (allowPrint) print("WriteActivationStatusToWeb");

        yield return null;

        string textForWrite = string.Empty;

        // The writer writes into this stream with Encoding.Default, and the same encoding decodes
        // the bytes below.
        System.IO.MemoryStream ms = new System.IO.MemoryStream();

        //Writes the serialized data into the memory stream

        XmlTextWriter xtw = new XmlTextWriter(ms, System.Text.Encoding.Default);

        xtw.Formatting = Formatting.Indented;
        xtw.Indentation = 2;

        #region serializer
        try
        {
            // Only SerializationException is caught, logged and rethrown; other exceptions leave
            // the coroutine uncaught.
            System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(UserForActivation));

            s.Serialize(xtw, foundedUser);

            print("Serialize Done");
        }
        catch (System.Runtime.Serialization.SerializationException e)
        {
            print("Failed to serialize. Reason: " + e.Message);
            throw;
        }
        #endregion

        // BaseStream is the stream passed to the writer, so this assignment reassigns ms to the
        // same stream.
        ms = (System.IO.MemoryStream)xtw.BaseStream;

        // ToArray runs before the stream is closed.
        textForWrite = System.Text.Encoding.Default.GetString(ms.ToArray());
        textForWrite = Tools.GetEncryptedString_AES(textForWrite, links.parser.errorText);

        ms.Close();

        xtw.Close();

        // Uses the found user's login, which equals the entered login after a match, so it is the
        // same file CheckActivationInWeb reads.
        string fileUri = "UsersActivations/" + foundedUser.companyLogin;

        WWWForm form = new WWWForm();

        form.AddField("reason", "writeTextToFile");
        form.AddField("filename", fileUri);
        form.AddField("text", textForWrite);

        WWW wwwSetActivationStatusToWeb = new WWW(activationScriptUri, form);

        yield return wwwSetActivationStatusToWeb;

        // Success is only logged when the reply starts with "Write Done"; an error or other reply
        // changes no state.
        if (wwwSetActivationStatusToWeb.error == null || wwwSetActivationStatusToWeb.error == string.Empty)
        {
            if (wwwSetActivationStatusToWeb.text.StartsWith("Write Done"))
            {
                print("SetActivationStatusToWeb Done");
            }
        }
        else
        {
            print("SetActivationStatusToWeb Error: " + wwwSetActivationStatusToWeb.error);
        }
    }

    /// <summary>
    /// The three setters print every change unconditionally, whatever allowPrint is.
    /// </summary>
    public void SetActivationStatus(ActivationStatus _activationStatus)
    {
        print("SetActivationStatus: " + _activationStatus);

        activationStatus = _activationStatus;
    }

    public void SetActivationStep(ActivationStep _activationStep)
    {
        print("SetActivationStep: " + _activationStep);

        activationStep = _activationStep;
    }

    public void SetActivationError(ActivationError _activationError)
    {
        print("SetActivationError: " + _activationError);

        activationError = _activationError;
    }

    /// <summary>
    /// Builds five decrypted values (activation text, name, email, login, password) from three
    /// sources in priority order: PlayerPrefs, then the current-user hive, then the local-machine
    /// hive.
    /// </summary>
    private string[] ReadLicensesFromRegistry()
    {
        string[] readTexts = new string[5];

        for (int i = 0; i < readTexts.Length; i++)
        {
            readTexts[i] = string.Empty;
        }

        if (readTexts[0] == string.Empty)
        {
            readTexts[0] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_PlayerPrefs(activationPrefsName), links.parser.errorText);
        }
        if (readTexts[1] == string.Empty)
        {
            readTexts[1] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_PlayerPrefs("enteredCompanyName"), links.parser.errorText);
        }
        if (readTexts[2] == string.Empty)
        {
            readTexts[2] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_PlayerPrefs("enteredCompanyEmail"), links.parser.errorText);
        }
        if (readTexts[3] == string.Empty)
        {
            readTexts[3] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_PlayerPrefs("enteredCompanyLogin"), links.parser.errorText);
        }
        if (readTexts[4] == string.Empty)
        {
            readTexts[4] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_PlayerPrefs("enteredCompanyPassword"), links.parser.errorText);
        }

        // Only slots still empty after PlayerPrefs are read here, so each slot may come from a
        // different source.
        if (readTexts[0] == string.Empty)
        {
            readTexts[0] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_CurrentUser(activationPrefsName, string.Empty), links.parser.errorText);
        }
        if (readTexts[1] == string.Empty)
        {
            readTexts[1] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_CurrentUser("enteredCompanyName", string.Empty), links.parser.errorText);
        }
        if (readTexts[2] == string.Empty)
        {
            readTexts[2] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_CurrentUser("enteredCompanyEmail", string.Empty), links.parser.errorText);
        }
        if (readTexts[3] == string.Empty)
        {
            readTexts[3] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_CurrentUser("enteredCompanyLogin", string.Empty), links.parser.errorText);
        }
        if (readTexts[4] == string.Empty)
        {
            readTexts[4] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_CurrentUser("enteredCompanyPassword", string.Empty), links.parser.errorText);
        }

        // The local-machine hive is the last fallback; slots empty after it stay empty.
        if (readTexts[0] == string.Empty)
        {
            readTexts[0] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_LocalMachine(activationPrefsName, string.Empty), links.parser.errorText);
        }
        if (readTexts[1] == string.Empty)
        {
            readTexts[1] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_LocalMachine("enteredCompanyName", string.Empty), links.parser.errorText);
        }
        if (readTexts[2] == string.Empty)
        {
            readTexts[2] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_LocalMachine("enteredCompanyEmail", string.Empty), links.parser.errorText);
        }
        if (readTexts[3] == string.Empty)
        {
            readTexts[3] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_LocalMachine("enteredCompanyLogin", string.Empty), links.parser.errorText);
        }
        if (readTexts[4] == string.Empty)
        {
            readTexts[4] = Tools.GetDecryptedString_AES(Tools.ReadTextFromRegistry_LocalMachine("enteredCompanyPassword", string.Empty), links.parser.errorText);
        }

        return readTexts;
    }

    /// <summary>
    /// Each value is encrypted separately and written to both registry hives, not to PlayerPrefs.
    /// </summary>
    private void WriteLicensesToRegistry(string _activated, string _enteredCompanyName, string _enteredCompanyEmail, string _enteredCompanyLogin, string _enteredCompanyPassword)
    {
        Tools.WriteTextToRegistry_CurrentUser(activationPrefsName, Tools.GetEncryptedString_AES(_activated, links.parser.errorText));
        Tools.WriteTextToRegistry_CurrentUser("enteredCompanyName", Tools.GetEncryptedString_AES(_enteredCompanyName, links.parser.errorText));
        Tools.WriteTextToRegistry_CurrentUser("enteredCompanyEmail", Tools.GetEncryptedString_AES(_enteredCompanyEmail, links.parser.errorText));
        Tools.WriteTextToRegistry_CurrentUser("enteredCompanyLogin", Tools.GetEncryptedString_AES(_enteredCompanyLogin, links.parser.errorText));
        Tools.WriteTextToRegistry_CurrentUser("enteredCompanyPassword", Tools.GetEncryptedString_AES(_enteredCompanyPassword, links.parser.errorText));

        // The local-machine copy repeats the same five values.
        Tools.WriteTextToRegistry_LocalMachine(activationPrefsName, Tools.GetEncryptedString_AES(_activated, links.parser.errorText));
        Tools.WriteTextToRegistry_LocalMachine("enteredCompanyName", Tools.GetEncryptedString_AES(_enteredCompanyName, links.parser.errorText));
        Tools.WriteTextToRegistry_LocalMachine("enteredCompanyEmail", Tools.GetEncryptedString_AES(_enteredCompanyEmail, links.parser.errorText));
        Tools.WriteTextToRegistry_LocalMachine("enteredCompanyLogin", Tools.GetEncryptedString_AES(_enteredCompanyLogin, links.parser.errorText));
        Tools.WriteTextToRegistry_LocalMachine("enteredCompanyPassword", Tools.GetEncryptedString_AES(_enteredCompanyPassword, links.parser.errorText));
    }

    /// <summary>
    /// Rewrites the merged values to both hives, so a value found in only one source ends up in
    /// both.
    /// </summary>
    private void UpdateOldLicensesRegistryKeys()
    {
        if (allowPrint) print("UpdateOldRegistryKeys");

        try
        {
            string[] readTexts = ReadLicensesFromRegistry();

            string prefsValue = readTexts[0];
            // These locals shadow the fields of the same names, so the fields are not changed.
            string enteredCompanyName = readTexts[1];
            string enteredCompanyEmail = readTexts[2];
            string enteredCompanyLogin = readTexts[3];
            string enteredCompanyPassword = readTexts[4];

            WriteLicensesToRegistry(
                prefsValue,
                enteredCompanyName,
                enteredCompanyEmail,
                enteredCompanyLogin,
                enteredCompanyPassword);
        }
        catch (Exception e)
        {
            print("UpdateOldRegistryKeys Error: " + e.Message);
        }
    }
}
