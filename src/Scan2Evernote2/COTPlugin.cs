/*
 * Implements the plug-in side of the host interface. It keeps one Syousai per button in a
 * Guid-keyed dictionary, which CreateID, CopyID and DeleteID edit, Import and Export load and save
 * as an XML list, and ShowSetting, Execute and SettingsSummary read. Signing in and sending run
 * inside an EvernoteOperationForm whose intNoEOF picks the work: 2 loads notebooks, 4 sends files.
 * Dialogs and sending work on copies of the stored Syousai, so stored settings change only when
 * ShowSetting keeps a dialog's result. Members that show windows, localise text or write the icon
 * go through Run, which logs unexpected exceptions and turns them into the member's own exception.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Scan2Evernote2
{
    /// <summary>
    /// The plug-in's start. The scanning host creates it through COM and calls it only through
    /// ICOTPlugin2. It keeps one Syousai per link button, keyed by the button's id.
    /// </summary>
    [Guid("5A0E1B63-7C2D-4F4B-9E1A-3D6C8B2F7E41")]
    [ProgId("Scan2Evernote2.COTPlugin")]
    [ClassInterface(ClassInterfaceType.None)]
    public class COTPlugin : ICOTPlugin2
    {
        /// <summary>
        /// Export and Import keep every button's Syousai in this file of the host's folder.
        /// </summary>
        public const string strSettingsFileName = "Scan2Evernote2.xml";

        /// <summary>
        /// The extensions new_note gives a MIME type, matched as it matches them.
        /// </summary>
        private static readonly string[] strSupportedExtensions = { ".pdf", ".bmp", ".jpg", ".jpeg", ".tif", ".tiff", ".ppt", ".pptx", ".png" };

        /// <summary>
        /// Each key equals the Guid held in its Syousai's strGuidIdValue. CreateID and CopyID keep
        /// the two equal, and Import rebuilds the keys from that string.
        /// </summary>
        private Dictionary<Guid, Syousai> dicSyousai = new Dictionary<Guid, Syousai>();

        #region プロパティ
        public string Name
        {
            get { return "Scan2Evernote"; }
        }

        public string Title
        {
            // Running the lookup through Run means a localisation failure reaches the host as
            // COT_TitleException.
            get { return Run(() => TorvidexLoc.Instance.Loc("Evernote"), () => new COT_TitleException()); }
        }

        public string Description
        {
            get { return Run(() => TorvidexLoc.Instance.Loc("Sends the scanned files to Evernote, one note per file."), () => new COT_DescriptionException()); }
        }

        public string Version
        {
            // The version comes from the assembly version, and this getter doesn't go through Run.
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public string Icon
        {
            get
            {
                return Run(() =>
                {
                    // Each read writes the embedded logo to this fixed temp path, replacing any
                    // earlier copy. The host receives the path, not the image.
                    string path = Path.Combine(Path.GetTempPath(), "Scan2Evernote2_logo.png");
                    Properties.Resources.enlogo.Save(path, ImageFormat.Png);
                    return path;
                }, () => new COT_IconException());
            }
        }

        /// <summary>
        /// The flags from here on are constants and don't depend on any button's settings.
        /// </summary>
        public bool ShowSettingButton
        {
            get { return true; }
        }

        public bool ShowCommonSettingButton
        {
            get { return false; }
        }

        public bool IsExecutable
        {
            get { return true; }
        }

        public bool ShowSettingsSummary
        {
            get { return true; }
        }

        public bool ShowFileNameSetting
        {
            get { return true; }
        }

        public bool ShowFileTypeSetting
        {
            get { return true; }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// Loads the language files (*.lng) that lie beside the DLL.
        /// </summary>
        public int Connect()
        {
            try
            {
                string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string[] files = Directory.GetFiles(dir, "*.lng");
                // Sorting makes the .lng files load in name order, whatever order
                // Directory.GetFiles returns them in.
                Array.Sort(files);
                foreach (string file in files)
                {
                    TorvidexLoc.Instance.AddLocalizeSrc(file);
                }
                return COTPluginException.S_OK;
            }
            catch (Exception ex)
            {
                WriteLog.Log("Connect Exception{0}", ex);
                // A failure is logged and returned as an error code; Connect never throws.
                return COTPluginException.PLUGIN_ERROR_CONNECT;
            }
        }

        public int Disconnect()
        {
            // This drops the loaded language sources, and a later Connect loads them again.
            TorvidexLoc.Instance.ClearLocalizeSrc();
            return COTPluginException.S_OK;
        }

        public int SetLanguageID(ushort LanguageID)
        {
            return Run(() =>
            {
                // The host's LanguageID goes through GetStandardLCID before it becomes the locale.
                TorvidexLoc.Instance.Locale = TorvidexLoc.GetStandardLCID(LanguageID);
                return COTPluginException.S_OK;
            }, () => new COT_SetLanguageIDException());
        }

        public int CreateID(ref Guid newid)
        {
            Guid id = Guid.NewGuid();
            // A new button has default settings except its own ID string, which Export writes out
            // and Import keys by.
            dicSyousai[id] = new Syousai { strGuidIdValue = id.ToString() };
            newid = id;
            return COTPluginException.S_OK;
        }

        public int DeleteID(Guid id)
        {
            // Find throws for an unknown ID, so deleting a missing button is an error, not a
            // no-op.
            Find(id);
            dicSyousai.Remove(id);
            return COTPluginException.S_OK;
        }

        public int CopyID(Guid srcid, ref Guid dstid)
        {
            Syousai ss = Copy(Find(srcid));
            Guid id = Guid.NewGuid();
            // The copy takes the new ID. Otherwise, with source A and copy B both holding "A",
            // Import would key both under A and keep only one of them.
            ss.strGuidIdValue = id.ToString();
            dicSyousai[id] = ss;
            dstid = id;
            return COTPluginException.S_OK;
        }

        /// <summary>
        /// Signs in and loads the notebooks, then opens the settings dialog. OK and Log out keep
        /// the dialog's settings for the button; Cancel keeps nothing.
        /// </summary>
        public int ShowSetting(Guid id, IntPtr hWindow)
        {
            // The lookup sits outside Run, so an unknown ID surfaces as COT_GuidNotFoundException,
            // not COT_ShowSettingException.
            Syousai ssSaved = Find(id);
            return Run(() =>
            {
                IWin32Window owner = Owner(hWindow);
                EvernoteOperationForm eof = LoadNotebooks(Copy(ssSaved), owner);
                // An empty notebook list means sign-in was cancelled or failed; the stored
                // settings stay and the result is still S_OK.
                if (eof.listEvernoteNotebookEOF.Count == 0)
                {
                    return COTPluginException.S_OK;
                }
                Notebook_Form nf = Prepare(new Notebook_Form(eof.listEvernoteNotebookEOF, eof.syousaiSSEOF), eof, ssSaved);
                nf.ShowDialog(owner);
                nf.Dispose();
                if (nf.isOKNF || nf.isLogout)
                {
                    // The stored Syousai is replaced with the dialog's object, not merged field by
                    // field.
                    dicSyousai[id] = nf.syousaiInfo;
                }
                return COTPluginException.S_OK;
            }, () => new COT_ShowSettingException());
        }

        public int ShowCommonSetting(IntPtr hWindow)
        {
            return COTPluginException.S_OK;
        }

        public int IsSupportedFileType(string Extention, ref bool bEnable)
        {
            // The match is exact and case-sensitive and needs the leading dot, so ".PDF" and "pdf"
            // both give false.
            bEnable = Array.IndexOf(strSupportedExtensions, Extention) >= 0;
            return COTPluginException.S_OK;
        }

        /// <summary>
        /// filelist holds the files' full paths separated by '|'. Each file becomes one note. The
        /// result is S_OK only when every file was sent; only then are the files deleted, when
        /// bfiledelete asks for it.
        /// </summary>
        public int Execute(Guid id, string filelist, bool bfiledelete, IntPtr hWindow)
        {
            // Working on a copy means a notebook chosen at sending applies to this send only and
            // is never stored.
            Syousai ss = Copy(Find(id));
            return Run(() =>
            {
                IWin32Window owner = Owner(hWindow);
                // An empty filelist splits into a single empty string, which the check after the
                // upload catches.
                string[] strFiles = filelist.Split('|');
                // Mode 1 is "Select at every sending", as SettingsSummary also shows.
                if (ss.intSendingMethod == 1)
                {
                    ss = ChooseAtSending(ss, strFiles, owner);
                }
                EvernoteOperationForm eof = new EvernoteOperationForm();
                eof.intNoEOF = 4;
                eof.syousaiSSEOF = ss;
                eof.strFilePaths = strFiles;
                eof.label_Description.Text = TorvidexLoc.Instance.Loc("Sending files.");
                eof.ShowDialog(owner);
                // new_note shows "No image file exists." for an empty list. ErrRes records Save
                // (2) or Cancel (3) in the send error dialog; an account error stops the upload.
                if (strFiles[0].Length == 0 || eof.ErrRes != 0 || eof.isEDAMUserExceptionEOf)
                {
                    // This throw is a COTPluginException, so Run passes it to the host unchanged.
                    throw new COT_ExecuteException();
                }
                // Files are deleted only after every check has passed, so a failed or cancelled
                // send keeps all of them.
                if (bfiledelete)
                {
                    foreach (string file in strFiles)
                    {
                        File.Delete(file);
                    }
                }
                return COTPluginException.S_OK;
            }, () => new COT_ExecuteException());
        }

        public int SettingsSummary(Guid id, ref string Text)
        {
            Syousai ss = Find(id);
            string strWhere = TorvidexLoc.Instance.Loc("Send to the default notebook");
            // Any mode other than 1 or 2 falls back to the default-notebook text. For example,
            // mode 2 with notebook "Scans" gives "Send to the selected notebook (Scans)" as the
            // middle line.
            if (ss.intSendingMethod == 1)
            {
                strWhere = TorvidexLoc.Instance.Loc("Select at every sending");
            }
            else if (ss.intSendingMethod == 2)
            {
                strWhere = TorvidexLoc.Instance.Loc("Send to the selected notebook") + " (" + ss.strNotebookNameValue + ")";
            }
            Text = TorvidexLoc.Instance.Loc("User name:") + " " + ss.strUserIdValue + Environment.NewLine
                + strWhere + Environment.NewLine
                + TorvidexLoc.Instance.Loc("Tags:") + " " + ss.strTagValue;
            return COTPluginException.S_OK;
        }

        public int Import(string FolderPaht)
        {
            string path = Path.Combine(FolderPaht, strSettingsFileName);
            // When the file is missing, the current settings stay and the result is still S_OK.
            if (File.Exists(path))
            {
                using (FileStream fs = File.OpenRead(path))
                {
                    var dic = new Dictionary<Guid, Syousai>();
                    // Import isn't wrapped in Run, so a read, XML or Guid parse error reaches the
                    // host as it is.
                    foreach (Syousai ss in (List<Syousai>)new XmlSerializer(typeof(List<Syousai>)).Deserialize(fs))
                    {
                        // When two entries share an ID, the later one wins.
                        dic[new Guid(ss.strGuidIdValue)] = ss;
                    }
                    // The dictionary is swapped only after the whole file has been read, so a
                    // failure part way leaves the earlier settings in place.
                    dicSyousai = dic;
                }
            }
            return COTPluginException.S_OK;
        }

        public int Export(string FolderPaht)
        {
            // File.Create truncates any old file, and an empty dictionary is written as an empty
            // list.
            using (FileStream fs = File.Create(Path.Combine(FolderPaht, strSettingsFileName)))
            {
                new XmlSerializer(typeof(List<Syousai>)).Serialize(fs, new List<Syousai>(dicSyousai.Values));
            }
            return COTPluginException.S_OK;
        }

        public int ShowLinkButton(Guid id, ref bool bShow)
        {
            // The link members only check that the ID exists; every known button gets the same
            // Help link.
            Find(id);
            bShow = true;
            return COTPluginException.S_OK;
        }

        public int LinkLabel(Guid id, ref string Text)
        {
            Find(id);
            Text = TorvidexLoc.Instance.Loc("Help");
            return COTPluginException.S_OK;
        }

        public int ClickedLinkButton(Guid id)
        {
            Find(id);
            HelpView.ShowHelp(null);
            return COTPluginException.S_OK;
        }
        #endregion

        #region 内部処理
        /// <summary>
        /// Runs a member's work; a failure other than a COTPluginException is logged and reported
        /// as that member's exception.
        /// </summary>
        private static T Run<T>(Func<T> job, Func<COTPluginException> error)
        {
            // A COTPluginException is rethrown as it is, so a specific error thrown inside, such
            // as one from ChooseAtSending, isn't replaced. The error factory runs only on failure.
            try
            {
                return job();
            }
            catch (COTPluginException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WriteLog.Log("COTPlugin Exception{0}", ex);
                throw error();
            }
        }

        private Syousai Find(Guid id)
        {
            Syousai ss;
            if (!dicSyousai.TryGetValue(id, out ss))
            {
                throw new COT_GuidNotFoundException();
            }
            return ss;
        }

        private static Syousai Copy(Syousai ss)
        {
            // The account flag is stored as an int and passed as a bool: 1 gives true, and any
            // other value gives false.
            return new Syousai(ss.intIsAccountValue == 1, ss.strGuidIdValue, ss.strOauthTokenValue, ss.strTokenSecretValue,
                ss.strUserIdValue, ss.strNotebookNameValue, ss.strNotebookGuidValue, ss.strTagValue,
                ss.intSendingMethod, ss.strServiceHostUrlValue);
        }

        /// <summary>
        /// Wraps the host's raw window handle so WinForms dialogs can use it as their owner.
        /// </summary>
        private class HostWindow : IWin32Window
        {
            public IntPtr Handle { get; set; }
        }

        private static IWin32Window Owner(IntPtr hWindow)
        {
            // A zero handle gives a null owner, so the dialogs open without an owner.
            return hWindow == IntPtr.Zero ? null : new HostWindow { Handle = hWindow };
        }

        /// <summary>
        /// Signs in (the sign-in window when there is no token yet) and loads the account's
        /// notebooks. The list comes back empty when sign-in is cancelled or fails.
        /// </summary>
        private static EvernoteOperationForm LoadNotebooks(Syousai ss, IWin32Window owner)
        {
            EvernoteOperationForm eof = new EvernoteOperationForm();
            eof.intNoEOF = 2;
            eof.syousaiSSEOF = ss;
            eof.label_Description.Text = TorvidexLoc.Instance.Loc("Please wait a moment.");
            // ShowDialog returns only when the form closes; the caller then reads the notebooks
            // and sync state from eof.
            eof.ShowDialog(owner);
            return eof;
        }

        private static Notebook_Form Prepare(Notebook_Form nf, EvernoteOperationForm eof, Syousai ssSaved)
        {
            // The dialog gets the loading form, the saved settings to compare against, and the
            // sync state the form read.
            nf.eofNotebookForm = eof;
            nf.syousaiInfoOfNotebookForm = ssSaved;
            nf.syncstateCircleNF = eof.syncstateCircle;
            nf.int64CircleTotalNF = eof.int64CircleTotal;
            return nf;
        }

        /// <summary>
        /// Mode 1: the sending settings open before every sending. Cancel there goes to the send
        /// error dialog, whose Retry opens them again; Save and Cancel end the sending.
        /// </summary>
        private static Syousai ChooseAtSending(Syousai ss, string[] strFiles, IWin32Window owner)
        {
            EvernoteOperationForm eof = LoadNotebooks(ss, owner);
            // Without notebooks there is nothing to choose from, so the sending ends here as a
            // failed Execute.
            if (eof.listEvernoteNotebookEOF.Count == 0)
            {
                throw new COT_ExecuteException();
            }
            eof.strFilePaths = strFiles;
            // intPagemaxEOF is set to the number of files; for example, three scanned files give
            // 3.
            eof.intPagemaxEOF = strFiles.Length;
            do
            {
                // Each round opens a fresh dialog over the same loaded notebooks, so Retry doesn't
                // sign in again.
                Notebook_Form nf = Prepare(new Notebook_Form(eof.listEvernoteNotebookEOF, eof.syousaiSSEOF, false, false), eof, ss);
                nf.ShowDialog(owner);
                if (nf.isOKNF)
                {
                    return nf.syousaiInfo;
                }
                eof.isExcutecustumcancel = true;
                eof.showErrDialog(new SendError(strFiles.Length));
            } while (eof.ErrRes == 1);
            // Save and Cancel end here; Run in Execute passes this exception on unchanged.
            throw new COT_ExecuteException();
        }
        #endregion
    }
}
