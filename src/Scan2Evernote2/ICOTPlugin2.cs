using System;
using System.Runtime.InteropServices;


namespace Scan2Evernote2
{
    /// <summary>
    /// This GUID is the interface identity the host looks for, so it must not change. Connect and
    /// Disconnect carry PreserveSig, so their int goes back to a COM caller as the HRESULT itself.
    /// The other int methods lack it and, when called through COM, return their int as an out value
    /// behind a separate HRESULT. That split is part of the contract and has to stay as it is.
    /// </summary>
    [Guid("C877339A-EC1F-4C1B-931B-065E2CD1B08A")]
    public interface ICOTPlugin2
    {

        #region プロパティ
        /// <summary>
        /// プラグイン名称
        /// </summary>
        string Name { get;}

        /// <summary>
        /// リンクボタンの文字列
        /// </summary>
        string Title { get;}

        /// <summary>
        /// 説明文
        /// </summary>
        string Description { get;}

        /// <summary>
        /// バージョン
        /// </summary>
        string Version { get;}

        /// <summary>
        /// ロゴ画像パス
        /// </summary>
        string Icon { get;}

        /// <summary>
        /// 個別設定ボタン有無
        /// </summary>
        bool ShowSettingButton { get;}

        /// <summary>
        /// 共通設定ボタン有無
        /// </summary>
        bool ShowCommonSettingButton { get;}
        /// <summary>
        /// プロセス実行可否
        /// </summary>
        bool IsExecutable { get;}

        #region  Cot2Scan対応
        /// <summary>
        /// The host asks for these three flags when it lays out its summary and file settings. As
        /// property getters they take no id, so each answer holds for every link button of the
        /// plugin.
        /// </summary>
        bool ShowSettingsSummary { get;}//プラグインの設定の要約を表示するウィンドウに存在するボタンとその下のボタンの間を表示する部分

        /// <summary>
        /// A true value lets the host show its file name setting for this plugin.
        /// </summary>
        bool ShowFileNameSetting { get;}

        /// <summary>
        /// A true value lets the host show its file type setting. IsSupportedFileType still decides
        /// per extension which files are accepted.
        /// </summary>
        bool ShowFileTypeSetting { get;}

        #endregion
        #endregion

        #region メソッド
        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <returns></returns>
        [PreserveSig]
        int Connect();
        /// <summary>
        /// 終了処理
        /// </summary>
        /// <returns></returns>

        [PreserveSig]
        int Disconnect();
        /// <summary>
        /// 言語コード設定処理
        /// </summary>
        /// <param name="LanguageID">en-Us</param>
        /// <returns></returns>
        int SetLanguageID(UInt16 LanguageID);

        /// <summary>
        /// 一意のキーを返却する処理
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        int CreateID(ref Guid newid);

        /// <summary>
        /// リンクボタン削除時に呼ぶ
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        int DeleteID(Guid id);

        /// <summary>
        /// リンクボタン複製時に呼ぶ
        /// </summary>
        /// <param name="srcid"></param>
        /// <param name="dstid"></param>
        /// <returns></returns>
        int CopyID(Guid srcid, ref Guid dstid);

        /// <summary>
        /// 個別設定処理
        /// </summary>
        /// <param name="id"></param>
        /// <param name="hWindow"></param>
        /// <returns></returns>
        int ShowSetting(Guid id, IntPtr hWindow);

        /// <summary>
        /// 共通設定処理
        /// </summary>
        /// <param name="hWindow"></param>
        /// <returns></returns>
        int ShowCommonSetting(IntPtr hWindow);

        /// <summary>
        /// ファイル拡張子処理
        /// </summary>
        /// <param name="Extention"></param>
        /// <param name="bEnable"></param>
        /// <returns></returns>
        int IsSupportedFileType(string Extention, ref bool bEnable);

        /// <summary>
        /// 実行処理
        /// </summary>
        /// <param name="id"></param>
        /// <param name="filelist"></param>
        /// <param name="bfiledelete"></param>
        /// <param name="hWindow"></param>
        /// <returns></returns>
        int Execute(Guid id, string filelist, bool bfiledelete, IntPtr hWindow);


        /// <summary>
        /// 設定の要約を表示するウィンドウに存在するボタンとその下のボタンの間を表示する部分
        /// </summary>
        /// <param name="id"></param>
        /// <param name="Text"></param>
        /// <returns></returns>
        int SettingsSummary(Guid id, ref string Text);

        /// <summary>
        /// The folder is chosen by the host. The plugin reads its saved settings from there on
        /// Import and writes them there on Export, so both sides must agree on the file layout.
        /// </summary>
        int Import(string FolderPaht);

        int Export(string FolderPaht);

        /// <summary>
        /// The answer comes back through the ref flag, not the return value. The return value is
        /// kept for a result code.
        /// </summary>
        int ShowLinkButton(Guid id,ref bool bShow);

        /// <summary>
        /// Text is filled in by the plugin for the given id, in the same ref pattern as
        /// SettingsSummary.
        /// </summary>
        int LinkLabel(Guid id, ref string Text);

        /// <summary>
        /// The host calls this when the link returned by LinkLabel is clicked for that id.
        /// </summary>
        int ClickedLinkButton(Guid id);
        #endregion
    }
    #region 列挙
    /// <summary>
    /// HTTP接続方法
    /// </summary>
    public enum MethodType : int
    {
        /// <summary>
        /// GET
        /// </summary>
        Get = 0,

        /// <summary>
        /// POST
        /// </summary>
        Post = 1,
    }
    #endregion
}
