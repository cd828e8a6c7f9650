/*
 * Defines exceptions that each carry a fixed negative integer result code, one class per property
 * or method of the plugin interface. The base class holds every code as a constant, and each
 * subclass only overrides the virtual COT_HResult property to return its own constant. The base
 * constructor copies that value into Exception.HResult, so new COT_ConnectException() yields an
 * exception whose HResult and Result both equal PLUGIN_ERROR_CONNECT. No subclass declares a
 * constructor or a message, so each one relies on the implicit parameterless constructor chaining
 * to the base one.
 */
using System;


namespace Scan2Evernote2
{
    #region 例外基底クラス
    /// <summary>
    /// プラグイン COT_Interfce例外基底クラス
    /// </summary>
    public class COTPluginException : Exception
    {
        /// <summary>
        /// Zero is the value the base class itself reports, so a bare COTPluginException carries
        /// HResult 0.
        /// </summary>
        public const int S_OK = 0;
        /// <summary>
        /// The property-related codes run consecutively, each one greater than the last, from
        /// PLUGIN_ERROR_NAME up to PLUGIN_ERROR_ISEXECUTABLE, which makes eight values.
        /// </summary>
        public const int PLUGIN_ERROR_NAME = -1879310080;
        public const int PLUGIN_ERROR_TITLE = -1879310079;
        public const int PLUGIN_ERROR_DESCRIPTION = -1879310078;
        public const int PLUGIN_ERROR_VERSION = -1879310077;
        public const int PLUGIN_ERROR_ICON = -1879310076;
        public const int PLUGIN_ERROR_SHOWSETTINGBUTTON = -1879310075;
        public const int PLUGIN_ERROR_SHOWCOMMONSETTINGBUTTON = -1879310074;
        public const int PLUGIN_ERROR_ISEXECUTABLE = -1879310073;
        /// <summary>
        /// A second consecutive block holds the method-related codes, from
        /// PLUGIN_ERROR_GUIDNOTFOUND up to PLUGIN_ERROR_EXECUTE, which makes eleven values; every
        /// code in both blocks is distinct, so the number alone identifies the subclass.
        /// </summary>
        public const int PLUGIN_ERROR_GUIDNOTFOUND = -1879309824;
        public const int PLUGIN_ERROR_CONNECT = -1879309823;
        public const int PLUGIN_ERROR_DISCONNECT = -1879309822;
        public const int PLUGIN_ERROR_SETLANGUAGEID = -1879309821;
        public const int PLUGIN_ERROR_CREATEID = -1879309820;
        public const int PLUGIN_ERROR_DELETEID = -1879309819;
        public const int PLUGIN_ERROR_COPYID = -1879309818;
        public const int PLUGIN_ERROR_SHOWSETTING = -1879309817;
        public const int PLUGIN_ERROR_SHOWCOMMONSETTING = -1879309816;
        public const int PLUGIN_ERROR_ISSUPPORTEDFILETYPE = -1879309815;
        public const int PLUGIN_ERROR_EXECUTE = -1879309814;

        /// <summary>
        /// The property is virtual so that the base constructor, which reads it, picks up the
        /// concrete subclass's override; overrides must return a constant because they run before
        /// any subclass constructor body.
        /// </summary>
        public virtual int COT_HResult
        {
            get {return S_OK;}
        }

        public COTPluginException()
        {
            // The virtual call during construction dispatches to the most derived override, and
            // this is the only assignment of HResult here, so the code is fixed once the object
            // exists.
            this.HResult = COT_HResult;
        }
        /// <summary>
        /// Read-only mirror of COT_HResult for callers that read the code without going through
        /// Exception.HResult.
        /// </summary>
        public int Result {
			get { return COT_HResult; }
		}
	}
	#endregion


	#region 例外定義クラス
	/// <summary>
	/// IF1010
	/// </summary>
	public class COT_NameException : COTPluginException
	{
		/// <summary>
		/// Each subclass below differs only in which base-class constant its override returns.
		/// </summary>
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_NAME; }
		}
	}
	/// <summary>
		/// IF1020
		/// </summary>
	public class COT_TitleException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_TITLE; }
		}
	}
	/// <summary>
		/// IF1030
		/// </summary>
	public class COT_DescriptionException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_DESCRIPTION; }
		}
	}
	/// <summary>
	/// IF1040
	/// </summary>
	public class COT_VersionException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_VERSION; }
		}
	}
	/// <summary>
		/// IF1050
		/// </summary>
	public class COT_IconException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_ICON; }
		}
	}
	/// <summary>
		/// IF1060
		/// </summary>
	public class COT_ShowSettingButtonException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_SHOWSETTINGBUTTON; }
		}
	}
	/// <summary>
		/// IF1070
		/// </summary>
	public class COT_ShowCmnSettingButtonException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_SHOWCOMMONSETTINGBUTTON; }
		}
	}
	/// <summary>
		/// IF1080
		/// </summary>
	public class COT_IsExecutableException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_ISEXECUTABLE; }
		}
	}
	/// <summary>
		/// IF1090
		/// </summary>
	public class COT_GuidNotFoundException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_GUIDNOTFOUND; }
		}
	}
	/// <summary>
		/// IF10A0
		/// </summary>
	public class COT_ConnectException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_CONNECT; }
		}
	}		
	/// <summary>
		/// IF10B0
		/// </summary>
	public class COT_DisconnectException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_DISCONNECT; }
		}
	}
	/// <summary>
		/// IF10C0
		/// </summary>
	public class COT_SetLanguageIDException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_SETLANGUAGEID; }
		}
	}	
	/// <summary>
		/// IF10D0
		/// </summary>
	public class COT_CreateGUIDException : COTPluginException
	{
		/// <summary>
		/// Some class names differ from their constant names, for example CreateGUID maps to
		/// CREATEID, Cmn to COMMON and FileType to ISSUPPORTEDFILETYPE, so search by the constant
		/// when tracing a code back to its class.
		/// </summary>
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_CREATEID; }
		}
	}
	/// <summary>
		/// IF10E0
		/// </summary>
	public class COT_DeleteGUIDException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_DELETEID; }
		}
	}
	/// <summary>
		/// IF10F0
		/// </summary>
	public class COT_CopyGUIDException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_COPYID; }
		}
	}
	/// <summary>
		/// IF1100
		/// </summary>
	public class COT_ShowSettingException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_SHOWSETTING; }
		}
	}
	/// <summary>
		/// IF1110
		/// </summary>
	public class COT_ShowCommonSettingException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_SHOWCOMMONSETTING; }
		}
	}
	/// <summary>
		/// IF1120
		/// </summary>
	public class COT_FileTypeException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_ISSUPPORTEDFILETYPE; }
		}
	}
	/// <summary>
		/// IF1130
		/// </summary>
	public class COT_ExecuteException : COTPluginException
	{
		public override int COT_HResult
		{
			get { return PLUGIN_ERROR_EXECUTE; }
		}
	}
	#endregion
}
