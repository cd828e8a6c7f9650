/*
 * A settings dialog where a signed-in user picks the destination for sent scans: the account's
 * default notebook (mode 0), a choice made at every send (mode 1), or a notebook chosen from a
 * list (mode 2), plus a comma-separated tag string. Callers pass in a list of EvernoteNotebook
 * entries and a Syousai record. syokisettei maps the sending mode onto the radio buttons and the
 * enabled state of the lists, Form_Dialog_Load fills the lists and preselects a notebook, and
 * selecting a notebook fills the note list and records that notebook. The create and refresh
 * buttons hand the server work to a modal EvernoteOperationForm and take back its notebook list
 * and Syousai. OK validates the tags through rightTags and builds a new Syousai in syousaiInfo;
 * the caller reads it after the form closes, together with isOKNF, isCancelNF or isLogout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Evernote.EDAM.Error;
using System.Drawing;
using TORVIDEX.UI.Util;
using Evernote.EDAM.Limits;
using TORVIDEX.UI;

using Evernote.EDAM.Type;
using Evernote.EDAM.NoteStore;

namespace Scan2Evernote2 {
   /// <summary>
   /// Extends TorvidexBaseForm, which supplies SetR2LOrL2R for mirroring the layout; TorvidexLoc
   /// supplies the font, locale and translated strings used throughout.
   /// </summary>
   public class Notebook_Form :TORVIDEX.UI.TorvidexBaseForm {

      /// <summary>
      /// Notebook last picked in listView_Notebook. listView_Notebook_SelectedIndexChanged sets it;
      /// button_OK_Click rejects mode 2 while it is null and reads its Name and Guid;
      /// button_Renew_Click uses its name to restore the selection after a refresh.
      /// </summary>
      public Evernote.EDAM.Type.Notebook noteSyousaiNotebook;

      public string strAuthtokenOfNotebookForm;

      /// <summary>
      /// Working copy of the account settings: set by the constructors, replaced by the operation
      /// form's copy after a create or refresh, and rebuilt by OK or logout so the caller can read
      /// the outcome.
      /// </summary>
      public Syousai syousaiInfo;
      /// <summary>
      /// Read only in Form_Dialog_Load, where its user id and notebook name decide which row is
      /// preselected.
      /// </summary>
      public Syousai syousaiInfoOfNotebookForm;

	   /// <summary>
	   /// Name typed into the FolderName dialog, passed to the operation form as the notebook to
	   /// create.
	   /// </summary>
	   public string strFileName;
	   /// <summary>
	   /// Operation form shared with the caller. It supplies the default notebook's name for
	   /// preselection and the notebook list for the create dialog, and button_Renew_Click replaces
	   /// it with the form it used.
	   /// </summary>
	   public EvernoteOperationForm eofNotebookForm;

      /// <summary>
      /// Notebooks with their notes. The order here becomes the row order in listView_Notebook, and
      /// rows are matched back to entries by notebook name.
      /// </summary>
      public List<EvernoteNotebook> listEvernoteOfNotebookForm = new List<EvernoteNotebook>();

      /// <summary>
      /// Operation code copied to eofNotebookForm.intNoEOF; button_NewNotebook_Click sets it to
      /// intNoEOF3NF before a create.
      /// </summary>
      public int intNoNF = 3;

      /// <summary>
      /// Result flags the caller reads after the form closes. Each closing button of this form sets
      /// one of isOKNF, isCancelNF or isLogout.
      /// </summary>
      public bool isCancelNF;
	   public bool isOKNF;

	   /// <summary>
	   /// Tag string built by rightTags: trimmed names, deduplicated without regard to case and
	   /// joined by commas with no trailing comma.
	   /// </summary>
	   public string strTagNF = string.Empty;

      public Notebook nbDefaultNotebook; 

      /// <summary>
      /// Sending mode: 0 for the default notebook, 1 for choosing at every send, 2 for the selected
      /// notebook. Every radio-button handler keeps it in step with the checked button, and OK
      /// stores it in the new Syousai.
      /// </summary>
      public int intWhichSendingMethod;

      //2012/06/13追加
      public bool hasLogOutButton = true;
      /// <summary>
      /// Set when the user confirms logout; syousaiInfo then holds emptied fields and mode -1.
      /// </summary>
      public bool isLogout;
      /// <summary>
      /// One tooltip shared by listView_Note; listView_Note_MouseMove changes its text as the
      /// pointer moves between cells.
      /// </summary>
      public ToolTip ToolTip1 = new ToolTip();

      /// <summary>
      /// Operation codes handed to EvernoteOperationForm: button_Renew_Click sends intNoEOF2NF and
      /// button_NewNotebook_Click sends intNoEOF3NF.
      /// </summary>
      public int intNoEOF2NF = 2;
      public int intNoEOF3NF = 3;
      public int intNoEOF4NF = 4;

      // Configuration defining what size/placement things should have on a typical screen
      private readonly Size normalSize = new Size(778, 767);

      // For counting
      public SyncState syncstateCircleNF;
      // This month's limit
      public long int64CircleTotalNF;
    


      /// <summary>
      /// Parameterless constructor: leaves the notebook list empty and syousaiInfo null, and skips
      /// syokisettei. Form_Dialog_Load reads syousaiInfo, so a caller must set it before the form
      /// is shown.
      /// </summary>
      public Notebook_Form() {
			InitializeComponent();
         // The font comes from the localisation settings; it is applied again in Load and in
         // Shown.
         this.Font = new Font(TorvidexLoc.Instance.FontStyle, TorvidexLoc.Instance.FontSize);
         SetR2LOrL2R(TorvidexLoc.Instance.Locale, false);
      }


      #region Constructor
      /// <summary>
      /// ノートブック画面コンストラクタ
      /// </summary>
      /// <param name="list">list</param>
      /// <param name="ss">syousai</param>
      public Notebook_Form( List<EvernoteNotebook> list , Syousai ss ) {
         // InitializeComponent has to run first, because syokisettei reads button_LogOut.Enabled
         // and sets controls that the designer code creates.
         InitializeComponent();
         this.Font = new Font(TorvidexLoc.Instance.FontStyle, TorvidexLoc.Instance.FontSize);
         syousaiInfo = ss;
         listEvernoteOfNotebookForm = list;

         // The logout button is still enabled as the designer left it, so syokisettei takes the
         // mode from ss.intSendingMethod.
         syokisettei();

         SetR2LOrL2R(TorvidexLoc.Instance.Locale, false);
      }//public Notebook_Form()


      //20120516 追加
      /// <summary>
      /// ノートブック画面コンストラクタ(送信タイミングラジオボタンを有効／無効にする版
      /// </summary>
      /// <param name="list">ノートブックリスト</param>
      /// <param name="ss">詳細</param>
      /// <param name="swRadioButton">送信のたびにラジオボタンを有効/無効にする場合true/false</param>
      /// <param name="swLogOutButton">ログアウトボタンを有効/無効にする場合true/false</param>
      public Notebook_Form(List<EvernoteNotebook> list, Syousai ss, bool swRadioButton, bool swLogOutButton)
      {
          InitializeComponent();
          this.Font = new Font(TorvidexLoc.Instance.FontStyle, TorvidexLoc.Instance.FontSize);
         syousaiInfo = ss;
			listEvernoteOfNotebookForm = list;

			// Hiding the per-send option also retitles the dialog; Form_Dialog_Load switches the
			// title to Custom settings only while that button is visible.
			if( !swRadioButton ) {
				this.Text = TorvidexLoc.Instance.Loc("Sending settings");

				radioButton_AfterScan.Enabled = swRadioButton ;
				radioButton_AfterScan.Visible = swRadioButton ;
			}

			// Disabling logout also decides which branch syokisettei takes: it then ignores the
			// stored mode and uses intWhichSendingMethod, which is reset to 0 just below, so the
			// dialog opens in default-notebook mode.
			button_LogOut.Enabled = swLogOutButton;
			button_LogOut.Visible = swLogOutButton;
        
			intWhichSendingMethod = 0;
			syokisettei();

            SetR2LOrL2R(TorvidexLoc.Instance.Locale);

      }//public Notebook_Form()
      #endregion




      #region Methods
      /// <summary>
      /// 初期設定
      /// </summary>
      private void syokisettei() {

         // The enabled state of the logout button decides where the mode comes from. When it is
         // disabled, the form keeps its own intWhichSendingMethod; when it is enabled, the value
         // stored in syousaiInfo wins, so syousaiInfo must not be null here. A mode value outside
         // the cases below leaves every control as it is.
         if (!button_LogOut.Enabled) {  // =false  no login test

            if (intWhichSendingMethod == 0) {
               radioButton_Default.Checked = true;
               listView_Notebook.Enabled = false;
               listView_Note.Enabled = false;
               button_NewNotebook.Enabled = false;
               button_Renew.Enabled = false;
            } else if (intWhichSendingMethod == 1) {
               radioButton_AfterScan.Checked = true;
               listView_Notebook.Enabled = false;
               listView_Note.Enabled = false;
               button_NewNotebook.Enabled = false;
               button_Renew.Enabled = false;
            } else if (intWhichSendingMethod == 2) {
               radioButton_Select.Checked = true;
               listView_Notebook.Enabled = true;
               listView_Note.Enabled = true;
               button_NewNotebook.Enabled = true;
               button_Renew.Enabled = true;
            }
         } else {	//  =true login test
            intWhichSendingMethod = syousaiInfo.intSendingMethod;
            if (intWhichSendingMethod == 0) {
               radioButton_Default.Checked = true;
               listView_Notebook.Enabled = false;
               listView_Note.Enabled = false;
               button_NewNotebook.Enabled = false;
               button_Renew.Enabled = false;
            } else if (intWhichSendingMethod == 1) {
               radioButton_AfterScan.Checked = true;
               listView_Notebook.Enabled = false;
               listView_Note.Enabled = false;
               button_NewNotebook.Enabled = false;
               button_Renew.Enabled = false;
            } else if (intWhichSendingMethod == -1) {
               radioButton_Default.Checked = true;
               listView_Notebook.Enabled = false;
               listView_Note.Enabled = false;
               button_NewNotebook.Enabled = false;
               button_Renew.Enabled = false;
               intWhichSendingMethod = 0;
            } else if (intWhichSendingMethod == 2) {
               radioButton_Select.Checked = true;
               listView_Notebook.Enabled = true;
               listView_Note.Enabled = true;
               button_NewNotebook.Enabled = true;
               button_Renew.Enabled = true;
            }
         }
      }//syokisettei()


      /// <summary>
      /// Fills listView_Note with the notes of the selected notebook and records that notebook in
      /// noteSyousaiNotebook.
      /// </summary>
      private void listView_Notebook_SelectedIndexChanged(object sender, EventArgs e) {


         listView_Note.Items.Clear();	//これにより、右のレイアウトがくずれなくなる。

			// With zero or several rows selected, the handler stops after clearing, and
			// noteSyousaiNotebook keeps its previous value.
			if(listView_Notebook.SelectedItems.Count == 1 )  {

				string strEvernoteNotebookName;

				ListViewItem select_itemNF = listView_Notebook.SelectedItems[0];
				string strreadtextNF = select_itemNF.Text;

				// Rows are matched to entries by name. If two notebooks share a name, the notes of
				// both are appended and the later entry ends up in noteSyousaiNotebook.
				for( int intiNF = 0 ; intiNF < listEvernoteOfNotebookForm.Count ; intiNF++) {
					strEvernoteNotebookName = listEvernoteOfNotebookForm[intiNF].notebook.Name;
					if( strreadtextNF == strEvernoteNotebookName ) {
						if( listEvernoteOfNotebookForm[intiNF].notes.Count > 0 ) {
							for( int intjNF = 0 ; intjNF < listEvernoteOfNotebookForm[intiNF].notes.Count ; intjNF++ ) {
								ListViewItem subListViewItemNF
									= new ListViewItem( listEvernoteOfNotebookForm[intiNF].notes[intjNF].Title );    
								// A null tag list still gets an empty Tags cell, so the two date
								// values land in the Created and Updated columns.
								if( listEvernoteOfNotebookForm[intiNF].notes[intjNF].TagNames != null ) {
									string strTempTagListNF=string.Empty;
									// Tags are joined with commas and no trailing comma, so [a, b,
									// c] becomes "a,b,c"; the joined text also becomes the row's
									// tooltip.
									for( int intnNF = 0 ; intnNF < listEvernoteOfNotebookForm[intiNF].notes[intjNF].TagNames.Count ; intnNF++ ) {
										if( intnNF == listEvernoteOfNotebookForm[intiNF].notes[intjNF].TagNames.Count-1 ) {
											strTempTagListNF += listEvernoteOfNotebookForm[intiNF].notes[intjNF].TagNames[intnNF];
										}
										else {
											strTempTagListNF=strTempTagListNF+listEvernoteOfNotebookForm[intiNF].notes[intjNF].TagNames[intnNF]+",";
										}
									}
									subListViewItemNF.SubItems.Add( strTempTagListNF );
									subListViewItemNF.ToolTipText = strTempTagListNF;
								}
								else {
									subListViewItemNF.SubItems.Add( string.Empty );
								} // if( listEvernoteOfNotebookForm[intiNF].notes[intjNF].TagNames != null )

								//20110626 ノートブックフォームの表示形式
								string strTempDateNF = string.Empty;
								// Created and Updated are millisecond timestamps; each is turned
								// into a local calendar date and shown as yyyy/MM/dd.
								DateTime sttempNF= UnixTimeStampToDateTime( listEvernoteOfNotebookForm[intiNF].notes[intjNF].Created );
								strTempDateNF = sttempNF.ToString("yyyy/MM/dd");
								subListViewItemNF.SubItems.Add( strTempDateNF );

								strTempDateNF = string.Empty;
								strTempDateNF = UnixTimeStampToDateTime( listEvernoteOfNotebookForm[intiNF].notes[intjNF].Updated ).ToString("yyyy/MM/dd");
								subListViewItemNF.SubItems.Add( strTempDateNF );

								listView_Note.Items.Add( subListViewItemNF );
							}
							listView_Note.Update();

						}

						// Set even when the notebook has no notes, so an empty notebook can still
						// be chosen as the destination.
						noteSyousaiNotebook = listEvernoteOfNotebookForm[intiNF].notebook;
					}
				}//for( int intiNF = 0 ; intiNF < listEvernoteOfNotebookForm.Count ; intiNF++)
			}

      }//listView_Notebook_SelectedIndexChanged()


      /// <summary>
      /// //2011/06/24追加
      /// </summary>
      /// <param name="unixTimeStamp"></param>
      /// <returns></returns>
      static public DateTime UnixTimeStampToDateTime(double unixTimeStamp) {
         // Unix timestamp is milliseconds past epoch
         DateTime dtDateTimeNF = new DateTime(1970, 1, 1);
         // The epoch value has unspecified kind, which ToLocalTime treats as UTC. Example:
         // 86400000 ms gives 1970-01-02 00:00 UTC, which is then shifted to local time.
         dtDateTimeNF = dtDateTimeNF.AddMilliseconds(unixTimeStamp).ToLocalTime();
         // The time of day is dropped, so callers get only the local calendar date.
         dtDateTimeNF = dtDateTimeNF.Date;
         return dtDateTimeNF;
      }//UnixTimeStampToDateTime()
      #endregion


      #region ButtonClick Events
      /// <summary>
      /// Formロード
      /// </summary>
      /// <param name="sender">sender</param>
      /// <param name="e">e</param>
      private void Form_Dialog_Load(object sender, EventArgs e) {

         this.Font = new Font(TorvidexLoc.Instance.FontStyle, TorvidexLoc.Instance.FontSize);

			// Restores the Custom settings title only when the per-send option is visible; the
			// four-argument constructor set a different title when it hid that option.
			if( radioButton_AfterScan.Visible ) {
				this.Text = TorvidexLoc.Instance.Loc("Custom settings");
			}

         // Designer texts are replaced with localised strings before anything is shown.
         button_OK.Text = TorvidexLoc.Instance.Loc( "OK" );
         button_Cancel.Text= TorvidexLoc.Instance.Loc( "Cancel" );
         label_UserID.Text= TorvidexLoc.Instance.Loc( "User name:" );
         button_NewNotebook.Text= TorvidexLoc.Instance.Loc( "C&reate new notebook..." );
         button_Renew.Text= TorvidexLoc.Instance.Loc( "&Update notebook list..." );
         groupBox_SelectNotebook.Text = TorvidexLoc.Instance.Loc( "&Destination notebook settings" );	//Notebookの送信先
         radioButton_Default.Text= TorvidexLoc.Instance.Loc( "Send to the default notebook" );
         radioButton_Select.Text= TorvidexLoc.Instance.Loc( "Send to the selected notebook" );
         radioButton_AfterScan.Text= TorvidexLoc.Instance.Loc( "Select at every sending" );
         button_LogOut.Text= TorvidexLoc.Instance.Loc( "&Log out" );
         groupBox_Tag.Text= TorvidexLoc.Instance.Loc( "&Tag settings" );
         label_Tag.Text= TorvidexLoc.Instance.Loc( "Tags:" );
         label_TagComent.Text= TorvidexLoc.Instance.Loc( "To set multiple tags, separate them using a comma." );

         label_circle1.Text = TorvidexLoc.Instance.Loc("Remaining capacity for this month:");
         // Remaining quota in MB is (monthly limit - uploaded bytes) / 1048576, so
         // syncstateCircleNF must be set before the form loads. Example: a 60 MB limit with 10 MB
         // uploaded shows 50.0MB.
         float fltTempTotalNF = (int64CircleTotalNF - syncstateCircleNF.Uploaded) / (float)(1024 * 1024);
         // At 1024 MB or more the value is shown in GB, and below 1 MB in KB. Example: 0.5 MB is
         // multiplied by 1024 and shows as 512.0KB.
         if (fltTempTotalNF >= 1024)
         {
             fltTempTotalNF /= 1024;
             label_circle2.Text = fltTempTotalNF.ToString("f1") + "GB";
         }
         else if (fltTempTotalNF < 1)
         {
             fltTempTotalNF *= 1024;
             label_circle2.Text = fltTempTotalNF.ToString("f1") + "KB";
         }
         else
         {
             label_circle2.Text = fltTempTotalNF.ToString("f1") + "MB";
         }

			// The tag box starts from the stored tag string; OK rewrites that string through
			// rightTags.
			textBox_Tag.Text = syousaiInfo.strTagValue;

			listView_Note.ShowItemToolTips = false;

         // Runs again after the constructor; with logout enabled it reloads the mode from
         // syousaiInfo.
         syokisettei();

         RefreshListViews();

         // Preselection runs only when the shown user matches syousaiInfoOfNotebookForm. That
         // field and eofNotebookForm must be assigned before the form is shown. textBox_UserID is
         // filled by RefreshListViews, so that call has to come first.
         if (textBox_UserID.Text == syousaiInfoOfNotebookForm.strUserIdValue) {
            int selectItemNumNF = 0;
            int defaultItemNumNF = 0;
            int chosenItemNumNF = 0;
            bool sw = false;
            for (selectItemNumNF = 0; selectItemNumNF < listView_Notebook.Items.Count; selectItemNumNF++) {
               // The last row whose name matches the default notebook becomes the fallback; if no
               // row matches, the fallback stays row 0.
               if (listView_Notebook.Items[selectItemNumNF].Text == eofNotebookForm.nbDefaultNotebookEOF.Name) {
                  defaultItemNumNF = selectItemNumNF;
               }
               // A row matching the stored notebook name takes priority over the default-notebook
               // row.
               if (listView_Notebook.Items[selectItemNumNF].Text == syousaiInfoOfNotebookForm.strNotebookNameValue) {
                  sw = true;
                  chosenItemNumNF = selectItemNumNF;
               }
            }//for (selectItemNumNF = 0; selectItemNumNF < listView_Notebook.Items.Count; selectItemNumNF++)
            // Selecting a row raises listView_Notebook_SelectedIndexChanged, which fills the note
            // list and sets noteSyousaiNotebook.
            if (sw) {
               listView_Notebook.Items[chosenItemNumNF].Selected = true;
               listView_Notebook.Items[chosenItemNumNF].Focused = true;
               WriteLog.Log("Form_Dialog_Load sw == true n={0}", new object[]{chosenItemNumNF});
               sw = false;
            } else {
               listView_Notebook.Items[defaultItemNumNF].Selected = true;
               listView_Notebook.Items[defaultItemNumNF].Focused = true;
               WriteLog.Log("Form_Dialog_Load sw == false m={0}", new object[]{defaultItemNumNF});
            }
            listView_Notebook.Select();
         }//if (textBox_UserID.Text == syousaiInfoOfNotebookForm.strUserIdValue)


         SetR2LOrL2R(TorvidexLoc.Instance.Locale);

         //RTL言語環境
         if (TORVIDEX.UI.Util.Utility.isLayoutRightToLeftEnv(TorvidexLoc.Instance.Locale)) {

            //ソースコードに直書きしてあるコントロールサイズとレイアウトアンカー値の調整
            Control[] tempAnchorConts = new Control[] {
					    radioButton_Default,
               radioButton_AfterScan,
					    radioButton_Select,
               button_NewNotebook,
               button_Renew,
               label_circle1,
               label_circle2,
               label_Tag,
               label_TagComent
				    };

            // Each listed control's anchors are adjusted for right-to-left layouts.
            foreach (Control tempCont in tempAnchorConts) { 
					    TORVIDEX.UI.Util.Utility.ResetAnchorReversal(tempCont);
            }
         }//if (Utility.isLayoutRightToLeftEnv(TorvidexLoc.Instance.Locale)) 



         // Screen size stuff for reasonable development size
         Screen currentScreen = Screen.FromControl( this );
         Rectangle screenBounds = currentScreen.Bounds;
         // If the screen's really big
         if (screenBounds.Width > normalSize.Width && currentScreen.Bounds.Height > normalSize.Height) {
            Point currentLocation = Location;

            // Shift it so the larger size stays centered, as long as it stays on the screen
            int newLeft = currentLocation.X - (normalSize.Width - Size.Width) / 2, newTop = Location.Y - (normalSize.Height - Size.Height) / 2;
            // If either new coordinate would be negative, the window keeps its position but still
            // grows.
            if (newLeft >= 0 && newTop >= 0) {
               Location = new Point(newLeft, newTop);
            }

            Size = new Size(normalSize.Width, normalSize.Height);
         }//if ( screenBounds.Width > normalSize.Width && currentScreen.Bounds.Height > normalSize.Height )

      }//Form_Dialog_Load()

      /// <summary>
      /// Rebuilds both lists from listEvernoteOfNotebookForm and shows syousaiInfo's user id. The
      /// note list stays empty until a notebook is selected.
      /// </summary>
      private void RefreshListViews() {
			listView_Notebook.Items.Clear();
			listView_Notebook.View = View.Details;
			listView_Notebook.Columns.Clear();
			listView_Notebook.Columns.Add( TorvidexLoc.Instance.Loc( "Notebook name" ));
			// The single column spans the list's width minus 4 pixels.
			listView_Notebook.Columns[0].Width = listView_Notebook.Width - 4 ;

			listView_Note.Items.Clear();
			listView_Note.View = View.Details;
			listView_Note.Columns.Clear();
			listView_Note.AutoResizeColumns( (ColumnHeaderAutoResizeStyle)3 );
			// Column order here (title, tags, created, updated) matches the order in which
			// listView_Notebook_SelectedIndexChanged adds sub-items.
			listView_Note.Columns.Add( TorvidexLoc.Instance.Loc( "Note title" ) , 110, HorizontalAlignment.Left ); 
			listView_Note.Columns.Add( TorvidexLoc.Instance.Loc( "Tags" ) , 90, HorizontalAlignment.Left );
			listView_Note.Columns.Add( TorvidexLoc.Instance.Loc( "Created" ) , 95 , HorizontalAlignment.Left);
			listView_Note.Columns.Add( TorvidexLoc.Instance.Loc( "Updated" ) , 95 , HorizontalAlignment.Left);

			listView_Notebook.Items.Clear();
			listView_Note.Items.Clear();

			textBox_UserID.Text = syousaiInfo.strUserIdValue;

			// BeginUpdate and EndUpdate hold back repainting while the rows are added.
			listView_Notebook.BeginUpdate(); 	
			//ノートブックの取得ここから
			string strEvernoteNotebookName ;
			for( int intiNF = 0 ; intiNF < listEvernoteOfNotebookForm.Count ; intiNF++) {
				strEvernoteNotebookName = listEvernoteOfNotebookForm[intiNF].notebook.Name;
				listView_Notebook.Items.Add(strEvernoteNotebookName);
			}
			listView_Notebook.EndUpdate();

      }//RefreshListViews()


      /// <summary>
      /// Asks for a name, lets the operation form create the notebook modally, then takes over its
      /// refreshed list and settings and selects the new notebook.
      /// </summary>
      private void button_NewNotebook_Click(object sender, EventArgs e) {	// ‘新規ノートブックの作成’

         FolderName inputFolderName = new FolderName();
         // The name dialog receives the operation form's current notebook list.
         inputFolderName.listEvernoteNotebook_fn = eofNotebookForm.listEvernoteNotebookEOF;
         inputFolderName.ShowDialog();

         // An empty or null name skips creation entirely.
         if (!string.IsNullOrEmpty(inputFolderName.strFolderNameText)) {
            strFileName = inputFolderName.strFolderNameText;
            eofNotebookForm.isBtnCreatNotebook = true;
            eofNotebookForm.strFileNameEOF = strFileName;
            eofNotebookForm.syousaiSSEOF = syousaiInfo;

            intNoNF = intNoEOF3NF; // = 3; Creating a notebook. Please wait.

            eofNotebookForm.intNoEOF = intNoNF;
            eofNotebookForm.label_Description.Text = TorvidexLoc.Instance.Loc("Creating a notebook. Please wait.");
            eofNotebookForm.ShowDialog();

            // Once the modal operation form closes, its notebook list and Syousai replace this
            // form's copies, and the lists are rebuilt from them.
            listEvernoteOfNotebookForm = eofNotebookForm.listEvernoteNotebookEOF;
            syousaiInfo = eofNotebookForm.syousaiSSEOF;

            RefreshListViews();

            int intiNF = 0;
            int intjNF = 0;
            // Looks for the row named like the new notebook; the last match wins, and row 0 is
            // used if none matches.
            for (intiNF = 0; intiNF < listView_Notebook.Items.Count; intiNF++) {
               if (listView_Notebook.Items[intiNF].Text == inputFolderName.strFolderNameText) {
                  intjNF = intiNF;
               }
            }
            // Selecting the row raises the selection handler, so the new notebook becomes
            // noteSyousaiNotebook and its notes are shown.
            listView_Notebook.Items[intjNF].Selected = true;
            listView_Notebook.Items[intjNF].Focused = true;
            WriteLog.Log(" listView_Notebook.Items[m].Selected = true; m={0}", new object[]{intjNF});
            listView_Notebook.Select();
            this.Update();
            listView_Notebook.Focus();
         }
      }//button_NewNotebook_Click()

      /// <summary>
      /// 設定保存,OKボタンクリック
      /// </summary>
      /// <param name="sender">sender</param>
      /// <param name="e">e</param>
      private void button_OK_Click(object sender, EventArgs e) {	//‘OK’
         // First brings intWhichSendingMethod and the enabled states into line with the checked
         // radio button.
         if (radioButton_Select.Checked) { //選択したノートブックに送信
            listView_Notebook.Enabled = true;
            listView_Note.Enabled = true;
            button_NewNotebook.Enabled = true;
            button_Renew.Enabled = true;
            intWhichSendingMethod = 2;
         } else if (radioButton_AfterScan.Checked) {  //送信の度に選択する
            listView_Notebook.Enabled = false;
            listView_Note.Enabled = false;
            button_NewNotebook.Enabled = false;
            button_Renew.Enabled = false;
            intWhichSendingMethod = 1;
         } else if (radioButton_Default.Checked) {  //既定のノートブックに送信
            listView_Notebook.Enabled = false;
            listView_Note.Enabled = false;
            button_NewNotebook.Enabled = false;
            button_Renew.Enabled = false;
            intWhichSendingMethod = 0;
         }//if (radioButton_Select.Checked)

         // Invalid tags keep the dialog open; rightTags has already shown the reason.
         if( !rightTags() ) {
            return;
         }

         // Mode 2 needs a selected notebook; without one the dialog stays open in the same way.
         if( radioButton_Select.Checked && noteSyousaiNotebook == null ) {
            TorvidexMessageBox.Show(TorvidexLoc.Instance.Loc("Select a notebook."), TorvidexLoc.Instance.Locale);
            return;
         }

         if( strTagNF == null ) {
            syousaiInfo.strTagValue = string.Empty;
         }
         else {
            syousaiInfo.strTagValue = strTagNF;
         }

			// Each mode builds a new Syousai that keeps the account fields and tag string and
			// stores intWhichSendingMethod. Only mode 2 carries the chosen notebook's name and
			// Guid; the other modes pass null for both.
			if( radioButton_Select.Checked ) {	//選択したノートブックに送信
				syousaiInfo = new Syousai( true , syousaiInfo.strGuidIdValue ,
													syousaiInfo.strOauthTokenValue , syousaiInfo.strTokenSecretValue ,
													syousaiInfo.strUserIdValue , noteSyousaiNotebook.Name ,
													noteSyousaiNotebook.Guid , syousaiInfo.strTagValue, intWhichSendingMethod
                                                    , syousaiInfo.strServiceHostUrlValue);
			}
			else if( radioButton_Default.Checked ) {	//既定のノートブックに送信
				syousaiInfo = new Syousai( true , syousaiInfo.strGuidIdValue ,
                                          syousaiInfo.strOauthTokenValue , syousaiInfo.strTokenSecretValue ,
                                          syousaiInfo.strUserIdValue, null  , null  , 
                                          syousaiInfo.strTagValue, intWhichSendingMethod
                                          , syousaiInfo.strServiceHostUrlValue);
			}
			else if( radioButton_AfterScan.Checked ) {	//送信の度に選択する
				syousaiInfo = new Syousai( true , syousaiInfo.strGuidIdValue ,
                                          syousaiInfo.strOauthTokenValue , syousaiInfo.strTokenSecretValue ,
                                          syousaiInfo.strUserIdValue , null  , null  , syousaiInfo.strTagValue
													, intWhichSendingMethod, syousaiInfo.strServiceHostUrlValue);
			}
			// isOKNF tells the caller to take syousaiInfo as the new settings.
			isOKNF = true;

         WriteLog.Log("f  this.Close();", new object[] { });
         this.Close();
		}//button_OK_Click()


      /// <summary>
      /// 入力されたタグが正しいか確認し、strTagNFに設定する
      /// </summary>
      /// <returns></returns>
      private bool rightTags()
      {
          // Reset first, so nothing from an earlier call carries over.
          strTagNF = string.Empty;
	    	// Example: " a, B ,,b, c " splits into five parts. Trimming empties one part, which is
	    	// skipped, and "b" is dropped as a duplicate of "B" regardless of case, leaving a,B,c.
	    	string[] strArrInputTags = textBox_Tag.Text.Split(',');
	    	bool boolinput = false ;
	    	List<string> strLstInputTags = new List<string>() ;
	    	foreach (string strSTripTagNF in strArrInputTags) {
	    		string strridTagNF = strSTripTagNF.Trim() ;
	    		if( strridTagNF != null && strridTagNF != string.Empty ) {
                    // Duplicates are compared through ToUpperInvariant, so they match without
                    // regard to case and the first spelling is kept.
                    foreach (string strfilterTagNF in strLstInputTags) {
                        if (strfilterTagNF.ToUpperInvariant() == strridTagNF.ToUpperInvariant()) {
                            boolinput = true;
                        }
                    }

               // boolinput is reset after a duplicate, so the next tag starts unmarked.
               if (!boolinput) {
                  strLstInputTags.Add(strridTagNF);
               } else {
                  boolinput = false;
               }
					}
				}//foreach (string strSTripTagNF in strArrInputTags)

		    	// The count limit is checked on the deduplicated list, so repeated tags do not
		    	// count against EDAM_NOTE_TAGS_MAX.
		    	if( strLstInputTags.Count > Evernote.EDAM.Limits.Constants.EDAM_NOTE_TAGS_MAX ) {


               String current_messageNF = TorvidexLoc.Instance.Loc("More than {0} tags are entered.");
               current_messageNF = string.Format(current_messageNF, Evernote.EDAM.Limits.Constants.EDAM_NOTE_TAGS_MAX);
               TorvidexMessageBox.Show(current_messageNF, TorvidexLoc.Instance.Locale);
					return false ;
				}
				else {
					if( strLstInputTags.Count > 0 ) {

                  foreach( string strCheckTagNF in strLstInputTags ) { 
						   // Length is checked on each trimmed tag; the first tag longer than
						   // EDAM_TAG_NAME_LEN_MAX stops the check and shows a message.
						   if( strCheckTagNF.Length > Evernote.EDAM.Limits.Constants.EDAM_TAG_NAME_LEN_MAX ) {


                        String current_messageNF = TorvidexLoc.Instance.Loc("One or more tags are longer than {0}.");
                        current_messageNF = string.Format(current_messageNF, Evernote.EDAM.Limits.Constants.EDAM_TAG_NAME_LEN_MAX);
                        TorvidexMessageBox.Show(current_messageNF, TorvidexLoc.Instance.Locale);
							   return false ;
						   }
						   else {
							   if( strCheckTagNF.Length > 0 ) {
								   strTagNF = strTagNF+strCheckTagNF+",";
							   } 
						   }
					   }//foreach( string strCheckTagNF in strLstInputTags )
					   // Removes the comma left after the last tag.
					   strTagNF = strTagNF.TrimEnd(',');
				   }
				}//if( strLstInputTags.Count > Evernote.EDAM.Limits.Constants.EDAM_NOTE_TAGS_MAX ) 
          // An empty tag box also passes and leaves strTagNF empty.
          return true;
      }//rightTags()


      /// <summary>
      /// ‘ノートブックリストの更新’
      /// </summary>
      /// <param name="sender">sender</param>
      /// <param name="e">e</param>
      private void button_Renew_Click(object sender, EventArgs e) {	


         // Uses a new operation form instead of eofNotebookForm; the new form becomes the shared
         // one only if it returns notebooks.
         EvernoteOperationForm eofnotebook_formNF = new EvernoteOperationForm();
         eofnotebook_formNF.isBtnRenew = true;
         eofnotebook_formNF.syousaiSSEOF = syousaiInfo;

         eofnotebook_formNF.intNoEOF = intNoEOF2NF ; //Updating. Please wait.
         eofnotebook_formNF.label_Description.Text = TorvidexLoc.Instance.Loc("Updating. Please wait.");
         eofnotebook_formNF.ShowDialog();

         // An empty result leaves the current list, settings and operation form as they were.
         if( eofnotebook_formNF.listEvernoteNotebookEOF.Count != 0 ) {
            listEvernoteOfNotebookForm = eofnotebook_formNF.listEvernoteNotebookEOF;
            syousaiInfo = eofnotebook_formNF.syousaiSSEOF;

            // After this replacement, later create calls and default-name lookups use the
            // refreshed operation form.
            eofNotebookForm = eofnotebook_formNF;
            RefreshListViews();

            int selectItemNumNF = 0;
            int defaultItemNumNF = 0;
            int chosenItemNumNF = 0;
            bool sw = false;
            for (selectItemNumNF = 0; selectItemNumNF < listView_Notebook.Items.Count; selectItemNumNF++) {
               if (listView_Notebook.Items[selectItemNumNF].Text == eofNotebookForm.nbDefaultNotebookEOF.Name) {
                  defaultItemNumNF = selectItemNumNF;
               }
               // The earlier choice is matched by name, so it stays selected after a refresh if it
               // still exists; otherwise the default notebook's row is selected.
               if (noteSyousaiNotebook != null && listView_Notebook.Items[selectItemNumNF].Text == noteSyousaiNotebook.Name) {
                  sw = true;
                  chosenItemNumNF = selectItemNumNF;
               }
            }//for (selectItemNumNF = 0; selectItemNumNF < listView_Notebook.Items.Count; selectItemNumNF++)
            if (sw) {
               listView_Notebook.Items[chosenItemNumNF].Selected = true;
               listView_Notebook.Items[chosenItemNumNF].Focused = true;
               WriteLog.Log("button_Renew_Click listView_Notebook.Items[n].Focused = true; n={0}", new object[]{chosenItemNumNF});
               sw = false;
            } else {
               listView_Notebook.Items[defaultItemNumNF].Selected = true;
               listView_Notebook.Items[defaultItemNumNF].Focused = true;
               WriteLog.Log("button_Renew_Click listView_Notebook.Items[m].Focused = true; m={0}", new object[]{defaultItemNumNF});
            }
            listView_Notebook.Select();
            this.Update();
            listView_Notebook.Focus();
         }
      }//button_Renew_Click()

      /// <summary>
      /// キャンセクリック時
      /// </summary>
      /// <param name="sender">sender</param>
      /// <param name="e">e</param>
      private void button_Cancel_Click(object sender, EventArgs e) {
			// isCancelNF tells the caller to discard the dialog; syousaiInfo is not rebuilt. This
			// button is also the form's CancelButton, so pressing Esc runs this handler too.
			isCancelNF = true;
                     WriteLog.Log("g  this.Close();", new object[] { });
                      this.Close();
		}//button_Cancel_Click()
 
      
      /// <summary>
      /// フォームが表示されているときに発生するイベント
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void Notebook_Form_Shown(object sender, EventArgs e) {

         this.Font = new Font(TorvidexLoc.Instance.FontStyle, TorvidexLoc.Instance.FontSize);

         // Focus moves to the notebook list so the preselected row is active.
         listView_Notebook.Focus();

         // Applies the control states of the checked radio button once the form is visible, the
         // same way the OK handler starts.
         if( radioButton_Select.Checked ) {
            listView_Notebook.Enabled = true;
            listView_Note.Enabled = true;
            button_NewNotebook.Enabled = true;
            button_Renew.Enabled = true;
            intWhichSendingMethod = 2;
         } else if( radioButton_AfterScan.Checked ) {	
            listView_Notebook.Enabled = false;
            listView_Note.Enabled = false;
            button_NewNotebook.Enabled = false;
            button_Renew.Enabled = false;
            intWhichSendingMethod = 1;
         } else if( radioButton_Default.Checked ) {	
            listView_Notebook.Enabled = false;
            listView_Note.Enabled = false;
            button_NewNotebook.Enabled = false;
            button_Renew.Enabled = false;
            intWhichSendingMethod = 0;
			}
      }//Notebook_Form_Shown()

      /// <summary>
      /// "ログアウト"クリック
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void button_LogOut_Click(object sender, EventArgs e) {

         // Only a Yes answer logs out; with No the form stays open and unchanged.
         if (TorvidexMessageBox.Show(
             TorvidexLoc.Instance.Loc("All of the current settings will be cleared after logging out. Do you want to proceed?"),
             TorvidexLoc.Instance.Loc(""),
             MessageBoxButtons.YesNo,
             TorvidexLoc.Instance.Locale) == DialogResult.Yes) {
				// Every string field except strGuidIdValue is emptied, and the mode is -1, which
				// syokisettei later shows as default-notebook mode.
				syousaiInfo = new Syousai(true, syousaiInfo.strGuidIdValue , string.Empty ,
                     string.Empty , string.Empty , string.Empty , string.Empty , string.Empty , -1, string.Empty);
            isLogout = true;
            WriteLog.Log("h  this.Close();", new object[] { });
            this.Close();
         }

      }//button_LogOut_Click()

      #region RadioButton
      /// <summary>
      /// 'MouseUp'時
      /// </summary>
      /// <param name="sender">sender</param>
      /// <param name="e">e</param>
      private void radioButton_Default_MouseUp(object sender, MouseEventArgs e) {
         // The MouseUp and Enter handlers of each radio button apply the same mode state, so a
         // mouse click and keyboard focus both update intWhichSendingMethod and which controls are
         // enabled.
         radioButton_Default.Checked = true;
         listView_Notebook.Enabled = false;
         listView_Note.Enabled = false;
         button_NewNotebook.Enabled = false;
         button_Renew.Enabled = false;
         intWhichSendingMethod = 0;
      } 

      private void radioButton_Select_MouseUp(object sender, MouseEventArgs e) {
         radioButton_Select.Checked = true;
			listView_Notebook.Enabled = true;
			listView_Note.Enabled = true;
			button_NewNotebook.Enabled = true;
			button_Renew.Enabled = true;
         intWhichSendingMethod = 2;
		}//radioButton_Select_MouseUp()

      private void radioButton_AfterScan_MouseUp(object sender, MouseEventArgs e) {
         radioButton_AfterScan.Checked = true;
			listView_Notebook.Enabled = false;
			listView_Note.Enabled = false;
			button_NewNotebook.Enabled = false;
			button_Renew.Enabled = false;
         intWhichSendingMethod = 1;
		}//radioButton_AfterScan_MouseUp()


      /// <summary>
      /// Receiving keyboard focus alone checks the button, so tabbing onto a radio button switches
      /// the mode.
      /// </summary>
      private void radioButton_Select_Enter(object sender, EventArgs e) {
         radioButton_Select.Checked = true;
			listView_Notebook.Enabled = true;
			listView_Note.Enabled = true;
			button_NewNotebook.Enabled = true;
			button_Renew.Enabled = true;
         intWhichSendingMethod = 2;
		}//radioButton_Select_Enter()

      private void radioButton_AfterScan_Enter(object sender, EventArgs e) {
         radioButton_AfterScan.Checked = true;
			listView_Notebook.Enabled = false;
			listView_Note.Enabled = false;
			button_NewNotebook.Enabled = false;
			button_Renew.Enabled = false;
         intWhichSendingMethod = 1;
		}//radioButton_AfterScan_Enter()

      private void radioButton_Default_Enter(object sender, EventArgs e) {
         radioButton_Default.Checked = true;
			listView_Notebook.Enabled = false;
			listView_Note.Enabled = false;
			button_NewNotebook.Enabled = false;
			button_Renew.Enabled = false;
         intWhichSendingMethod = 0;
		}//radioButton_Default_Enter()
      #endregion

      /// <summary>
      /// ノートブック画面のマウス移動イベント
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void listView_Note_MouseMove(object sender, MouseEventArgs e) {
         // The sender is the list view this handler is attached to, listView_Note.
         ListView curListView = (ListView)sender;
         // Hit-tests the pointer position to find the row and the cell under it.
         ListViewHitTestInfo lvhtiNF = curListView.HitTest(e.X, e.Y);
         ListViewItem.ListViewSubItem selectSubItemNF = null;
         if (lvhtiNF != null && lvhtiNF.Item != null) {
            selectSubItemNF = lvhtiNF.Item.GetSubItemAt(e.X, e.Y);
         }

         if ((lvhtiNF != null) && (lvhtiNF.Item != null)) {
            // Acts only when the pointer reaches another row or another cell, so the tooltip is
            // not set again on every move inside one cell.
            if (
               (lvhtiNF.Item != lastListViewItem)
               ||
               (lvhtiNF.Item.SubItems.IndexOf(selectSubItemNF) != lastsubItemIndex)
            ) {
               if ((selectSubItemNF != null)) {
                  // Only the title and tags cells (indexes 0 and 1) set the tooltip text; over a
                  // date cell the last text stays.
                  if ((lvhtiNF.Item.SubItems.IndexOf(selectSubItemNF) == 0) ||
                        (lvhtiNF.Item.SubItems.IndexOf(selectSubItemNF) == 1)) {
                     ToolTip1.SetToolTip(curListView, selectSubItemNF.Text);
                  }
               }//if ((selectSubItemNF != null))
               // The row and cell are remembered even over date cells, so moving back to a title
               // cell sets the tooltip again.
               lastListViewItem = lvhtiNF.Item;
               lastsubItemIndex = lvhtiNF.Item.SubItems.IndexOf(selectSubItemNF);
            }
         }//if ((lvhtiNF != null)&&(lvhtiNF.Item != null))
      }//listView_Note_MouseMove()

      #endregion


      /// <summary>
      /// Disposes the designer component container, then the base form.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (disposing && components != null) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }


      /// <summary>
      /// Designer layout: creates the controls, wires every event handler used above, and makes OK
      /// and Cancel the form's Accept and Cancel buttons. Form_Dialog_Load or the constructors
      /// replace the Japanese texts set here with localised strings.
      /// </summary>
      private void InitializeComponent() {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Notebook_Form));
         this.button_NewNotebook = new System.Windows.Forms.Button();
         this.button_Renew = new System.Windows.Forms.Button();
         this.label_UserID = new System.Windows.Forms.Label();
         this.textBox_UserID = new System.Windows.Forms.TextBox();
         this.button_OK = new System.Windows.Forms.Button();
         this.button_Cancel = new System.Windows.Forms.Button();
         this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
         this.listView_Note = new System.Windows.Forms.ListView();
         this.listView_Notebook = new System.Windows.Forms.ListView();
         this.button_LogOut = new System.Windows.Forms.Button();
         this.groupBox_SelectNotebook = new System.Windows.Forms.GroupBox();
         this.label_circle2 = new System.Windows.Forms.Label();
         this.label_circle1 = new System.Windows.Forms.Label();
         this.radioButton_AfterScan = new System.Windows.Forms.RadioButton();
         this.radioButton_Select = new System.Windows.Forms.RadioButton();
         this.radioButton_Default = new System.Windows.Forms.RadioButton();
         this.groupBox_Tag = new System.Windows.Forms.GroupBox();
         this.label_TagComent = new System.Windows.Forms.Label();
         this.textBox_Tag = new System.Windows.Forms.TextBox();
         this.label_Tag = new System.Windows.Forms.Label();
         this.tableLayoutPanel1.SuspendLayout();
         this.groupBox_SelectNotebook.SuspendLayout();
         this.groupBox_Tag.SuspendLayout();
         this.SuspendLayout();
         // 
         // button_NewNotebook
         // 
         this.button_NewNotebook.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.button_NewNotebook.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.button_NewNotebook.Location = new System.Drawing.Point(26, 235);
         this.button_NewNotebook.Name = "button_NewNotebook";
         this.button_NewNotebook.Size = new System.Drawing.Size(230, 27);
         this.button_NewNotebook.TabIndex = 4;
         this.button_NewNotebook.Text = "新規ノートブックの作成...";
         this.button_NewNotebook.UseVisualStyleBackColor = true;
         this.button_NewNotebook.Click += new System.EventHandler(this.button_NewNotebook_Click);
         // 
         // button_Renew
         // 
         this.button_Renew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.button_Renew.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.button_Renew.Location = new System.Drawing.Point(262, 235);
         this.button_Renew.Name = "button_Renew";
         this.button_Renew.Size = new System.Drawing.Size(230, 27);
         this.button_Renew.TabIndex = 5;
         this.button_Renew.Text = "ノートブックリストの更新...";
         this.button_Renew.UseVisualStyleBackColor = true;
         this.button_Renew.Click += new System.EventHandler(this.button_Renew_Click);
         // 
         // label_UserID
         // 
         this.label_UserID.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.label_UserID.AutoSize = true;
         this.label_UserID.Location = new System.Drawing.Point(12, 16);
         this.label_UserID.Name = "label_UserID";
         this.label_UserID.Size = new System.Drawing.Size(63, 13);
         this.label_UserID.TabIndex = 0;
         this.label_UserID.Text = "ユーザ ID :  ";
         // 
         // textBox_UserID
         // 
         this.textBox_UserID.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.textBox_UserID.Location = new System.Drawing.Point(131, 13);
         this.textBox_UserID.Name = "textBox_UserID";
         this.textBox_UserID.ReadOnly = true;
         this.textBox_UserID.Size = new System.Drawing.Size(410, 20);
         this.textBox_UserID.TabIndex = 1;
         // 
         // button_OK
         // 
         this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.button_OK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.button_OK.Location = new System.Drawing.Point(355, 436);
         this.button_OK.Name = "button_OK";
         this.button_OK.Size = new System.Drawing.Size(90, 27);
         this.button_OK.TabIndex = 5;
         this.button_OK.Text = "OK";
         this.button_OK.UseVisualStyleBackColor = true;
         this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
         // 
         // button_Cancel
         // 
         this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.button_Cancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.button_Cancel.Location = new System.Drawing.Point(451, 436);
         this.button_Cancel.Name = "button_Cancel";
         this.button_Cancel.Size = new System.Drawing.Size(90, 27);
         this.button_Cancel.TabIndex = 6;
         this.button_Cancel.Text = "キャンセル";
         this.button_Cancel.UseVisualStyleBackColor = true;
         this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
         // 
         // tableLayoutPanel1
         // 
         this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.tableLayoutPanel1.ColumnCount = 2;
         this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40.32496F));
         this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 59.67504F));
         this.tableLayoutPanel1.Controls.Add(this.listView_Note, 1, 0);
         this.tableLayoutPanel1.Controls.Add(this.listView_Notebook, 0, 0);
         this.tableLayoutPanel1.Location = new System.Drawing.Point(26, 91);
         this.tableLayoutPanel1.Name = "tableLayoutPanel1";
         this.tableLayoutPanel1.RowCount = 1;
         this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
         this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 392F));
         this.tableLayoutPanel1.Size = new System.Drawing.Size(497, 137);
         this.tableLayoutPanel1.TabIndex = 3;
         // 
         // listView_Note
         // 
         this.listView_Note.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.listView_Note.Location = new System.Drawing.Point(203, 3);
         this.listView_Note.Name = "listView_Note";
         this.listView_Note.Size = new System.Drawing.Size(291, 131);
         this.listView_Note.TabIndex = 1;
         this.listView_Note.UseCompatibleStateImageBehavior = false;
         this.listView_Note.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView_Note_MouseMove);
         // 
         // listView_Notebook
         // 
         this.listView_Notebook.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.listView_Notebook.HideSelection = false;
         this.listView_Notebook.Location = new System.Drawing.Point(3, 3);
         this.listView_Notebook.Name = "listView_Notebook";
         this.listView_Notebook.Size = new System.Drawing.Size(194, 131);
         this.listView_Notebook.TabIndex = 0;
         this.listView_Notebook.UseCompatibleStateImageBehavior = false;
         this.listView_Notebook.SelectedIndexChanged += new System.EventHandler(this.listView_Notebook_SelectedIndexChanged);
         // 
         // button_LogOut
         // 
         this.button_LogOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.button_LogOut.Location = new System.Drawing.Point(12, 436);
         this.button_LogOut.Name = "button_LogOut";
         this.button_LogOut.Size = new System.Drawing.Size(105, 27);
         this.button_LogOut.TabIndex = 4;
         this.button_LogOut.Text = "ログアウト";
         this.button_LogOut.UseVisualStyleBackColor = true;
         this.button_LogOut.Click += new System.EventHandler(this.button_LogOut_Click);
         // 
         // groupBox_SelectNotebook
         // 
         this.groupBox_SelectNotebook.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.groupBox_SelectNotebook.Controls.Add(this.label_circle2);
         this.groupBox_SelectNotebook.Controls.Add(this.label_circle1);
         this.groupBox_SelectNotebook.Controls.Add(this.radioButton_AfterScan);
         this.groupBox_SelectNotebook.Controls.Add(this.radioButton_Select);
         this.groupBox_SelectNotebook.Controls.Add(this.radioButton_Default);
         this.groupBox_SelectNotebook.Controls.Add(this.tableLayoutPanel1);
         this.groupBox_SelectNotebook.Controls.Add(this.button_Renew);
         this.groupBox_SelectNotebook.Controls.Add(this.button_NewNotebook);
         this.groupBox_SelectNotebook.Location = new System.Drawing.Point(12, 40);
         this.groupBox_SelectNotebook.Name = "groupBox_SelectNotebook";
         this.groupBox_SelectNotebook.Size = new System.Drawing.Size(529, 266);
         this.groupBox_SelectNotebook.TabIndex = 2;
         this.groupBox_SelectNotebook.TabStop = false;
         this.groupBox_SelectNotebook.Text = "ノートブックの選択";
         // 
         // label_circle2
         // 
         this.label_circle2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.label_circle2.AutoSize = true;
         this.label_circle2.Location = new System.Drawing.Point(426, 72);
         this.label_circle2.Name = "label_circle2";
         this.label_circle2.Size = new System.Drawing.Size(62, 13);
         this.label_circle2.TabIndex = 7;
         this.label_circle2.Text = "   MB/   MB";
         // 
         // label_circle1
         // 
         this.label_circle1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.label_circle1.AutoSize = true;
         this.label_circle1.Location = new System.Drawing.Point(233, 72);
         this.label_circle1.Name = "label_circle1";
         this.label_circle1.Size = new System.Drawing.Size(108, 13);
         this.label_circle1.TabIndex = 6;
         this.label_circle1.Text = "今サイクルの使用量：";
         // 
         // radioButton_AfterScan
         // 
         this.radioButton_AfterScan.AutoSize = true;
         this.radioButton_AfterScan.Location = new System.Drawing.Point(6, 43);
         this.radioButton_AfterScan.Name = "radioButton_AfterScan";
         this.radioButton_AfterScan.Size = new System.Drawing.Size(123, 17);
         this.radioButton_AfterScan.TabIndex = 1;
         this.radioButton_AfterScan.TabStop = true;
         this.radioButton_AfterScan.Text = "送信の度に選択する";
         this.radioButton_AfterScan.UseVisualStyleBackColor = true;
         this.radioButton_AfterScan.Enter += new System.EventHandler(this.radioButton_AfterScan_Enter);
         this.radioButton_AfterScan.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButton_AfterScan_MouseUp);
         // 
         // radioButton_Select
         // 
         this.radioButton_Select.AutoSize = true;
         this.radioButton_Select.Location = new System.Drawing.Point(6, 67);
         this.radioButton_Select.Name = "radioButton_Select";
         this.radioButton_Select.Size = new System.Drawing.Size(150, 17);
         this.radioButton_Select.TabIndex = 2;
         this.radioButton_Select.TabStop = true;
         this.radioButton_Select.Text = "選択したノートブックに送信";
         this.radioButton_Select.UseVisualStyleBackColor = true;
         this.radioButton_Select.Enter += new System.EventHandler(this.radioButton_Select_Enter);
         this.radioButton_Select.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButton_Select_MouseUp);
         // 
         // radioButton_Default
         // 
         this.radioButton_Default.AutoSize = true;
         this.radioButton_Default.Location = new System.Drawing.Point(6, 20);
         this.radioButton_Default.Name = "radioButton_Default";
         this.radioButton_Default.Size = new System.Drawing.Size(142, 17);
         this.radioButton_Default.TabIndex = 0;
         this.radioButton_Default.TabStop = true;
         this.radioButton_Default.Text = "既定のノートブックに送信";
         this.radioButton_Default.UseVisualStyleBackColor = true;
         this.radioButton_Default.Enter += new System.EventHandler(this.radioButton_Default_Enter);
         this.radioButton_Default.MouseUp += new System.Windows.Forms.MouseEventHandler(this.radioButton_Default_MouseUp);
         // 
         // groupBox_Tag
         // 
         this.groupBox_Tag.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.groupBox_Tag.Controls.Add(this.label_TagComent);
         this.groupBox_Tag.Controls.Add(this.textBox_Tag);
         this.groupBox_Tag.Controls.Add(this.label_Tag);
         this.groupBox_Tag.Location = new System.Drawing.Point(12, 325);
         this.groupBox_Tag.Name = "groupBox_Tag";
         this.groupBox_Tag.Size = new System.Drawing.Size(529, 82);
         this.groupBox_Tag.TabIndex = 3;
         this.groupBox_Tag.TabStop = false;
         this.groupBox_Tag.Text = "タグの設定";
         // 
         // label_TagComent
         // 
         this.label_TagComent.AutoSize = true;
         this.label_TagComent.Location = new System.Drawing.Point(88, 56);
         this.label_TagComent.Name = "label_TagComent";
         this.label_TagComent.Size = new System.Drawing.Size(90, 13);
         this.label_TagComent.TabIndex = 2;
         this.label_TagComent.Text = "label_TagComent";
         // 
         // textBox_Tag
         // 
         this.textBox_Tag.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right)));
         this.textBox_Tag.Location = new System.Drawing.Point(90, 20);
         this.textBox_Tag.MaxLength = 10100;
         this.textBox_Tag.Name = "textBox_Tag";
         this.textBox_Tag.Size = new System.Drawing.Size(430, 20);
         this.textBox_Tag.TabIndex = 0;
         // 
         // label_Tag
         // 
         this.label_Tag.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)));
         this.label_Tag.AutoSize = true;
         this.label_Tag.Location = new System.Drawing.Point(6, 23);
         this.label_Tag.Name = "label_Tag";
         this.label_Tag.Size = new System.Drawing.Size(46, 13);
         this.label_Tag.TabIndex = 1;
         this.label_Tag.Text = "タグ　：　";
         // 
         // Notebook_Form
         // 
         this.AcceptButton = this.button_OK;
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.button_Cancel;
         this.ClientSize = new System.Drawing.Size(553, 473);
         this.Controls.Add(this.groupBox_Tag);
         this.Controls.Add(this.button_LogOut);
         this.Controls.Add(this.button_Cancel);
         this.Controls.Add(this.button_OK);
         this.Controls.Add(this.textBox_UserID);
         this.Controls.Add(this.label_UserID);
         this.Controls.Add(this.groupBox_SelectNotebook);
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.MinimumSize = new System.Drawing.Size(569, 512);
         this.Name = "Notebook_Form";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = "カスタム設定";
         this.Load += new System.EventHandler(this.Form_Dialog_Load);
         this.Shown += new System.EventHandler(this.Notebook_Form_Shown);
         this.tableLayoutPanel1.ResumeLayout(false);
         this.groupBox_SelectNotebook.ResumeLayout(false);
         this.groupBox_SelectNotebook.PerformLayout();
         this.groupBox_Tag.ResumeLayout(false);
         this.groupBox_Tag.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      /// <summary>
      /// Last row and cell index hovered in listView_Note; listView_Note_MouseMove compares against
      /// them to skip repeated tooltip updates.
      /// </summary>
      private System.Windows.Forms.ListViewItem lastListViewItem ;
      private int lastsubItemIndex ;
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Button button_NewNotebook;
      private System.Windows.Forms.Button button_Renew;
      private System.Windows.Forms.Label label_UserID;
      private System.Windows.Forms.TextBox textBox_UserID;
      private System.Windows.Forms.Button button_OK;
      private System.Windows.Forms.Button button_Cancel;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
      private System.Windows.Forms.Button button_LogOut;
      private System.Windows.Forms.GroupBox groupBox_SelectNotebook;
      private System.Windows.Forms.GroupBox groupBox_Tag;
      private System.Windows.Forms.TextBox textBox_Tag;
      private System.Windows.Forms.Label label_Tag;
      private System.Windows.Forms.RadioButton radioButton_Select;
      private System.Windows.Forms.RadioButton radioButton_Default;
      private System.Windows.Forms.ListView listView_Note;
      private System.Windows.Forms.ListView listView_Notebook;
      private System.Windows.Forms.Label label_TagComent;
      private System.Windows.Forms.RadioButton radioButton_AfterScan;
      private System.Windows.Forms.Label label_circle2;
      private System.Windows.Forms.Label label_circle1;
	}
}
