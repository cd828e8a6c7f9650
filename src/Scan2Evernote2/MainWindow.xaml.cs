/*
 * Hosts the browser step of an OAuth 1.0 sign-in, then exchanges the returned verifier for an
 * access token. A caller builds the window with the earlier request-token reply as html and must
 * set MainWindowSs before navigation reaches the callback address. webBrowser1_Navigating pulls
 * oauth_token and oauth_verifier from that address, signs a POST with HMAC-SHA1 and sends it to
 * the service's /oauth endpoint. On success the response body replaces strMainWindowHtml and
 * hasOpenedmw becomes true before the window closes, so the caller reads both fields afterwards.
 * Any exception is logged, and the window stays open.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Navigation;  //for NavigatingCancelEventArgs
// For 暗号化
using System.Net;
using System.Security.Cryptography;
using System.IO;

namespace Scan2Evernote2
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// The Random instance is shared by all windows and used only for oauth_nonce; Random.Next
        /// returns a non-negative int, so the nonce is a string of decimal digits.
        /// </summary>
        private static readonly Random random = new Random();
        /// <summary>
        /// Carries data both ways: on entry it must hold the request-token reply containing
        /// oauth_token_secret, and afterwards it holds the access-token reply, or the error body
        /// when the server answers with an error status.
        /// </summary>
        public string strMainWindowHtml = string.Empty;
        /// <summary>
        /// Supplies the service host and receives the token secret; nothing here assigns it, so a
        /// null value makes the exchange throw, and the error is only logged.
        /// </summary>
        public Syousai MainWindowSs;
        /// <summary>
        /// Set true only after a successful access-token request; it stays false when the callback
        /// arrives without a verifier or the exchange fails.
        /// </summary>
        public bool hasOpenedmw;
        public MainWindow()
        {
            InitializeComponent();
            FontSize = TorvidexLoc.Instance.FontSize;
            Title = TorvidexLoc.Instance.Loc("Authentication");
        }
        /// <summary>
        /// The parameterless constructor leaves strMainWindowHtml empty, so both IndexOf calls
        /// return -1, intLength becomes -19 and the Substring for the secret throws.
        /// </summary>
        public MainWindow(string html)
        {
            InitializeComponent();
            FontSize = TorvidexLoc.Instance.FontSize;
            Title = TorvidexLoc.Instance.Loc("Authentication");
            strMainWindowHtml = html;
        }
        #region webBrowser1_Navigating使った版
        /// <summary>
        /// Every navigation passes through here, but only addresses starting with the callback
        /// prefix are handled; e.Cancel is never set, so no navigation is blocked.
        /// </summary>
        private void webBrowser1_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            try
            {
                string strOauthToken = string.Empty;
                string strOauthVerifier = string.Empty;
                string u = e.Uri.ToString();
                if (u.StartsWith("http://localhost/myapp"))
                {
                    string[] paramList = u.Split(new char[] { '?', '&' });
                    foreach (string p in paramList)
                    {
                        // oauth_token=xxxxxを取得する
                        if (p.Contains("oauth_token="))
                        {
                            strOauthToken = p.Substring(p.IndexOf("=") + 1);
                        }
                        // oauth_verifier=xxxxxを取得する 
                        if (p.Contains("oauth_verifier="))
                        {
                            strOauthVerifier = p.Substring(p.IndexOf("=") + 1);
                        }
                    }

                    // Without a verifier there is nothing to exchange, so the window closes
                    // without sending a token request and hasOpenedmw keeps its value.
                    if (strOauthVerifier == string.Empty)
                    {
                        WriteLog.Log("b  if (strOauthVerifier == strOauthToken)  this.Close();");
                        this.Close();
                    }
                    else
                    {//test Authentication with evernote server
                        WriteLog.Log(" if (strOauthVerifier != strOauthToken)");

                        #region アクセストークン取得
                        // The token secret is cut from the earlier reply kept in
                        // strMainWindowHtml. It sits between "oauth_token_secret=" and
                        // "&oauth_callback", so the secret must come right before the callback
                        // pair. For example, with intSIdx 10 the value starts at 29. If intMIdx is
                        // 35, intLength is 6. If either marker is absent, Substring throws and the
                        // general catch below swallows the error.
                        int intSIdx = strMainWindowHtml.IndexOf("oauth_token_secret=");
                        int intMIdx = strMainWindowHtml.IndexOf("&oauth_callback");
                        int intLength = (intMIdx - 1) - ((intSIdx + "oauth_token_secret=".Length - 1));
                        string strOauthTokenSecret = strMainWindowHtml.Substring(intSIdx + "oauth_token_secret=".Length, intLength);
                        // The secret is stored on MainWindowSs and is also used below as the
                        // second half of the signing key.
                        MainWindowSs.strTokenSecretValue = strOauthTokenSecret;
                        string strUrl = " https://" + MainWindowSs.strServiceHostUrlValue + "/oauth ";

                        Uri uriOauth = new Uri(strUrl);

                        // The signature base string uses the endpoint reduced to scheme, host,
                        // port and path, unescaped and then encoded, as OAuth 1.0 signing
                        // requires; query and fragment are left out.
                        string strOriginalUrl = Utility.UrlEncode(uriOauth.GetComponents(UriComponents.Scheme | UriComponents.Host | UriComponents.Port | UriComponents.Path, UriFormat.Unescaped));
                        MethodType eMethodType = MethodType.Post;
                        WriteLog.Log(" MethodType mt = MethodType.Post;");
                        string strMethod = eMethodType.ToUpperString();
                        Parameter oauth_callback = new Parameter("oauth_callback", "http://localhost/myapp");

                        oauth_callback.value = Utility.UrlEncode(oauth_callback.value);//javaでの parameter2.value = OAuth.percentEncode(parameter2.value) に当たる。コードとトークンだけencodeが必要のようである。これやらないと動かない。デバック時はU+30**以外はUnicode-Escape表示になるのは解決できなかった。文字化けしていそうだが、動作確認としてはOK
                        Parameter consumerKey = new Parameter("oauth_consumer_key", "YOUR_CONSUMER_KEY");
                        Parameter oauth_nonce = new Parameter("oauth_nonce", random.Next().ToString());
                        Parameter oauth_timestamp = new Parameter("oauth_timestamp", Utility.ToUnixTime(DateTime.UtcNow).ToString());
                        Parameter oauth_signature_method = new Parameter("oauth_signature_method", "HMAC-SHA1");
                        Parameter oauth_version = new Parameter("oauth_version", "1.0");
                        Parameter oauth_token_secret = new Parameter("oauth_token_secret", strOauthTokenSecret);
                        Parameter oauth_verifier = new Parameter("oauth_verifier", strOauthVerifier);
                        Parameter oauth_token = new Parameter("oauth_token", strOauthToken);

                        // The signed pairs are listed in alphabetical order of name, as the OAuth
                        // 1.0 base string requires; oauth_signature and the token secret are not
                        // among them.
                        string strParameter = consumerKey.ToQueryParameter() + "&" + oauth_nonce.ToQueryParameter()////https://dev.twitter.com/discussions/5605
                                    + "&" + oauth_signature_method.ToQueryParameter() + "&" + oauth_timestamp.ToQueryParameter() + "&" + oauth_token.ToQueryParameter() + "&" + oauth_verifier.ToQueryParameter()
                                    + "&" + oauth_version.ToQueryParameter()
                                    ;
                        string strParameterEncode = Utility.UrlEncode(strParameter);//https://dev.twitter.com/discussions/5605
                        string strBaseString = strMethod + "&" + strOriginalUrl + "&" + strParameterEncode; //https://dev.twitter.com/discussions/5605
                        // The signing key is the encoded consumer secret, then '&', then the token
                        // secret exactly as it was cut from the earlier reply.
                        string strHmacKeyBase = Utility.UrlEncode("YOUR_CONSUMER_SECRET") + "&" + oauth_token_secret.value;
                        WriteLog.Log(" strHmacKeyBase.Length ={0}", strHmacKeyBase.Length);
                        Parameter oauth_signature = new Parameter("oauth_signature", string.Empty);


                        using (HMAC hmac = new HMACSHA1(Encoding.UTF8.GetBytes(strHmacKeyBase)))
                        {
                            byte[] bytHashRaw = hmac.ComputeHash(Encoding.UTF8.GetBytes(strBaseString));
                            // The 20-byte HMAC-SHA1 digest becomes 28 Base64 characters, which are
                            // then URL-encoded so they can sit inside a quoted header value.
                            oauth_signature.value = Utility.UrlEncode(Convert.ToBase64String(bytHashRaw));
                        }

                        // リクエスト作成
                        HttpWebRequest req;
                        req = (HttpWebRequest)HttpWebRequest.Create(strUrl);

                        // リクエストヘッダ作成
                        string str_oauth = "OAuth " + consumerKey.name + "=\"" + consumerKey.value + "\"," + oauth_nonce.name + "=\"" + oauth_nonce.value + "\"," + oauth_timestamp.name + "=\"" + oauth_timestamp.value + "\"," + oauth_signature_method.name + "=\"" + oauth_signature_method.value + "\"," + oauth_version.name + "=\"" + oauth_version.value + "\"," + oauth_token.name + "=\"" + oauth_token.value + "\"," + oauth_signature.name + "=\"" + oauth_signature.value + "\"," + oauth_verifier.name + "=\"" + oauth_verifier.value + "\"";

                        WriteLog.Log(" str_oauth.Length ={0}", str_oauth.Length);
                        // The header repeats the signed pairs plus oauth_signature; their order
                        // here does not affect the signature, because the server rebuilds the base
                        // string from the sorted pairs.
                        req.Headers[HttpRequestHeader.Authorization] = str_oauth;

                        req.Method = "POST";
                        req.ContentType = "application/x-www-form-urlencoded";
                        // The body is empty, so all OAuth data travels only in the Authorization
                        // header.
                        req.ContentLength = 0;

                        // リクエスト送出
                        WriteLog.Log(" req ={0}", req.ToString());

                        // GetResponse throws a WebException for an error status, which skips the
                        // success steps below and lands in the first catch.
                        System.Net.WebResponse res = req.GetResponse();
                        WriteLog.Log(" res ={0}", res.ToString());

                        // レスポンスストリームを取得
                        using (var sr = new StreamReader(res.GetResponseStream()))
                        {
                            strMainWindowHtml = sr.ReadToEnd();
                            WriteLog.Log(" strMainWindowHtml.Length ={0}", strMainWindowHtml.Length);

                        }//using ・・・ sr は Disposeが自動で呼び出される
                        #endregion
                        hasOpenedmw = true;
                        WriteLog.Log("hasOpenedmw = true;");
                        this.Close();
                    }
                }
            }
            catch (WebException exc)
            {
                WriteLog.Log("mw WebException Exception{0}", exc.ToString());
                // A WebException with no response, such as a connection failure, leaves
                // strMainWindowHtml holding the request-token reply.
                if (exc.Response != null)
                {
                    using (var sr = new StreamReader(exc.Response.GetResponseStream()))
                    {
                        strMainWindowHtml = sr.ReadToEnd();

                    }//using ・・・ sr は Disposeが自動で呼び出される
                }
            }
            catch (Exception exc)
            {
                // Other failures, including a null MainWindowSs or a null e.Uri, are only logged,
                // and the window stays open.
                WriteLog.Log("mw webBrowser1_Navigating Exception{0}", exc.ToString());
            }
        }
        #endregion
    }
}
