/*
 * A mutable record of one account's sending settings: the account flag, identifier, OAuth token
 * and secret, user ID, notebook name and GUID, tag, service host URL and sending method. The
 * constructors fill different subsets of the public fields, and any field a constructor does not
 * take keeps its initializer. Nothing is validated, so null or empty strings are stored exactly as
 * passed.
 */
using System;

namespace Scan2Evernote2
{
    /// <summary>
    /// 詳細情報クラス
    /// </summary>
    public class Syousai
    {
        /// <summary>
        /// Only the constructors taking a bool set this, storing true as 1 and false as 0; every
        /// other path leaves 0.
        /// </summary>
        public int intIsAccountValue = 0;               //認証済みかどうか 0:認証済み，1:未認証
        public String strGuidIdValue = String.Empty;         //凡庸固有識別子
        public String strOauthTokenValue = String.Empty;     //Oauth認証トークン
        public String strTokenSecretValue = String.Empty;    //トークンシークレット
        public String strUserIdValue = String.Empty;         //ユーザID
        public String strNotebookNameValue = String.Empty;   //ノートブック名
        public String strNotebookGuidValue = String.Empty;    //取得したノートブックのGUID
        public String strTagValue = String.Empty;            //付与するタグ名
        /// <summary>
        /// Set only by the ten-argument constructor; every other path leaves it empty.
        /// </summary>
        public String strServiceHostUrlValue = String.Empty;

        /// <summary>
        /// The default -1 is not one of the listed codes; only the two constructors taking
        /// isWhichSendingWay replace it.
        /// </summary>
        public int intSendingMethod = -1;               //送信方法(0 OauthのAPIを使用し、「EvernoteLike」アプリケーションが送信する場合、1 OauthのAPIを使用してユーザーがコンシューマークレデンシャルを差し込みます。 3 ユーザＩＤとパスワードを使用して Evernote.Sdk.Advanced で送信する、4 「普段使ってるプログラムで〜」選択用の暫定処置)

        /// <summary>
        /// Leaves every field at its initializer, so callers assign the fields afterwards.
        /// </summary>
        public Syousai() {
        }

        /// <summary>
        /// Leaves the flag at 0, the tag and host URL empty and the sending method at -1.
        /// </summary>
        public Syousai(String strGuidId, String strOauthToken, String strTokenSecret, String strUserId, String strNotebookName, String strNotebookGuid)
        {
            this.strGuidIdValue = strGuidId;
            this.strOauthTokenValue = strOauthToken;
            this.strTokenSecretValue = strTokenSecret;
            this.strUserIdValue = strUserId;
            this.strNotebookNameValue = strNotebookName;
            this.strNotebookGuidValue = strNotebookGuid;
        }


        /// <summary>
        /// For example, passing true with six strings gives intIsAccountValue 1, an empty tag and
        /// sending method -1.
        /// </summary>
        public Syousai(bool bl_account, String strGuidId, String strOauthToken, String strTokenSecret, String strUserId, String strNotebookName, String strNotebookGuid)
        {
            this.strGuidIdValue = strGuidId;
            this.strOauthTokenValue = strOauthToken;
            this.strTokenSecretValue = strTokenSecret;
            this.strUserIdValue = strUserId;
            this.strNotebookNameValue = strNotebookName;
            this.strNotebookGuidValue = strNotebookGuid;
            this.intIsAccountValue = bl_account ? 1 : 0;
        }

        /// <summary>
        /// Same as the seven-argument bool form, plus the tag.
        /// </summary>
        public Syousai(bool bl_account, String strGuidId, String strOauthToken, String strTokenSecret, String strUserId, String strNotebookName, String strNotebookGuid, String strTag)
        {
            this.strGuidIdValue = strGuidId;
            this.strOauthTokenValue = strOauthToken;
            this.strTokenSecretValue = strTokenSecret;
            this.strUserIdValue = strUserId;
            this.strNotebookNameValue = strNotebookName;
            this.strNotebookGuidValue = strNotebookGuid;
            this.intIsAccountValue = bl_account ? 1 : 0;
            this.strTagValue = strTag;
        }

        /// <summary>
        /// Like the six-string form plus the tag; the account flag stays 0.
        /// </summary>
        public Syousai(String strGuidId, String strOauthToken, String strTokenSecret, String strUserId, String strNotebookName, String strNotebookGuid, String strTag)
        {
            this.strGuidIdValue = strGuidId;
            this.strOauthTokenValue = strOauthToken;
            this.strTokenSecretValue = strTokenSecret;
            this.strUserIdValue = strUserId;
            this.strNotebookNameValue = strNotebookName;
            this.strNotebookGuidValue = strNotebookGuid;
            this.strTagValue = strTag;
        }

        /// <summary>
        /// Sets only the account flag; all strings stay empty and the sending method stays -1.
        /// </summary>
        public Syousai(bool bl_account)
        {
            this.intIsAccountValue = bl_account ? 1 : 0;
        }

        /// <summary>
        /// Sets only the tag; the flag stays 0 and the sending method -1.
        /// </summary>
        public Syousai(String strTag)
        {
            this.strTagValue = strTag;
        }

        /// <summary>
        /// Sets every field except the account flag, which stays 0, and the host URL, which stays
        /// empty.
        /// </summary>
        public Syousai(String strGuidId, String strOauthToken, String strTokenSecret, String strUserId, String strNotebookName, String strNotebookGuid, String strTag,int isWhichSendingWay)
        {
            this.strGuidIdValue = strGuidId;
            this.strOauthTokenValue = strOauthToken;
            this.strTokenSecretValue = strTokenSecret;
            this.strUserIdValue = strUserId;
            this.strNotebookNameValue = strNotebookName;
            this.strNotebookGuidValue = strNotebookGuid;
            this.strTagValue = strTag;
            this.intSendingMethod = isWhichSendingWay;
        }

        /// <summary>
        /// Sets everything except the host URL.
        /// </summary>
        public Syousai(bool bl_account, String strGuidId, String strOauthToken, String strTokenSecret, String strUserId, String strNotebookName, String strNotebookGuid, String strTag, int isWhichSendingWay)
        {
            this.intIsAccountValue = bl_account ? 1 : 0;
            this.strGuidIdValue = strGuidId;
            this.strOauthTokenValue = strOauthToken;
            this.strTokenSecretValue = strTokenSecret;
            this.strUserIdValue = strUserId;
            this.strNotebookNameValue = strNotebookName;
            this.strNotebookGuidValue = strNotebookGuid;
            this.strTagValue = strTag;
            this.intSendingMethod = isWhichSendingWay;
        }

        /// <summary>
        /// The only constructor that sets every field, the host URL included.
        /// </summary>
        public Syousai(bool bl_account, String strGuidId, String strOauthToken, String strTokenSecret, String strUserId, String strNotebookName, String strNotebookGuid, String strTag, int isWhichSendingWay, String strServiceHost_url)
        {
            this.intIsAccountValue = bl_account ? 1 : 0;
            this.strGuidIdValue = strGuidId;
            this.strOauthTokenValue = strOauthToken;
            this.strTokenSecretValue = strTokenSecret;
            this.strUserIdValue = strUserId;
            this.strNotebookNameValue = strNotebookName;
            this.strNotebookGuidValue = strNotebookGuid;
            this.strTagValue = strTag;
            this.intSendingMethod = isWhichSendingWay;
            this.strServiceHostUrlValue = strServiceHost_url;
        }        
    }
}
