// Stand-in for WPF's PresentationFramework, which Mono does not have. Programs that load the
// plug-in under Mono get this assembly beside them; the plug-in itself is built against the real
// one. It holds only the members the plug-in uses, for its sign-in window: no window is drawn, and
// the WebBrowser is a plain browser that requests pages with HttpWebRequest and follows redirects.
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;

namespace System.Windows
{
    public class Application
    {
        /// <summary>
        /// The cookie store of every WebBrowser in the process.
        /// </summary>
        internal static readonly CookieContainer Cookies = new CookieContainer();

        /// <summary>
        /// The window's markup names one element, a WebBrowser, which the generated code connects
        /// as connection 1.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            ((IComponentConnector)component).Connect(1, new WebBrowser());
        }

        public static string GetCookie(Uri uri)
        {
            return Cookies.GetCookieHeader(uri);
        }

        /// <summary>
        /// A cookie set with an expiry date already past takes away the cookie of that name.
        /// </summary>
        public static void SetCookie(Uri uri, string value)
        {
            Match expires = Regex.Match(value, "expires=([^;]+)", RegexOptions.IgnoreCase);
            DateTime when;
            if (expires.Success && DateTime.TryParse(expires.Groups[1].Value, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal, out when) && when < DateTime.UtcNow)
            {
                string name = value.Substring(0, value.IndexOf('=')).Trim();
                foreach (Cookie cookie in Cookies.GetCookies(uri))
                {
                    cookie.Expired |= cookie.Name == name;
                }
                return;
            }
            Cookies.SetCookies(uri, value);
        }
    }

    public class Window : Control
    {
        public string Title { get; set; }

        public bool IsClosed { get; private set; }

        /// <summary>
        /// Returns at once: nothing is drawn, and the browser has already done its work.
        /// </summary>
        public bool? ShowDialog()
        {
            return false;
        }

        public void Close()
        {
            IsClosed = true;
        }
    }
}

namespace System.Windows.Controls
{
    public class Control
    {
        public double FontSize { get; set; }
    }

    public class WebBrowser : Control
    {
        public event NavigatingCancelEventHandler Navigating;

        /// <summary>
        /// Raises Navigating for the address and for every address it is redirected to, until an
        /// answer is no redirect or a request fails.
        /// </summary>
        public void Navigate(string source)
        {
            Uri uri = new Uri(source);
            while (uri != null)
            {
                if (Navigating != null)
                {
                    Navigating(this, new NavigatingCancelEventArgs(uri));
                }
                uri = Redirect(uri);
            }
        }

        private static Uri Redirect(Uri uri)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(uri);
                request.AllowAutoRedirect = false;
                request.CookieContainer = Application.Cookies;
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    string location = response.Headers[HttpResponseHeader.Location];
                    int status = (int)response.StatusCode;
                    return status >= 300 && status < 400 && location != null ? new Uri(uri, location) : null;
                }
            }
            catch (WebException)
            {
                return null;
            }
        }
    }
}

namespace System.Windows.Navigation
{
    public delegate void NavigatingCancelEventHandler(object sender, NavigatingCancelEventArgs e);

    public class NavigatingCancelEventArgs : EventArgs
    {
        internal NavigatingCancelEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; private set; }
    }
}
