/*
 * Runs one of three Evernote jobs on a worker thread behind a small progress window, while a
 * second thread animates a spinner. Job 2 signs in with OAuth and loads the account's notebooks
 * and notes, job 3 creates a notebook and reloads them, and job 4 uploads files as one note per
 * file. The Shown handler picks the job from intNoEOF, and each worker ends by calling close()
 * through Invoke, which flags the close so FormClosing accepts it and stops the spinner. The
 * Syousai settings object carries the host, token, target notebook and tag text between the
 * caller, the sign-in window and these methods. access_evernote must run before nb, because nb
 * reads the note store client and the notebook list that access_evernote fills. During an upload,
 * the Abort button and each send failure open a SendError dialog on the UI thread; its choice
 * moves the shared index i, sets ErrRes and may release the paused worker through an
 * AutoResetEvent.
 */
using System;
using System.Threading;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;
using Evernote.EDAM.UserStore;
using Evernote.EDAM.NoteStore;
using Evernote.EDAM.Type;
using Thrift.Protocol;
using Thrift.Transport;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using TORVIDEX.UI;

namespace Scan2Evernote2
{
    public partial class EvernoteOperationForm : TorvidexBaseForm
    {
        /// <summary>
        /// Bootstrap answer stored by check_local. Its profile count decides whether the host is
        /// taken directly or chosen in the MainlandChinaLocal dialog, which receives this same
        /// object.
        /// </summary>
        private Evernote.EDAM.UserStore.BootstrapInfo bootstrapProfile_list;
        /// <summary>
        /// Sign-in window created by ac_mw. After its modal dialog returns, it is read for the
        /// success flag, the updated settings and the response text.
        /// </summary>
        public MainWindow mainwindowGetHtmlEOF;
        public MainlandChinaLocal getMainlandChinaLocalSelectEOF;
        /// <summary>
        /// Response text from the sign-in window. access_evernote takes the token from its first
        /// '&amp;'-separated item when the saved token is missing or a user exception was flagged.
        /// </summary>
        public string strSansyouHtmlEOF;
        /// <summary>
        /// Body of the request-token response in AccessUrlProc, or of a failed web response in the
        /// workers; ac_mw also passes it to the sign-in window.
        /// </summary>
        public string strHtmlEOF = string.Empty;
        /// <summary>
        /// Sign-in page address carrying the request token, which ac_mw opens in the sign-in
        /// window's browser.
        /// </summary>
        public string strUrlOauth = string.Empty;
        /// <summary>
        /// Note store client built by access_evernote and used by nb; newnotebook and new_note
        /// build their own local clients instead of this one.
        /// </summary>
        public Evernote.EDAM.NoteStore.NoteStore.Client noteStore;
        /// <summary>
        /// Settings shared with the caller and the sign-in window: service host, saved token, user
        /// name, target notebook and tag text. ac_mw replaces it with the window's copy after a
        /// successful sign-in, and new_note can write the host back into it.
        /// </summary>
        public Syousai syousaiSSEOF = new Syousai();
        /// <summary>
        /// Token used by access_evernote for the user and note store calls; call_mv copies it into
        /// the settings after sign-in.
        /// </summary>
        public string strAuthTokenEOF = string.Empty;
        /// <summary>
        /// Every notebook of the account, filled by access_evernote; nb walks this list, so
        /// access_evernote has to run first.
        /// </summary>
        public List<Evernote.EDAM.Type.Notebook> listNotebooks;
        /// <summary>
        /// Result of nb: one entry per notebook holding its notes, sorted by NotebookSort. nb
        /// clears it first, so a second load does not add duplicates.
        /// </summary>
        public List<EvernoteNotebook> listEvernoteNotebookEOF = new List<EvernoteNotebook>();
        /// <summary>
        /// Filled only when access_evernote runs with isBtnCreatNotebook cleared: the sync state
        /// and the account's upload limit.
        /// </summary>
        public Evernote.EDAM.NoteStore.SyncState syncstateCircle;
        public long int64CircleTotal;
        /// <summary>
        /// Picks the job in the Shown handler: 2 signs in and loads, 3 creates a notebook and
        /// reloads, 4 uploads. During an upload a value of 0 ends the loop before the next file,
        /// and close() sets an OK result only for 4.
        /// </summary>
        public int intNoEOF;
        /// <summary>
        /// Name given to the notebook that newnotebook creates.
        /// </summary>
        public string strFileNameEOF;
        /// <summary>
        /// 1-based number of the file being sent, or of the last file copied by the save choice;
        /// together with intPagemaxEOF, the file count, it drives page_Tick.
        /// </summary>
        public int intPagesEOF;
        public int intPagemaxEOF;
        /// <summary>
        /// Set when a saved token exists or the sign-in window reports success; call_mv and
        /// AccessUrlProc load the account only when it is set.
        /// </summary>
        public bool isOpenEOF;
        /// <summary>
        /// Latest send error dialog created by the catch blocks of new_note.
        /// </summary>
        public SendError err;
        /// <summary>
        /// Files to upload, sent in array order, one note each.
        /// </summary>
        public string[] strFilePaths;
        /// <summary>
        /// Stream of the file currently being read. It is a field so that showErrDialog can close
        /// it on retry, save or cancel.
        /// </summary>
        public FileStream filestream;
        /// <summary>
        /// Index into strFilePaths shared by new_note and showErrDialog: the dialog lowers it by
        /// one to resend the current file, or sets it to intPagemaxEOF to end the loop.
        /// </summary>
        public int i;
        /// <summary>
        /// Notebook marked as the account's default, remembered by nb.
        /// </summary>
        public Evernote.EDAM.Type.Notebook nbDefaultNotebookEOF;
        public bool isNotebookEnd;
        public bool isAccessEvernoteEnd;
        public bool isSpinEnd;
        /// <summary>
        /// Set after a user exception. access_evernote then reads the token from the new sign-in
        /// text even when a saved token exists, and showErrDialog's cancel during a pause also
        /// closes the dialog while it is set.
        /// </summary>
        public bool isEDAMUserExceptionEOf;
        /// <summary>
        /// Set by close() so that FormClosing accepts the close instead of cancelling it.
        /// </summary>
        public bool isThisCloseEOF;
        /// <summary>
        /// Scratch flag for new_note's tag matching: true once the current tag name has a guid.
        /// </summary>
        public bool isTagExistEOF;
        /// <summary>
        /// Files not yet sent, the current one included, as passed to SendError: with 10 files and
        /// the fourth failing, 10 - 4 + 1 = 7.
        /// </summary>
        public int intRestNumPagesEOF;
        /// <summary>
        /// Set by the Abort button. new_note checks it before each file and pauses there, and skips
        /// progress updates while it is set.
        /// </summary>
        public bool isWaiting;
        /// <summary>
        /// Changes how showErrDialog reacts: when set, retry only shows a message and reopens the
        /// dialog, and cancel just closes it.
        /// </summary>
        public bool isLocalApp;
        /// <summary>
        /// When set, showErrDialog records the retry, save or cancel choice in ErrRes and closes
        /// the dialog instead of moving the upload on.
        /// </summary>
        public bool isExcutecustumcancel;
        /// <summary>
        /// Outcome of the send error dialog: 1 is retry (recorded only while isExcutecustumcancel
        /// is set), 2 is save, 3 is cancel.
        /// </summary>
        public int ErrRes;
        /// <summary>
        /// Makes access_evernote skip the getUser and getSyncState calls.
        /// </summary>
        public bool isBtnCreatNotebook;
        /// <summary>
        /// When set, a user exception in AccessUrlProc is only reported before closing, instead of
        /// opening the sign-in window again; it is cleared after that use.
        /// </summary>
        public bool isBtnRenew;
        /// <summary>
        /// Chooses which message the local-application retry path shows.
        /// </summary>
        public bool blFileCommanTooLongEOF=false;
        /// <summary>
        /// Host name used to build every user store address; empty until taken from the settings or
        /// from check_local.
        /// </summary>
        public string ServiceHost_url = string.Empty;


        //EventWaitHandleオブジェクトの作成
        public EventWaitHandle ewh = new AutoResetEvent(false);
        /// <summary>
        /// Threads started by the Shown handler: the spinner, plus one worker for the chosen job.
        /// </summary>
        private Thread ActionSpinnerThread;
        private Thread UrlInfoThread;
        private Thread GetNotebookInfoThread;
        private Thread NewNoteInfoThread;
      
        /// <summary>
        /// One shared generator supplies the OAuth nonce.
        /// </summary>
        private static readonly Random random = new Random();
        /// <summary>
        /// Text such as "3/10" built by page_Tick.
        /// </summary>
        public string strProgressEOF = string.Empty;
        public int flagEOF = 0;
        /// <summary>
        /// Lock and flag behind IsActionSpinner; FormClosing clears the flag and then joins the
        /// spinner thread.
        /// </summary>
        private object syncActionSpinner = new Object();
        private bool _IsActionSpinner = true;
        /// <summary>
        /// Delegate types for Invoke, so worker threads can run these methods on the UI thread and,
        /// for the message box and check_local, get their results back.
        /// </summary>
        delegate void SendErrorDelegate(SendError err);
        delegate void VoidDelegate();
        delegate DialogResult ShowErrorMessageDelegate(string errorMessage, string caption, MessageBoxButtons mbbtn);
        delegate string StringDelegate();
        public EvernoteOperationForm()
        {
            InitializeComponent();
            // Called with false here and again with true from the Load handler, after the
            // localized font and texts are set.
            SetR2LOrL2R(TorvidexLoc.Instance.Locale, false);
        }
        /// <summary>
        /// Reads and writes the flag under the lock, so the spinner thread sees the value
        /// FormClosing sets.
        /// </summary>
        private bool IsActionSpinner
        {
            get
            {
                Monitor.Enter(syncActionSpinner);
                bool result = _IsActionSpinner;
                Monitor.Exit(syncActionSpinner);
                return result;
            }
            set
            {
                Monitor.Enter(syncActionSpinner);
                _IsActionSpinner = value;
                Monitor.Exit(syncActionSpinner);
            }
        }

        /// <summary>
        /// Cycles the embedded frames spinner_0 to spinner_11, one every 100 ms, so a full turn
        /// takes about 1.2 s, until IsActionSpinner is cleared.
        /// </summary>
        private void ShowSpinnerProc()
        {
            int idx = 0;
            while (IsActionSpinner)
            {
                string resource = String.Format(
                    "Scan2Evernote2.Images.spinner_{0}.png", idx);

                System.IO.Stream imgS =
                    System.Reflection.Assembly.GetExecutingAssembly().
                    GetManifestResourceStream(resource);
                // A frame missing from the resources is skipped, but the index still advances.
                if (imgS != null)
                {
                    // The picture box belongs to the UI thread. BeginInvoke does not wait, so
                    // FormClosing can join this thread; the frame replaced is disposed.
                    System.Drawing.Bitmap frame = new System.Drawing.Bitmap(imgS);
                    this.BeginInvoke(new MethodInvoker(delegate
                    {
                        Image previous = this.pictureBox_Spinner.Image;
                        this.pictureBox_Spinner.Image = frame;
                        if (previous != null)
                        {
                            previous.Dispose();
                        }
                    }));
                }
                Thread.Sleep(100);
                idx++;
                // After frame 11 the cycle starts again at frame 0.
                if (idx >= 12)
                {
                    idx = 0;
                }
            }
            // Reached once the flag is cleared; the Join in FormClosing returns after this point.
            this.isSpinEnd = true;
        }

        /// <summary>
        /// Must run on the UI thread, so workers reach it through Invoke. With intPagesEOF 3 and
        /// intPagemaxEOF 10, the bar stands at 3 of 10 and the label ends with "3/10".
        /// </summary>
        private void page_Tick()
        {
            progressBar1.Visible = true;
            progressBar1.Minimum = 0;
            progressBar1.Maximum = this.intPagemaxEOF;
            progressBar1.Value = this.intPagesEOF;
            this.strProgressEOF = this.intPagesEOF.ToString() + '/' + this.intPagemaxEOF.ToString();
            label_Description.Text = TorvidexLoc.Instance.Loc("Sending files.") + strProgressEOF;
        }
        /// <summary>
        /// Starts the spinner first, then one worker for intNoEOF 2, 3 or 4; any other value leaves
        /// only the spinner running. These catches cover only the starting of threads, because
        /// errors inside the workers are handled there.
        /// </summary>
        private void EvernoteOperationForm_Shown(object sender, EventArgs e)
        {
            try
            {
                IsActionSpinner = true;
                ActionSpinnerThread = new Thread(
                    new ThreadStart(ShowSpinnerProc));
                ActionSpinnerThread.Start();
                if (this.intNoEOF == 2)
                {
                    // Signing in and loading have no page count and cannot be aborted, so the bar
                    // and the Abort button are hidden.
                    this.progressBar1.Visible = false;
                    this.button_interruption.Visible = false;
                    UrlInfoThread = new Thread(AccessUrlProc);
                    UrlInfoThread.Start();
                }

                if (this.intNoEOF == 3)
                {
                    this.progressBar1.Visible = false;
                    this.button_interruption.Visible = false;
                    GetNotebookInfoThread = new Thread(getnotebook);
                    GetNotebookInfoThread.Start();
                }

                if (this.intNoEOF == 4)
                {
                    this.progressBar1.Visible = true;
                    this.button_interruption.Visible = true;
                    // Clears any pause left from an earlier run before the upload thread starts.
                    this.isWaiting = false;
                    NewNoteInfoThread = new Thread(newnote_eo);
                    NewNoteInfoThread.Start();
                }
            }
            catch (Evernote.EDAM.Error.EDAMUserException edamex)
            {
                WriteLog.Log("EvernoteOperationForm_Shown  EDAMUserException={0}", edamex);
                System.Windows.Forms.MessageBox.Show(TorvidexLoc.Instance.Loc("Invalid account. Check the account status."));
            }
            catch (Exception ex)
            {
                WriteLog.Log("EvernoteOperationForm_Shown  Exception={0}", ex);
                TORVIDEX.UI.TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("Error occurred."), TorvidexLoc.Instance.Locale);
            }
        }

        //別スレットで待機する関数
        private void WorkerThread()
        {
            //動作を通知するまで待つ
            ewh.WaitOne();
        }

        //待機解除＆動作通知を行う関数
        public void StartWorking()
        {
            // Called on the UI thread from showErrDialog. It refreshes the progress display first,
            // then releases the paused new_note loop, which goes on with whatever index
            // showErrDialog left in i.
            this.Invoke(new VoidDelegate(page_Tick));
            ewh.Set();
        }

        private void EvernoteOperationForm_Load(object sender, EventArgs e)
        {
            // Applies the localized font, caption and button text before the window is first
            // shown; the Shown handler then starts the work.
            this.Font = new Font(TorvidexLoc.Instance.FontStyle, TorvidexLoc.Instance.FontSize);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Text = TorvidexLoc.Instance.Loc("Processing");
            button_interruption.Text = TorvidexLoc.Instance.Loc("&Abort");
            progressBar1.Value = 0;
            SetR2LOrL2R(TorvidexLoc.Instance.Locale, true);
        }

        private void button_interruption_Click(object sender, EventArgs e)
        {
            try
            {
                // Only requests a pause: new_note checks the flag before its next file, so the
                // file being sent still finishes.
                this.isWaiting = true;
                this.progressBar1.Visible = false;
                label_Description.Text = TorvidexLoc.Instance.Loc("Canceling. Please wait...");
            }
            catch (ThreadStateException)
            {
                return;
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Worker for intNoEOF 2. It gets an OAuth request token, expires the stored cookies for
        /// the host, then lets call_mv sign in and load the account; the failures below show a
        /// message and, in most branches, close the window.
        /// </summary>
        private void AccessUrlProc()
        {
            try
            {
                // A host saved in the settings is reused; otherwise check_local asks the bootstrap
                // service, and its answer is saved back into the settings.
                if (string.IsNullOrEmpty(syousaiSSEOF.strServiceHostUrlValue))
                {
                    ServiceHost_url = check_local();
                    syousaiSSEOF.strServiceHostUrlValue = ServiceHost_url;
                }
                else
                {
                    ServiceHost_url = syousaiSSEOF.strServiceHostUrlValue;
                }
                string validateUrl = "https://" + ServiceHost_url + "/oauth";
                var uri = new Uri(validateUrl);
                //url 以下クエリパラメターを除いた文字列
                string normalizedUrl = Utility.UrlEncode(uri.GetComponents(UriComponents.Scheme | UriComponents.Host | UriComponents.Port | UriComponents.Path, UriFormat.Unescaped));
                // OAuth 1.0 signature base string: the upper-case method, the encoded URL and the
                // encoded parameter string, joined by '&'.
                MethodType mt = MethodType.Post;
                string normalizedMethod = mt.ToUpperString();

                var oauth_callback = new Parameter("oauth_callback", "http://localhost/myapp");
                oauth_callback.value = Utility.UrlEncode(oauth_callback.value);

                var oauth_consumer_key = new Parameter("oauth_consumer_key", "YOUR_CONSUMER_KEY");
                // The nonce and the timestamp, taken as Unix time of the current UTC moment, make
                // each request unique.
                var oauth_nonce = new Parameter("oauth_nonce", random.Next().ToString());
                var oauth_timestamp = new Parameter("oauth_timestamp", Utility.ToUnixTime(DateTime.UtcNow).ToString());
                var oauth_signature_method = new Parameter("oauth_signature_method", "HMAC-SHA1");
                var oauth_version = new Parameter("oauth_version", "1.0");



                // Parameters are joined in name order (callback, consumer key, nonce, signature
                // method, timestamp, version), as the signature base needs them sorted;
                // oauth_signature is left out because it signs this string.
                var queryParameter =
                     oauth_callback.ToQueryParameter() + "&"
                     + oauth_consumer_key.ToQueryParameter() + "&"
                     + oauth_nonce.ToQueryParameter() + "&"
                     + oauth_signature_method.ToQueryParameter() + "&"
                     + oauth_timestamp.ToQueryParameter() + "&"
                     + oauth_version.ToQueryParameter();

                var normalizedParameter = Utility.UrlEncode(queryParameter);

                var signatureBase = normalizedMethod + "&" +
                    normalizedUrl + "&" +
                    normalizedParameter;

                // The signing key is the encoded consumer secret followed by '&'; nothing follows
                // the '&' because no token secret exists before the request token is issued.
                var signingKey = Utility.UrlEncode("YOUR_CONSUMER_SECRET") + "&";
                var oauth_signature = new Parameter("oauth_signature", "");
                // HMAC-SHA1 over the UTF-8 base string; the Base64 digest is URL-encoded again for
                // the header.
                using (var hasher = new HMACSHA1(Encoding.UTF8.GetBytes(signingKey)))
                {
                    var hash = hasher.ComputeHash(Encoding.UTF8.GetBytes(signatureBase));
                    oauth_signature.value = Utility.UrlEncode(System.Convert.ToBase64String(hash));
                }

                WriteLog.Log("AccessUrlProc  HttpWebRequest req 前");
                var req = (HttpWebRequest)WebRequest.Create(validateUrl);
                WriteLog.Log("AccessUrlProc  HttpWebRequest req 後");

                // Every parameter, the signature included, goes in the Authorization header; the
                // POST body stays empty, hence ContentLength 0.
                var authHeader =
                    "OAuth " + oauth_callback.name + "=\"" + oauth_callback.value + "\","
                    + oauth_consumer_key.name + "=\"" + oauth_consumer_key.value + "\","
                    + oauth_nonce.name + "=\"" + oauth_nonce.value + "\","
                    + oauth_signature_method.name + "=\"" + oauth_signature_method.value + "\","
                    + oauth_timestamp.name + "=\"" + oauth_timestamp.value + "\","
                    + oauth_version.name + "=\"" + oauth_version.value + "\","
                    + oauth_signature.name + "=\"" + oauth_signature.value + "\"";

                req.Headers[HttpRequestHeader.Authorization] = authHeader;
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = 0;
                WriteLog.Log("AccessUrlProc  WebResponse res 前");
                // A failed connection or an error status raises WebException here, which the first
                // catch below reports as a network problem.
                var res = req.GetResponse();
                WriteLog.Log("  Stream st = res.GetResponseStream();");
                var st = res.GetResponseStream();
                WriteLog.Log("   StreamReader sr = new StreamReader(st);");
                using (var sr = new StreamReader(st))
                {
                    WriteLog.Log(" this.strHtmlEOF = sr.ReadToEnd();");
                    this.strHtmlEOF = sr.ReadToEnd();
                }
                WriteLog.Log("AccessUrlProc  this.strHtmlEOF = sr.ReadToEnd();\u3000後");
                //a=1&b=2                                     
                int queryStart = strHtmlEOF.IndexOf("=");
                // Takes the text between the first '=' and the first '&'. For "a=1&b=2",
                // queryStart is 1 and queryEnd is 3, so queryRes is 3 - 1 - 1 = 1 and Substring(2,
                // 1) gives "1". A body without '&' makes the length negative, Substring throws,
                // and the general catch reports it.
                int queryEnd = strHtmlEOF.IndexOf("&");
                int queryRes = queryEnd - 1 - queryStart;
                string oauth_token=strHtmlEOF.Substring(queryStart+1, queryRes);
                // The sign-in page address carries the request token; ac_mw opens it later.
                this.strUrlOauth = "https://" + ServiceHost_url + "/OAuth.action?oauth_token=" + oauth_token;

                try
                {
                    // Expires each cookie stored for the host before the sign-in window opens;
                    // failures here are logged and the sign-in goes on.
                    string cookie = System.Windows.Application.GetCookie(new Uri("https://" + ServiceHost_url));
                    if (!string.IsNullOrEmpty(cookie))
                    {
                        string[] cookies = cookie.Split(';');
                        foreach (string c in cookies)
                        {
                            if (c.IndexOf('=') > 0)
                            {
                                _DeleteSingleCookie(
                                    c.Substring(0, c.IndexOf('=')).Trim(),
                                    new Uri("https://" + ServiceHost_url));
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    WriteLog.Log("AccessUrlProc  cookie\u3000後");
                }
                WriteLog.Log("AccessUrlProc  call_mv\u3000前");
                // Signs in if needed, loads the account and closes the window; its exceptions come
                // back to the catches below.
                call_mv();
                WriteLog.Log("AccessUrlProc  call_mv\u3000後");
            }
            catch (WebException)
            {
                // No web response at all: a network message is shown, then the form closes on the
                // UI thread.
                TORVIDEX.UI.TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("Not connected to the network. Check the network status."),
                    TorvidexLoc.Instance.Loc(""), MessageBoxButtons.OK, TorvidexLoc.Instance.Locale);
                this.Invoke(new VoidDelegate(close));
            }
            catch (Thrift.Transport.TTransportException)
            {
                TORVIDEX.UI.TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("Not connected to the network. Check the network status."),
                    TorvidexLoc.Instance.Loc(""), MessageBoxButtons.OK, TorvidexLoc.Instance.Locale);
                WriteLog.Log("1 close");
                this.Invoke(new VoidDelegate(close));
            }
            catch (Evernote.EDAM.Error.EDAMUserException edamex)
            {
                // The account was rejected. During a renewal the error is only reported; otherwise
                // the sign-in window opens again and, on success, access_evernote reads the fresh
                // token because isEDAMUserExceptionEOf is now set.
                WriteLog.Log("AccessUrlProc() アカウントが無効1 edamex{0}", edamex);
                if (isBtnRenew == true)
                {
                    this.Invoke(new ShowErrorMessageDelegate(ShowErrMessageBox),
                             TorvidexLoc.Instance.Loc("Invalid account. Check the account status."), TorvidexLoc.Instance.Loc("Error"), MessageBoxButtons.OK);
                    isBtnRenew = false;
                    this.Invoke(new VoidDelegate(close));
                }
                else
                {
                    TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("Invalid account. Check the account status."),
                         TorvidexLoc.Instance.Loc(""),
                          MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1,
                          MessageBoxOptions.DefaultDesktopOnly, TorvidexLoc.Instance.Locale);

                    this.isEDAMUserExceptionEOf = true;
                    this.Invoke(new VoidDelegate(ac_mw));
                    // If the user leaves the sign-in window without success, ac_mw has already
                    // closed this form and nothing more runs.
                    if (this.isOpenEOF)
                    {
                        // This runs inside a catch, which the catches below do not cover, so an
                        // error after signing in again is reported, and the window closed, here.
                        try
                        {
                            access_evernote();
                            syousaiSSEOF.strOauthTokenValue = this.strAuthTokenEOF;
                            nb();
                        }
                        catch (Exception ex)
                        {
                            WriteLog.Log("AccessUrlProc Exception{0}", ex.ToString());
                            this.Invoke(new ShowErrorMessageDelegate(ShowErrMessageBox),
                                TorvidexLoc.Instance.Loc("Error occurred."), TorvidexLoc.Instance.Loc("Error"), MessageBoxButtons.OK);
                        }
                        WriteLog.Log("2 close");
                        this.Invoke(new VoidDelegate(close));
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog.Log("AccessUrlProc Exception{0}", ex.ToString());
                this.Invoke(new ShowErrorMessageDelegate(ShowErrMessageBox),
                    TorvidexLoc.Instance.Loc("Error occurred."), TorvidexLoc.Instance.Loc("Error"), MessageBoxButtons.OK);
                this.Invoke(new VoidDelegate(close));
            }
        }

        /// <summary>
        /// Asks the bootstrap service which service profiles are offered. A Chinese (PRC) locale
        /// always queries a fixed host with zh_CN; any other locale queries the saved host, or a
        /// default host, with en_US.
        /// </summary>
        public string check_local()
        {
            if (TorvidexLoc.Instance.Locale == (int)TorvidexLoc.LCID.Chinese_PRC)
            {
                ServiceHost_url = "app.yinxiang.com";
                var userStoreTrans = new THttpClient(new Uri("https://" + ServiceHost_url + "/edam/user"));
                var userStore = new Evernote.EDAM.UserStore.UserStore.Client(new TBinaryProtocol(userStoreTrans));
                bootstrapProfile_list = userStore.getBootstrapInfo("zh_CN");
            }
            else
            {
                if (!string.IsNullOrEmpty(syousaiSSEOF.strServiceHostUrlValue))
                {
                    ServiceHost_url = syousaiSSEOF.strServiceHostUrlValue;
                }
                else
                {
                    ServiceHost_url = "www.evernote.com";
                }
                var userStoreTrans = new THttpClient(new Uri("https://" + ServiceHost_url + "/edam/user"));
                var userStore = new Evernote.EDAM.UserStore.UserStore.Client(new TBinaryProtocol(userStoreTrans));
                bootstrapProfile_list = userStore.getBootstrapInfo("en_US");
            }

            // A single profile gives its host directly. With more, the MainlandChinaLocal dialog
            // is shown on the UI thread and its selected index picks the profile: index 1 returns
            // the second profile's host.
            if (bootstrapProfile_list.Profiles.Count == 1)
            {
                return bootstrapProfile_list.Profiles[0].Settings.ServiceHost;
            }
            this.Invoke(new VoidDelegate(toMainlandChinaLocal));
            return bootstrapProfile_list.Profiles[this.getMainlandChinaLocalSelectEOF.comboxSelectedIndex].Settings.ServiceHost;

        }
 
        /// <summary>
        /// Runs on the UI thread. ShowDialog blocks until the user chooses, so the selected index
        /// is ready when Invoke returns to check_local.
        /// </summary>
        public void toMainlandChinaLocal()
        {
            getMainlandChinaLocalSelectEOF = new MainlandChinaLocal(this.bootstrapProfile_list);
            getMainlandChinaLocalSelectEOF.ShowDialog();
        }

        /// <summary>
        /// Worker for intNoEOF 3. Transport errors, rejected accounts and system errors close the
        /// window after any message; a web error only stores the response body.
        /// </summary>
        private void getnotebook()
        {
            try
            {
                call_access();
            }
            catch (WebException exws)
            {
                var stream = exws.Response.GetResponseStream();
                using (var sr = new System.IO.StreamReader(stream))
                {
                    this.strHtmlEOF = sr.ReadToEnd();
                }
            }
            catch (Thrift.Transport.TTransportException)
            {
                this.Invoke(new ShowErrorMessageDelegate(ShowErrMessageBox),
                    TorvidexLoc.Instance.Loc("Not connected to the network. Check the network status."), TorvidexLoc.Instance.Loc("Error"), MessageBoxButtons.OK);
                WriteLog.Log("3 close");
                this.Invoke(new VoidDelegate(close));
            }
            catch (Evernote.EDAM.Error.EDAMUserException edamex)
            {
                WriteLog.Log("  access_evernote()アカウントが無効1 edamex{0}", edamex);
                this.Invoke(new ShowErrorMessageDelegate(ShowErrMessageBox),
                    TorvidexLoc.Instance.Loc("Invalid account. Check the account status."), TorvidexLoc.Instance.Loc("Error"), MessageBoxButtons.OK);
                this.Invoke(new VoidDelegate(close));
            }
            catch (Evernote.EDAM.Error.EDAMSystemException edamsex)
            {
                if (edamsex.ErrorCode == Evernote.EDAM.Error.EDAMErrorCode.RATE_LIMIT_REACHED)
                {
                    string limit_message = TorvidexLoc.Instance.Loc("Could not access the server. Retry after {0} minutes.");
                    // The duration is divided by 60 and rounded up to whole minutes: 90 gives 1.5,
                    // shown as 2.
                    limit_message = string.Format(limit_message, Math.Ceiling(edamsex.RateLimitDuration / 60.0).ToString());
                    this.Invoke(new ShowErrorMessageDelegate(ShowErrMessageBox),
                        limit_message, TorvidexLoc.Instance.Loc("Error"), MessageBoxButtons.OK);
                }
                // Every system exception closes the window; only a rate limit shows a message
                // first.
                WriteLog.Log("4 close");
                this.Invoke(new VoidDelegate(close));
            }
            catch (Evernote.EDAM.Error.EDAMNotFoundException ednex)
            {
                WriteLog.Log("getnotebook EDAMNotFoundException{0}", ednex.ToString());
                this.Invoke(new ShowErrorMessageDelegate(ShowErrMessageBox),
                    TorvidexLoc.Instance.Loc("Error occurred."), TorvidexLoc.Instance.Loc("Error"), MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                WriteLog.Log("getnotebook Exception{0}", ex.ToString());
                this.Invoke(new ShowErrorMessageDelegate(ShowErrMessageBox),
                    TorvidexLoc.Instance.Loc("Error occurred."), TorvidexLoc.Instance.Loc("Error"), MessageBoxButtons.OK);
            }
        }
        
        /// <summary>
        /// Worker for intNoEOF 4. The close at the end of the upload sets DialogResult.
        /// </summary>
        private void newnote_eo()
        {
            try
            {
                newnote_eodl();
            }
            catch (System.Net.WebException exw)
            {
                // Stores the body of the failed web response; close() is not called on this path.
                WriteLog.Log("newnote_eo WebException ex{0}", exw);
                var stream = exw.Response.GetResponseStream();
                using (var sr = new System.IO.StreamReader(stream))
                {
                    this.strHtmlEOF = sr.ReadToEnd();
                }
            }
            catch (COTPluginException)
            {
                // A COTPluginException ends the job with a Cancel result for the caller.
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            catch (Evernote.EDAM.Error.EDAMUserException edamex)
            {
                WriteLog.Log("  access_evernote()アカウントが無効1 edamex{0}", edamex);
            }
            catch (Evernote.EDAM.Error.EDAMSystemException edamsex)
            {
                WriteLog.Log("newnote_eo EDAMSystemException{0}", edamsex.ToString());
                if (edamsex.ErrorCode == Evernote.EDAM.Error.EDAMErrorCode.RATE_LIMIT_REACHED)
                {
                    string limit_message = TorvidexLoc.Instance.Loc("Could not access the server. Retry after {0} minutes.");
                    limit_message = string.Format(limit_message, Math.Ceiling(edamsex.RateLimitDuration / 60.0).ToString());
                    // The wait is rounded up to whole minutes, as in getnotebook.
                    TORVIDEX.UI.TorvidexMessageBox.Show(limit_message, TorvidexLoc.Instance.Locale);
                }
            }
            catch (Evernote.EDAM.Error.EDAMNotFoundException ednex)
            {
                WriteLog.Log("newnote_eo EDAMNotFoundException{0}", ednex.ToString());
            }
            catch (Exception ex)
            {
                WriteLog.Log("newnote_eo Exception{0}", ex.ToString());
            }
        }

        /// <summary>
        /// Without a saved token, opens the sign-in window on the UI thread and waits for it; with
        /// one, treats the user as signed in. Once signed in, it reads the account and notebooks,
        /// then closes. Only a rate limit is handled here; other errors are logged and rethrown to
        /// AccessUrlProc.
        /// </summary>
        private void call_mv()
        {
            try
            {
                if (syousaiSSEOF.strOauthTokenValue == string.Empty 
                    || syousaiSSEOF.strOauthTokenValue == null)
                {
                    WriteLog.Log("   Invoke(new VoidDelegate(ac_mw));");
                    this.Invoke(new VoidDelegate(ac_mw));
                }
                else
                {
                    this.isOpenEOF = true;
                }
                //ログインできたときに...if (isOpenEOF == true)
                if (this.isOpenEOF)
                {
                    WriteLog.Log("  //ログインできたときに...if (isOpenEOF == true)");
                    access_evernote();
                    // Saves the token in the settings, where nb's listTags call reads it.
                    syousaiSSEOF.strOauthTokenValue = this.strAuthTokenEOF;
                    nb();
                    WriteLog.Log("5 close");
                    this.Invoke(new VoidDelegate(close));
                }
            }
            catch (Evernote.EDAM.Error.EDAMUserException edamex)
            {
                WriteLog.Log("  access_evernote()アカウントが無効1 edamex{0}", edamex);
                throw;
            }
            catch (Evernote.EDAM.Error.EDAMSystemException edamsex)
            {
                if (edamsex.ErrorCode == Evernote.EDAM.Error.EDAMErrorCode.RATE_LIMIT_REACHED)
                {
                    string limit_message=TorvidexLoc.Instance.Loc("Could not access the server. Retry after {0} minutes.");
                    limit_message = string.Format(limit_message, Math.Ceiling(edamsex.RateLimitDuration / 60.0).ToString());
                    TORVIDEX.UI.TorvidexMessageBox.Show(limit_message,
                        TorvidexLoc.Instance.Locale);
                    WriteLog.Log("6 close");
                    this.Invoke(new VoidDelegate(close));
                }
                else
                {
                    throw;
                }
            }
            catch (Evernote.EDAM.Error.EDAMNotFoundException ednex)
            {
                WriteLog.Log("call_mv EDAMNotFoundException{0}", ednex.ToString());
                throw;
            }
            catch (Exception ex)
            {
                WriteLog.Log("call_mv Exception{0}", ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the notebook named strFileNameEOF, then reloads the notebook list so it includes
        /// the new notebook, then closes the window. Errors go to getnotebook's catches.
        /// </summary>
        private void call_access()
        {
            newnotebook();
            access_evernote();
            nb();
            WriteLog.Log("7 close");
            this.Invoke(new VoidDelegate(close));
        }

        /// <summary>
        /// Uploads every file, then waits one second before closing, leaving the last progress
        /// update on screen for that second.
        /// </summary>
        private void newnote_eodl()
        {
            WriteLog.Log(" new_note{0},{1}",syousaiSSEOF, this.strFilePaths[0]);
            new_note(syousaiSSEOF, this.strFilePaths);
            System.Threading.Thread.Sleep(1000);
            WriteLog.Log("8 close");
            this.Invoke(new VoidDelegate(close));
        }

        /// <summary>
        /// Runs on the UI thread: workers reach it through Invoke, and ac_mw calls it directly
        /// because ac_mw is itself invoked.
        /// </summary>
        private void close()
        {
            WriteLog.Log(" void close()   isThisCloseEOF = true;");
            this.isThisCloseEOF = true;
            // An upload's result is set here, on the UI thread and before the close, so that
            // ShowDialog returns it: OK unless intNoEOF was set to 0 or the send error dialog's
            // Cancel was chosen.
            if (this.intNoEOF == 4 && this.ErrRes != 3)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            this.Close();
        }

        /// <summary>
        /// Opens the sign-in window modally on the UI thread at the sign-in page. When it reports
        /// no success the form closes at once; otherwise the window's settings and response text
        /// replace the form's copies, which access_evernote reads next.
        /// </summary>
        private void ac_mw()
        {
            this.mainwindowGetHtmlEOF = new MainWindow(this.strHtmlEOF);
            this.mainwindowGetHtmlEOF.MainWindowSs = syousaiSSEOF;
            this.mainwindowGetHtmlEOF.webBrowser1.Navigate(this.strUrlOauth);
            WriteLog.Log("mainwindowGetHtmlEOF.ShowDialog();");
            this.mainwindowGetHtmlEOF.ShowDialog();
            this.isOpenEOF = mainwindowGetHtmlEOF.hasOpenedmw;
            if (this.isOpenEOF == false)
            {
                WriteLog.Log("9 ac_mw if (isOpenEOF == false)   close();");
                close();
                return;
            }
            this.syousaiSSEOF = this.mainwindowGetHtmlEOF.MainWindowSs;
            this.strSansyouHtmlEOF = this.mainwindowGetHtmlEOF.strMainWindowHtml;
            label_Description.Text = TorvidexLoc.Instance.Loc("Please wait a moment.");
        }
        /// <summary>
        /// Overwrites the cookie with an empty value that expired one day ago, written in RFC 1123
        /// form ("R") for the host's authority; errors are logged and ignored.
        /// </summary>
        private static void _DeleteSingleCookie(string name, Uri url)
        {
            try
            {
                DateTime expiry = DateTime.UtcNow - TimeSpan.FromDays(1.0);
                string cookieExpiry = string.Format("{0}=; expires={1}; path=/; domain={2}",
                    name, expiry.ToString("R"), url.Authority);
                System.Windows.Application.SetCookie(url, cookieExpiry);
            }
            catch (Exception ex)
            {
                WriteLog.Log("Exception ex{0}", ex);
            }
        }

        /// <summary>
        /// Chooses the token, builds the user and note store clients, reads the user and sync state
        /// unless isBtnCreatNotebook is set, and loads every notebook into listNotebooks. Each
        /// exception is logged and rethrown.
        /// </summary>
        public void access_evernote()
        {
            try
            {
                if (!string.IsNullOrEmpty(syousaiSSEOF.strServiceHostUrlValue))
                {
                    ServiceHost_url = syousaiSSEOF.strServiceHostUrlValue;
                }
                var userStoreTrans = new THttpClient(new Uri("https://" + ServiceHost_url + "/edam/user"));
                var userStore = new Evernote.EDAM.UserStore.UserStore.Client(new TBinaryProtocol(userStoreTrans));
                // A sign-in text from ac_mw is used only when no saved token exists or a user
                // exception was flagged; otherwise the saved token is kept.
                if (this.strSansyouHtmlEOF != null)
                {
                    if (syousaiSSEOF.strOauthTokenValue == string.Empty || syousaiSSEOF.strOauthTokenValue == null || this.isEDAMUserExceptionEOf)
                    {
                        // Only the first '&'-separated item is used. It is unescaped, and
                        // everything after its first '=' is the token: "token=x%2Cy&v=1" gives
                        // "x,y". Without '=', equalsIndex is -1 and the whole item becomes the token.
                        var pairs = this.strSansyouHtmlEOF.Split('&');
                        string firstPair = string.Empty;
                        // This local i hides the field i used by the upload loop; the field is not
                        // changed here.
                        int i = 0;
                        foreach (var pair in pairs)
                        {
                            if (i == 0)
                            {
                                firstPair = Uri.UnescapeDataString(pair);
                                i++;
                            }
                        }
                        int equalsIndex = firstPair.IndexOf("=");
                        string authToken = firstPair.Substring(equalsIndex + 1);
                        WriteLog.Log("  access_evernote()  strAuthTokenEOF = authToken;");
                        this.strAuthTokenEOF = authToken;
                    }
                    else
                    {
                        WriteLog.Log("  access_evernote()   strAuthTokenEOF = syousaiSSEOF.strOauthTokenValue;");
                        this.strAuthTokenEOF = syousaiSSEOF.strOauthTokenValue;
                    }
                }
                else
                {
                    WriteLog.Log("  access_evernote()   strAuthTokenEOF = syousaiSSEOF.strOauthTokenValue;");
                    this.strAuthTokenEOF = syousaiSSEOF.strOauthTokenValue;
                }
                if (!this.isBtnCreatNotebook)
                {
                    Evernote.EDAM.Type.User userinfoCircle = userStore.getUser(this.strAuthTokenEOF);
                    syousaiSSEOF.strUserIdValue = userinfoCircle.Username;
                    int64CircleTotal = userinfoCircle.Accounting.UploadLimit;
                }
                // The note store has its own address, which the user store returns for this token.
                var noteStoreUrl = userStore.getNoteStoreUrl(this.strAuthTokenEOF);
                var noteStoreTrans = new THttpClient(new Uri(noteStoreUrl));
                var noteStoreProtocol = new TBinaryProtocol(noteStoreTrans);
                // Kept in a field because nb calls findNotesMetadata and listTags through this
                // client.
                this.noteStore = new Evernote.EDAM.NoteStore.NoteStore.Client(noteStoreProtocol);
                if (!this.isBtnCreatNotebook)
                {
                    this.syncstateCircle = noteStore.getSyncState(this.strAuthTokenEOF);
                }
                     //現在使ってるアカウントのすべてのノートブックを取得する
                this.listNotebooks = noteStore.listNotebooks(this.strAuthTokenEOF);
                WriteLog.Log("  access_evernote()  isAccessEvernoteEnd = true;");
                // Marks that the token, both clients and the notebook list are all in place.
                this.isAccessEvernoteEnd = true;
            }
            catch (Evernote.EDAM.Error.EDAMUserException edamex)
            {
                WriteLog.Log("  access_evernote()アカウントが無効1 edamex{0}", edamex);
                throw;
            }
            catch (Evernote.EDAM.Error.EDAMSystemException )
            {
                WriteLog.Log("  access_evernote() EDAMSystemException ex");
                throw;
            }
            catch (Evernote.EDAM.Error.EDAMNotFoundException)
            {
                WriteLog.Log("  access_evernote() EDAMNotFoundException ex");
                throw;
            }
            catch (Exception )
            {
                WriteLog.Log("  access_evernote() Exception ex");
                throw;
            }
        }

        /// <summary>
        /// Loads every note's metadata in pages of 100, groups the notes under each notebook of
        /// listNotebooks, fills each note's tag names from the account's tags, and sorts the
        /// result. It needs access_evernote to have set noteStore and listNotebooks first.
        /// </summary>
        public void nb()
        {
            try
            {
                this.listEvernoteNotebookEOF.Clear();
                // An empty filter matches every note; the spec asks only for title, notebook, tags
                // and times.
                Evernote.EDAM.NoteStore.NoteFilter fi = new Evernote.EDAM.NoteStore.NoteFilter();
                Evernote.EDAM.NoteStore.NotesMetadataResultSpec rs = new Evernote.EDAM.NoteStore.NotesMetadataResultSpec();
                rs.IncludeTitle = true;
                rs.IncludeNotebookGuid = true;
                rs.IncludeTagGuids = true;
                rs.IncludeCreated = true;
                rs.IncludeUpdated = true;
                Evernote.EDAM.NoteStore.NotesMetadataList nmdlist = this.noteStore.findNotesMetadata(this.strAuthTokenEOF, fi, 0, 100, rs);
                

                System.Collections.Generic.List<Evernote.EDAM.Type.Note> al_note = new System.Collections.Generic.List<Evernote.EDAM.Type.Note>();
                int totalNotes = nmdlist.TotalNotes;
                int currentNotesCount = nmdlist.Notes.Count;
                // With 250 notes, the first call returns 100 and leaves 150; the loop adds them,
                // fetches from offset 100 (200 read, 50 left), then from offset 200 (250 read, 0
                // left), adds that last batch and stops.
                int remainData = totalNotes - currentNotesCount;
                while (true)
                {
                    foreach (Evernote.EDAM.NoteStore.NoteMetadata mdata in nmdlist.Notes)
                    {
                        Evernote.EDAM.Type.Note noteob = new Evernote.EDAM.Type.Note();
                        noteob.Guid = mdata.Guid;
                        noteob.Created = mdata.Created;
                        noteob.Updated = mdata.Updated;
                        noteob.NotebookGuid = mdata.NotebookGuid;
                        noteob.TagGuids = mdata.TagGuids;
                        noteob.Title = mdata.Title;
                        al_note.Add(noteob);
                    }
                    // The check comes after the add, so the batch fetched last is still added
                    // before the loop stops.
                    if (remainData <= 0)
                    {
                        break;
                    }
                  
                    nmdlist = this.noteStore.findNotesMetadata(this.strAuthTokenEOF, fi, currentNotesCount, 100, rs);
                    currentNotesCount += nmdlist.Notes.Count;
                    remainData = totalNotes - currentNotesCount;
                }



                // listTags uses the token held in the settings rather than strAuthTokenEOF;
                // call_mv copies one into the other before calling here.
                string authToken= syousaiSSEOF.strOauthTokenValue;
                //чтение всех тегов, заведённых текущим пользователем
                var tags = noteStore.listTags(authToken);

                string guid_tm = string.Empty;
                // Each notebook scans the whole note list; a note whose notebook is missing from
                // listNotebooks ends up under no entry.
                foreach (Evernote.EDAM.Type.Notebook nb in this.listNotebooks)
                {
                    guid_tm = nb.Guid;
                    var nets = new EvernoteNotebook();
                    nets.notebook = nb;
                    System.Collections.Generic.List<Evernote.EDAM.Type.Note> snote = new System.Collections.Generic.List<Evernote.EDAM.Type.Note>();
                    foreach (Evernote.EDAM.Type.Note note in al_note)
                    {
                        if (note.NotebookGuid == guid_tm)
                        {
                            snote.Add(note);
                        }
                    }
                    nets.notes = snote;

                    this.listEvernoteNotebookEOF.Add(nets);

                    //全ての注釈のタグのTagNamesから記録本名のリストを作成する
                    foreach (Evernote.EDAM.Type.Note note in snote)
                    {
                        // For each account tag whose guid is among the note's tag guids, the tag's
                        // name is added to TagNames once: the k1 loop looks for an equal name, and
                        // a missing list is created holding the name.
                        int j1 = 0;
                        int k1 = 0;
                        foreach (Evernote.EDAM.Type.Tag tag in tags)
                        {
                            if (note.TagGuids != null)
                            {
                                for (j1 = 0; j1 < note.TagGuids.Count; j1++)
                                {
                                    if (tag.Guid == note.TagGuids[j1])
                                    {
                                        if (note.TagNames != null)
                                        {
                                            for (k1 = 0; k1 < note.TagNames.Count; k1++)
                                            {
                                                if (note.TagNames[k1] == tag.Name)
                                                {
                                                    break;
                                                }
                                            }
                                            if (k1 < note.TagNames.Count)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                note.TagNames.Add(tag.Name);
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            note.TagNames = new List<string>();
                                            note.TagNames.Add(tag.Name);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (nb.DefaultNotebook == true)
                    {
                        this.nbDefaultNotebookEOF = nb;
                    }
                }
                {
                    // Sorting happens once, after every notebook is added; isNotebookEnd is set
                    // only when the whole load succeeds.
                    IComparer ic = new NotebookSort();
                    listEvernoteNotebookEOF.Sort(ic.Compare);
                    this.isNotebookEnd = true;
                }
                
            }
            catch (Evernote.EDAM.Error.EDAMSystemException edamsex)
            {
                WriteLog.Log("nb EDAMSystemException{0}", edamsex.ToString());
                throw;
            }
            catch (Evernote.EDAM.Error.EDAMNotFoundException ednex)
            {
                WriteLog.Log("nb EDAMNotFoundException{0}", ednex.ToString());
                throw;
            }
            catch (Evernote.EDAM.Error.EDAMUserException edamex)
            {
                WriteLog.Log("nb EDAMUserException{0}", edamex.ToString());
                throw;
            }
            catch (Exception ex)
            {
                // Other exceptions are logged but not rethrown, so callers go on to close the
                // window with whatever the list holds.
                WriteLog.Log("nb Exception{0}", ex.ToString());
            }
        }

        /// <summary>
        /// Creates a notebook named strFileNameEOF with the saved token through a local note store
        /// client, leaving the noteStore field untouched. System and user exceptions are rethrown;
        /// a not-found error or any other exception is only logged, so call_access goes on to
        /// reload.
        /// </summary>
        public void newnotebook()
        {
            try
            {
                Evernote.EDAM.Type.Notebook notebook = new Evernote.EDAM.Type.Notebook();
                notebook.Name = this.strFileNameEOF;
                if (!string.IsNullOrEmpty(syousaiSSEOF.strServiceHostUrlValue))
                {
                    ServiceHost_url = syousaiSSEOF.strServiceHostUrlValue;
                }
                var userStoreTrans = new THttpClient(new Uri("https://" + ServiceHost_url + "/edam/user"));
                var userStore = new Evernote.EDAM.UserStore.UserStore.Client(new TBinaryProtocol(userStoreTrans));
                string authToken = syousaiSSEOF.strOauthTokenValue;
                //ユーザストア UserStore サービスから、現在のユーザアカウントで通信先の Note ストアに接続するため URL を取得
                var noteStoreUrl = userStore.getNoteStoreUrl(authToken);
                var noteStoreTrans = new THttpClient(new Uri(noteStoreUrl));
                var noteStoreProtocol = new TBinaryProtocol(noteStoreTrans);
                var noteStore = new Evernote.EDAM.NoteStore.NoteStore.Client(noteStoreProtocol);
                noteStore.createNotebook(authToken, notebook);
            }
            catch (Evernote.EDAM.Error.EDAMSystemException edamsex)
            {
                WriteLog.Log("newnotebook EDAMSystemException{0}",
                edamsex.ToString());
                throw;
            }
            catch (Evernote.EDAM.Error.EDAMNotFoundException ednex)
            {
                WriteLog.Log("newnotebook EDAMNotFoundException{0}",
                ednex.ToString());
            }
            catch (Evernote.EDAM.Error.EDAMUserException edamex)
            {
                WriteLog.Log("newnotebook EDAMUserException{0}",
                edamex.ToString());
                throw;
            }
            catch (Exception ex)
            {
                WriteLog.Log("newnotebook Exception{0}", ex.ToString());
            }
        }

        /// <summary>
        /// Sends each file as one note holding that file as its single resource. The loop runs on
        /// the field i, so showErrDialog, called on the UI thread from the pause check or from a
        /// catch, can repeat a file or end the loop. Fresh user and note store clients are built
        /// for every file.
        /// </summary>
        public void new_note(Syousai ss, string[] strFilePaths)
        {
            this.intPagemaxEOF = strFilePaths.Length;
            for (this.i = 0; this.i < this.intPagemaxEOF; i++)
            {
                try
                {
                    // 1-based: sending file index 2 shows page 3.
                    this.intPagesEOF = this.i + 1;
                    // Pause point between files. Invoke returns only when the dialog has closed;
                    // the worker then waits on ewh, and a Set made while the dialog was open is
                    // kept by the AutoResetEvent and releases it at once.
                    if (this.isWaiting == true)
                    {
                        this.intRestNumPagesEOF = this.intPagemaxEOF - this.intPagesEOF + 1;
                        SendError waitError = new SendError(this.intRestNumPagesEOF);
                        this.Invoke(new SendErrorDelegate(showErrDialog), waitError);
                        WorkerThread();
                        if (ErrRes == 3)
                        {
                            WriteLog.Log("エラーダイアログにおける終了ボタンがクリックすれば");
                            this.isEDAMUserExceptionEOf = false;
                        }
                        // A save or cancel choice moved i to the end, so nothing more is sent.
                        if (this.i >= this.intPagemaxEOF)
                        {
                            break;
                        }
                    }

                    // An intNoEOF of 0 stops the upload before the next file is opened.
                    if (this.intNoEOF == 0)
                    {
                        break;
                    }

                    // FileShare.None keeps other readers and writers out of the file while it is
                    // read.
                    this.filestream = new FileStream(strFilePaths[this.i], FileMode.Open,
                    FileAccess.Read, FileShare.None);
                    BinaryReader br = new BinaryReader(this.filestream);
                    System.IO.FileInfo fi = new System.IO.FileInfo(strFilePaths[this.i]);
                    long numBytes = fi.Length;
                    byte[] inArray = new byte[numBytes];
                    // Reads exactly the length FileInfo reports, one byte at a time, into a buffer
                    // of that size.
                    for (long k = 0; k < numBytes; k++)
                    {
                        inArray[k] = br.ReadByte();
                    }
                    Note newNote = new Note();
                    newNote.Title = fi.Name;
                    // The MD5 of the bytes is the resource's body hash and also its key in the
                    // note content.
                    byte[] imgMD5 = new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(inArray);
                    Data imgData = new Data();
                    imgData.Size = inArray.Length;
                    imgData.BodyHash = imgMD5;
                    imgData.Body = inArray;
                    Resource imgResource = new Resource();
                    // The MIME type comes from the extension compared as written: ".PDF" or ".gif"
                    // match no branch and leave Mime unset, so the content's type attribute is
                    // empty.
                    if (fi.Extension == ".pdf")
                    {
                        imgResource.Mime = "application/pdf";
                    }
                    else if (fi.Extension == ".bmp")
                    {
                        WriteLog.Log("fi.Extension =bmp   resource.Mime = image/bmp");
                        imgResource.Mime = "image/bmp";
                    }
                    else if (fi.Extension == ".jpg" || fi.Extension == ".jpeg")
                    {
                        imgResource.Mime = "image/jpeg";
                    }
                    else if (fi.Extension == ".tif" || fi.Extension == ".tiff")
                    {
                        imgResource.Mime = "image/tiff";
                    }
                    else if (fi.Extension == ".ppt")
                    {
                        imgResource.Mime = "application/mspowerpoint";
                    }
                    else if (fi.Extension == ".pptx")
                    {
                        imgResource.Mime = "application/vnd.openxmlformats-officedocument.presentationml.presentation";
                    }
                    else if (fi.Extension == ".png")
                    {
                        imgResource.Mime = "image/png";
                    }
                    imgResource.Data = imgData;
                    newNote.Resources = new List<Resource>();
                    newNote.Resources.Add(imgResource);
                    // The content refers to the resource by its hash in lower-case hex without
                    // dashes: bytes 0A 1B give "0a1b".
                    string hash_str = BitConverter.ToString(imgMD5).Replace("-", "").ToLower();
                    newNote.Content = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><!DOCTYPE en-note SYSTEM \"http://xml.evernote.com/pub/enml2.dtd\"><en-note><br/><en-media type=\"" + imgResource.Mime + "\" hash=\"" + hash_str + "\"/></en-note>";
                    if (!string.IsNullOrEmpty(ss.strNotebookGuidValue))
                    {
                        newNote.NotebookGuid = ss.strNotebookGuidValue;
                    }

                    // The host comes from the field, else from the settings, else from check_local
                    // on the UI thread, whose answer is saved in the settings for later files.
                    if (string.IsNullOrEmpty(ServiceHost_url) && !string.IsNullOrEmpty(ss.strServiceHostUrlValue))
                    {
                        ServiceHost_url = ss.strServiceHostUrlValue;
                    }
                    else if (string.IsNullOrEmpty(ServiceHost_url))
                    {
                        ServiceHost_url = (string)this.Invoke(new StringDelegate(check_local));
                        ss.strServiceHostUrlValue = ServiceHost_url;
                    }
                    var userStoreTrans = new THttpClient(new Uri("https://" + ServiceHost_url + "/edam/user"));
                    var userStore = new Evernote.EDAM.UserStore.UserStore.Client(new TBinaryProtocol(userStoreTrans));
                    WriteLog.Log("Sending Files{0}", strFilePaths[this.i]);
                    string authToken = ss.strOauthTokenValue;
                    //ユーザストア UserStore サービスから、現在のユーザアカウントで通信先の Note ストアに接続するため URL を取得
                    var noteStoreUrl = userStore.getNoteStoreUrl(authToken);
                    var noteStoreTrans = new THttpClient(new Uri(noteStoreUrl));
                    var noteStoreProtocol = new TBinaryProtocol(noteStoreTrans);
                    var noteStore = new Evernote.EDAM.NoteStore.NoteStore.Client(noteStoreProtocol);
                    //чтение всех тегов, заведённых текущим пользователем
                    if (!string.IsNullOrEmpty(this.syousaiSSEOF.strTagValue))
                    {
                        // Tag text is comma-separated; blank items are skipped and names are
                        // matched ignoring case. A name with no match is created and added to
                        // tags: "Scan, Work" with only Work existing creates Scan and reuses
                        // Work's guid. TagNames stays empty; only guids are sent.
                        newNote.TagGuids = new List<string>();
                        newNote.TagNames = new List<string>();
                        var tags = noteStore.listTags(authToken);
                        string[] tagsStr = this.syousaiSSEOF.strTagValue.Split(',');
                        foreach (string tag in tagsStr)
                        {
                            if (tag.Trim() != "")
                            {
                                this.isTagExistEOF = false;
                                foreach (Evernote.EDAM.Type.Tag tag1 in tags)
                                {
                                    if (tag1.Name.ToUpperInvariant() == tag.Trim().ToUpperInvariant())
                                    {
                                        //テグ名はすでにメモの中で使われているのでデグ名のリストに加
                                        newNote.TagGuids.Add(tag1.Guid);
                                        this.isTagExistEOF = true;
                                        break;
                                    }
                                }
                                if (!this.isTagExistEOF)
                                {
                                    Evernote.EDAM.Type.Tag record1 = new Evernote.EDAM.Type.Tag();
                                    record1.Name = tag.Trim();
                                    Evernote.EDAM.Type.Tag record2 = noteStore.createTag(authToken, record1);
                                    tags.Add(record2);
                                    newNote.TagGuids.Add(record2.Guid);
                                    this.isTagExistEOF = true;
                                }
                            }
                        }
                    }
                    // Sends the note; EDAM and transport errors raised here or by the calls above
                    // go to the catches below.
                    noteStore.createNote(authToken, newNote);
                    // While a pause is pending the progress display is left alone, since it shows
                    // the cancel text.
                    if (this.isWaiting == false)
                    {
                        this.Invoke(new VoidDelegate(this.page_Tick));
                        WriteLog.Log("intPagesEOF{0}", this.intPagesEOF);
                    }
                    // The stream is closed here only after a successful send; showErrDialog closes
                    // it on the paths it handles.
                    this.filestream.Close();
                }
                catch (System.Net.WebException exw)
                {
                    // Each recoverable failure shows a message, then the send error dialog on the
                    // UI thread with the count left; the choice made there decides what the loop
                    // does next.
                    WriteLog.Log("new_note WebException ex{0}", exw);
                    TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("Not connected to the network. Check the network status."),
                        TorvidexLoc.Instance.Loc(""), MessageBoxButtons.OK, TorvidexLoc.Instance.Locale);
                    this.intRestNumPagesEOF = this.intPagemaxEOF - this.intPagesEOF + 1;
                    err = new SendError(this.intRestNumPagesEOF);
                    this.Invoke(new SendErrorDelegate(showErrDialog), err);
                }
                catch (Thrift.Transport.TTransportException ttex)
                {
                    WriteLog.Log("new_note TTransportException ttex{0}", ttex);
                    TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("Processing failed. Check the network and account status."),
                        TorvidexLoc.Instance.Loc(""), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.DefaultDesktopOnly, TorvidexLoc.Instance.Locale);

                    this.intRestNumPagesEOF = this.intPagemaxEOF - this.intPagesEOF + 1;
                    err = new SendError(this.intRestNumPagesEOF);
                    this.Invoke(new SendErrorDelegate(showErrDialog), err);
                }
                catch (Evernote.EDAM.Error.EDAMUserException edamex)
                {
                    WriteLog.Log("new_note EDAMUserException2 edamex{0}", edamex);
                    //アカウント容量不足が発生する問題を修正する for NET
                    if (edamex.ErrorCode == Evernote.EDAM.Error.EDAMErrorCode.QUOTA_REACHED)
                    {
                        TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("Cannot send the file. The capacity for this month may not be sufficient."),
                            TorvidexLoc.Instance.Loc(""), MessageBoxButtons.OK, TorvidexLoc.Instance.Locale);
                        this.intRestNumPagesEOF = this.intPagemaxEOF - this.intPagesEOF + 1;
                        err = new SendError(this.intRestNumPagesEOF);
                        this.Invoke(new SendErrorDelegate(showErrDialog), err);
                    }
                    else 
                    {
                        // Any other user error ends the upload at once. Unless cancel was already
                        // chosen, the flag makes access_evernote read a fresh sign-in token next
                        // time.
                        if (ErrRes != 3)
                        {
                            this.isEDAMUserExceptionEOf = true;
                        }
                        this.filestream.Close();
                        break;
                    }
                }
                catch (Evernote.EDAM.Error.EDAMNotFoundException ednex)
                {
                    WriteLog.Log("new_note EDAMNotFoundException{0}", ednex);
                    string fnamestr = TorvidexLoc.Instance.Loc("Notebook {0} does not exist.");
                    fnamestr = string.Format(fnamestr, this.syousaiSSEOF.strNotebookNameValue);
                    TorvidexMessageBox.Show(fnamestr, TorvidexLoc.Instance.Loc(""),
                         MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1,
                         MessageBoxOptions.DefaultDesktopOnly, TorvidexLoc.Instance.Locale);

                    this.intRestNumPagesEOF = this.intPagemaxEOF - this.intPagesEOF + 1;
                    err = new SendError(this.intRestNumPagesEOF);
                    this.Invoke(new SendErrorDelegate(showErrDialog), err);
                }
                catch (Exception ex)
                {
                    WriteLog.Log("new_note Exception ex{0}", ex);
                    // With an empty first path the error is only reported, and the loop moves to
                    // the next index without the dialog.
                    if (string.IsNullOrEmpty(strFilePaths[0]))
                    {
                        TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("No image file exists."), TorvidexLoc.Instance.Loc(""),
                          MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1,
                          MessageBoxOptions.DefaultDesktopOnly, TorvidexLoc.Instance.Locale);
                    }
                    else
                    {
                        this.intRestNumPagesEOF = this.intPagemaxEOF - this.intPagesEOF + 1;
                        err = new SendError(this.intRestNumPagesEOF);
                        this.Invoke(new SendErrorDelegate(showErrDialog), err);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. Shows the send error dialog modally and acts on retry, save or
        /// cancel by moving i, closing the open file, setting ErrRes and, after a pause, releasing
        /// the worker through StartWorking.
        /// </summary>
        public void showErrDialog(SendError err)
        {
            try
            {
                err.ShowDialog();
                if (err.isRetry == true)
                {
                    WriteLog.Log("err.isRetry == true");
                    if (this.isLocalApp == false)
                    {
                        WriteLog.Log("/送信する際にカスタム設定や送信時設定ダイアログでキャンセルボタンが押されたとき  if (isExcutecustumcancel == true)");
                        if (this.isExcutecustumcancel == true)
                        {
                            this.ErrRes = 1;
                            this.isExcutecustumcancel = false;
                            err.isRetry = false;
                            WriteLog.Log("10 showErrDialog(SendError err) if (err.isRetry == true) if (isLocalApp == false)  if (isExcutecustumcancel == true) close();");
                            err.Close();
                        }
                        else
                        {
                            WriteLog.Log(" //中断ボタンが押されたとき  if (isWaiting == true)");
                            // Retry during a pause: i is unchanged, so the released worker sends
                            // the file it stopped at.
                            if (this.isWaiting == true)
                            {
                                if (this.filestream != null)
                                {
                                    this.filestream.Close();
                                }
                                this.isWaiting = false;
                                err.isRetry = false;
                                this.StartWorking();
                            }
                            else
                            {
                                WriteLog.Log("  //ネットワークなどの原因で、送信エラーダイアログを呼び出されたとき");
                                // Retry after a failure: i is lowered so that the loop's increment
                                // lands on the same file; a failure at index 2 makes i 1, and i++
                                // makes it 2 again.
                                this.i--;
                                err.isRetry = false;
                                if (this.filestream != null)
                                {
                                    this.filestream.Close();
                                }
                            }
                        }
                    }
                    else
                    {
                        // With the local application a retry only shows a message and reopens the
                        // same dialog, until save or cancel is chosen.
                        WriteLog.Log("   //ローカルにあるアプリを使って、エラー発生したときにRetryボタンを押すと");
                        err.isRetry = false;
                        WriteLog.Log("  if (blFileCommanTooLongEOF == false)");
                        if(this.blFileCommanTooLongEOF==false)
                        {
                            TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("To use this function, the Evernote application needs to be installed."),
                                TorvidexLoc.Instance.Loc(""), MessageBoxButtons.OK, TorvidexLoc.Instance.Locale);
                            WriteLog.Log("  showErrDialog(SendError err)+isLocalApp == true blFileCommanTooLongEOF == false");
                        }
                        else
                        {
                            TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("File name is too long."), TorvidexLoc.Instance.Locale);
                            WriteLog.Log("  showErrDialog(SendError err)+isLocalApp == true blFileCommanTooLongEOF == true");
                        }
                        showErrDialog(err);
                    }
                }
                else if (err.isSave == true)
                {
                    WriteLog.Log("err.isSave == true");
                    this.ErrRes = 2;
                    // Copies the files from i, the one that failed or was paused, up to the end
                    // into the chosen folder. An existing file is replaced only after the user
                    // agrees; declining skips it. Once all are handled, i moves past the end, so
                    // the upload does not go on with the files handled here.
                    int i1 = this.i;
                    for (int k = i1; k < this.intPagemaxEOF; k++)
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(this.strFilePaths[k]);
                        string destFileName = err.strPathSendError + "\\" + fi.Name;


                        if (this.isLocalApp == false)
                        {
                            if (this.isExcutecustumcancel == true)
                            {
                                this.ErrRes = 2;
                              
                            }
                            else if (this.filestream != null)
                            {
                                this.filestream.Close();
                            }
                        }
                        if (System.IO.File.Exists(destFileName))
                        {
                            DialogResult overwriteResult=TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("The same file already exists. Overwrite?"),
                                TorvidexLoc.Instance.Loc(""),
                                MessageBoxButtons.YesNo, TorvidexLoc.Instance.Locale);
                            if (overwriteResult == System.Windows.Forms.DialogResult.Yes)
                            {
                                System.IO.File.Copy(this.strFilePaths[k], destFileName, true);
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else
                        {
                            System.IO.File.Copy(this.strFilePaths[k], destFileName);
                        }
                        if (this.isLocalApp == false)
                        {
                            if (this.isExcutecustumcancel == true)
                            {
                                this.ErrRes = 2;
    
                            }
                            else
                            {
                                // Each copied file advances the progress as if it had been sent:
                                // copying index 4 of 10 shows 5/10.
                                this.intPagesEOF = k + 1;
                                this.Invoke(new VoidDelegate(this.page_Tick));
                             }
                        }
                    }
                    this.i = this.intPagemaxEOF;
                    if (this.isLocalApp == false)
                    {
                        if (this.isExcutecustumcancel == true)
                        {
                            this.ErrRes = 2;
                        }
                        else
                        {
                            // After a pause the worker is released and finds i at the end; after a
                            // failure nothing is waiting, and the loop's increment ends the
                            // upload.
                            if (this.isWaiting == true)
                            {
                                this.isWaiting = false;
                                this.StartWorking();
                            }
                        }
                    }
                }
                else if (err.isCancelSendError == true)
                {
                    WriteLog.Log("err.isCancelSendError == true");
                    if (this.isLocalApp == false)
                    {
                        WriteLog.Log("  if (isLocalApp == false)");
                        if (this.isExcutecustumcancel == true)
                        {
                            WriteLog.Log(" if (isLocalApp == false) ; if (isExcutecustumcancel == true)");
                            this.ErrRes = 3;
    
                            WriteLog.Log("11 showErrDialog else if (err.isCancelSendError == true) if (isLocalApp == false) ; if (isExcutecustumcancel == true)");
                            err.Close();
                        }
                        else
                        {
                            WriteLog.Log(" if (isLocalApp == false) ; if (isExcutecustumcancel != true)");
                            if (this.isWaiting == true)
                            {
                                WriteLog.Log(" if (isWaiting == true) if (isEDAMUserExceptionEOf == true)  ");
                                // Both pause branches move i to the end, set ErrRes to 3 and
                                // release the worker, which then stops; the flagged branch also
                                // closes the dialog.
                                if (this.isEDAMUserExceptionEOf == true)
                                {
                                    if (this.filestream != null)
                                    {
                                        this.filestream.Close();
                                    }
                                    this.i = this.intPagemaxEOF;
                                    this.ErrRes = 3;
    
                                    this.isWaiting = false;
                                    this.StartWorking();
                                    err.Close();
                                }
                                else
                                {
                                    WriteLog.Log(" if (isWaiting == true) if (isEDAMUserExceptionEOf != true) ");
                                    this.i = this.intPagemaxEOF;
                                    if (this.filestream != null)
                                    {
                                        this.filestream.Close();
                                    }
                                    this.ErrRes = 3;
    
                                    this.isWaiting = false;
                                    this.StartWorking();
                                }
                            }
                            else
                            {
                                WriteLog.Log(" if (isWaiting != true)");
                                // Cancel after a failure: i goes to the end and the exception
                                // thrown below is caught at the end of this method, which sets
                                // DialogResult to Cancel and so closes the modal form.
                                this.i = this.intPagemaxEOF;
                                this.ErrRes = 3;
                                if (this.filestream != null)
                                {
                                    this.filestream.Close();
                                }
                                throw new COTPluginException();
                            }
                        }
                    }
                    else
                    {
                        WriteLog.Log("12  if (isLocalApp != false)");
                        err.Close();
                    }
                }
            }
            catch (IOException ioex)
            {
                // An IOException during the save copy reports an invalid path and opens a new
                // dialog with the count left, so the user can choose again.
                WriteLog.Log("IOException ioex{0}", ioex);
                //輸出パスが空の場合の処理を修正する
                TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("The selected path is invalid."), TorvidexLoc.Instance.Loc(""),
                   MessageBoxButtons.OK, TorvidexLoc.Instance.Locale);

                this.intRestNumPagesEOF = this.intPagemaxEOF - this.intPagesEOF + 1;
                err = new SendError(this.intRestNumPagesEOF);
                // Both branches call showErrDialog on this thread, since Invoke from the UI thread
                // runs the call directly.
                if (this.isLocalApp == false)
                {
                    this.Invoke(new SendErrorDelegate(showErrDialog), err);
                }
                else
                {
                    showErrDialog(err);
                }

            }
            catch (COTPluginException)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }
        /// <summary>
        /// Target of ShowErrorMessageDelegate, so workers can show localized message boxes on the
        /// UI thread and get the result back.
        /// </summary>
        public DialogResult ShowErrMessageBox(string errorMessage, string caption, MessageBoxButtons mbbtn)
        {
            return TorvidexMessageBox.Show(errorMessage, caption, mbbtn, TorvidexLoc.Instance.Locale);
        }

        /// <summary>
        /// The window has no control box, and user closes are cancelled unless close() started
        /// them. Any other close stops the spinner and joins its thread, which takes about one 100
        /// ms frame. After that, no new frame is sent to the picture box.
        /// </summary>
        private void EvernoteOperationForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            WriteLog.Log("  EvernoteOperationForm_FormClosing() in");
            WriteLog.Log(" if (flagEOF != 1)  if (e.CloseReason == CloseReason.UserClosing&&isThisCloseEOF ==false)");
            if ( e.CloseReason == CloseReason.UserClosing && this.isThisCloseEOF == false) 
            {
                WriteLog.Log(" e.Cancel = true;");
                e.Cancel = true;
            }
            else
            {
                WriteLog.Log("  IsActionSpinner = false;");
                IsActionSpinner = false;
                // ActionSpinnerThread is created by the Shown handler, so this join relies on
                // Shown having run.
                ActionSpinnerThread.Join();
            }
            WriteLog.Log("  EvernoteOperationForm_FormClosing() out");
        }
    }
}
