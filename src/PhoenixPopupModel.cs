/*
 * Keeps a static catalogue of pop-up texts and button layouts keyed by BtnCondition, and routes
 * presses on those pop-ups to the game action each condition needs. Awake fills msgList through
 * MessageInfo, so the list is populated only once a PhoenixPopupModel component has woken.
 * UpdateItem later rewrites an entry's message or button captions and can pass the condition to
 * AlneZo.MobileNativeRequest to show it. When the player answers, ButtonClick picks a private
 * handler by condition and by which button was pressed. It then sets the wrong-click UI flag and
 * resets PopupType to None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PhoenixPopupModel : MonoBehaviour {
	/// <summary>
	/// Shared by all instances and by the static methods. Entries are matched by btnCondition, so
	/// two entries with the same condition would both be edited by one UpdateItem call.
	/// </summary>
	internal static List<Messages> msgList = new List<Messages> ();
	/// <summary>
	/// ButtonClick sets this back to None at the end of every call.
	/// </summary>
	internal static BtnCondition PopupType = BtnCondition.None;
	internal static BtnType ButtonType = BtnType.OneButton;
	internal static bool IsCustomAlwaysPopUp = true;
	internal static string CustomPopUpTitle = string.Empty, CustomPopUpMsg = string.Empty, CustomPopUpButtonText1 = string.Empty, CustomPopUpButtonText2 = string.Empty, CustomPopUpButtonText3 = string.Empty;
	internal static bool IsCustomPopUpOpen = false;

	/// <summary>
	/// Builds the catalogue when the component wakes, which Unity does before Start runs on that
	/// object.
	/// </summary>
	private void Awake () {
		MessageInfo ();
	}

	/// <summary>
	/// Appends one Messages record per condition in a fixed order. Captions a layout doesn't use
	/// are empty strings rather than null. Texts come from fields of 坱, and some entries reuse the
	/// same field; for example, UnlockDone and PurchaseDone share one message.
	/// </summary>
	public void MessageInfo () {
		// Message
		msgList.Add (new Messages { Title = 坱.唫, Message = 坱.唬, btnText1 = 坱.唭, btnText2 = 坱.咞, btnText3 = string.Empty, btnType = BtnType.TwoButton, btnCondition = BtnCondition.TimeAdd, isInternet = false, showCutomPop = true });
		// CrossPromoInfo
		msgList.Add (new Messages { Title = 坱.售, Message = 坱.唯, btnText1 = 坱.唨, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.CrossPromoInfo, isInternet = false, showCutomPop = false });
		// Not Enough Coins
		msgList.Add (new Messages { Title = 坱.唰, Message = 坱.唱, btnText1 = 坱.唲, btnText2 = 坱.唳, btnText3 = string.Empty, btnType = BtnType.TwoButton, btnCondition = BtnCondition.NotEnoghCoins, isInternet = false, showCutomPop = true });
		// LevelUnlocked
		string msg = 坱.唴 + (LevelSelectionModel.GetCurrentWorld () + 1) + 坱.唵;
		// The world number is fixed when MessageInfo runs. If GetCurrentWorld returns 2, the text
		// holds 3. A later world change shows only after UpdateItem rewrites this entry.
		msgList.Add (new Messages { Title = 坱.售, Message = msg, btnText1 = 坱.唨, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.LevelUnlocked, isInternet = false, showCutomPop = true });
		// WatchVideoAvailable
		msgList.Add (new Messages { Title = 坱.售, Message = 坱.唶, btnText1 = 坱.唨, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.WatchVideoAvailable, isInternet = false, showCutomPop = true });
		// Server Maintance
		msgList.Add (new Messages { Title = 坱.唷, Message = 坱.唸, btnText1 = 坱.唨, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.ServerMaintance, isInternet = false, showCutomPop = false });
		// Internet
		msgList.Add (new Messages { Title = 坱.唹, Message = 坱.唺, btnText1 = 坱.唻, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.Internet, isInternet = true, showCutomPop = false });

		// Adblock
		msgList.Add (new Messages { Title = 坱.唼, Message = 坱.唽, btnText1 = 坱.唻, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.VIPAlreadyActivate, isInternet = false, showCutomPop = true });
		msgList.Add (new Messages { Title = 坱.唄, Message = 坱.唾, btnText1 = 坱.唻, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.AdblockAlreadyActivate, isInternet = false, showCutomPop = false });
		msgList.Add (new Messages { Title = 坱.唄, Message = 坱.唿, btnText1 = 坱.唻, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.AdblockActivated, isInternet = false, showCutomPop = false });
		// commom
		msgList.Add (new Messages { Title = 坱.啀, Message = 坱.啁, btnText1 = 坱.唻, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.UnlockDone, isInternet = false, showCutomPop = false });
		msgList.Add (new Messages { Title = 坱.啂, Message = 坱.啁, btnText1 = 坱.唻, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.PurchaseDone, isInternet = false, showCutomPop = false });
		msgList.Add (new Messages { Title = 坱.啃, Message = 坱.啄, btnText1 = 坱.唻, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.RestoreSuccessfull, isInternet = false, showCutomPop = false });
		// This is the only two-button entry in the adblock group. Apart from Internet, it is the
		// only entry flagged isInternet. Its first button starts the adblock purchase through
		// ButtonClick.
		msgList.Add (new Messages { Title = 坱.啅, Message = 坱.商, btnText1 = 坱.啇, btnText2 = 坱.啈, btnText3 = string.Empty, btnType = BtnType.TwoButton, btnCondition = BtnCondition.AdblockActivate, isInternet = true, showCutomPop = false });

		// Rating
		msgList.Add (new Messages { Title = 坱.啉 + PhoenixGameInfoModel.GameName, Message = 坱.啊, btnText1 = 坱.啋, btnText2 = 坱.啌, btnText3 = string.Empty, btnType = BtnType.TwoButton, btnCondition = BtnCondition.RatingButton, isInternet = false, showCutomPop = false });
		// MoreGamesShow
		msgList.Add (new Messages { Title = 坱.啍, Message = 坱.啎, btnText1 = 坱.問, btnText2 = 坱.咞, btnText3 = string.Empty, btnType = BtnType.TwoButton, btnCondition = BtnCondition.MoreGamesShow, isInternet = false, showCutomPop = false });
		// VersionUpadte
		msgList.Add (new Messages { Title = 坱.啐, Message = 坱.哫, btnText1 = 坱.啑, btnText2 = 坱.啒, btnText3 = string.Empty, btnType = BtnType.TwoButton, btnCondition = BtnCondition.VersionSoft, isInternet = false, showCutomPop = false });
		// VersionHard offers only the first button, so ButtonClick can reach only the branch that
		// opens the store and sets VersionModel.isHardUpdate. VersionSoft also offers a second
		// button, which stores the version code.
		msgList.Add (new Messages { Title = 坱.啐, Message = 坱.哫, btnText1 = 坱.啑, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.VersionHard, isInternet = false, showCutomPop = false });
		// Character
		msgList.Add (new Messages { Title = 坱.啀, Message = 坱.啓, btnText1 = 坱.唻, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.UnlockAlready, isInternet = false, showCutomPop = false });
		msgList.Add (new Messages { Title = 坱.啔, Message = 坱.啕, btnText1 = 坱.唻, btnText2 = 坱.啈, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.CharacterNotEnoghCoin, isInternet = false, showCutomPop = true });
		// Permission
		msgList.Add (new Messages { Title = 坱.啖, Message = 坱.啗, btnText1 = 坱.啘, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.Permission, isInternet = false, showCutomPop = false });
		// CompulsoryRating
		msgList.Add (new Messages { Title = 坱.啉 + PhoenixGameInfoModel.GameName, Message = 坱.啊, btnText1 = 坱.啋, btnText2 = 坱.啌, btnText3 = string.Empty, btnType = BtnType.TwoButton, btnCondition = BtnCondition.CompulsoryRating, isInternet = false, showCutomPop = false });
		// Reviv coins
		msgList.Add (new Messages { Title = 坱.啔, Message = 坱.啙, btnText1 = 坱.唭, btnText2 = 坱.咞, btnText3 = string.Empty, btnType = BtnType.TwoButton, btnCondition = BtnCondition.ReviveCoins, isInternet = false, showCutomPop = true });
		//exit
		msgList.Add (new Messages { Title = 坱.啚, Message = 坱.啛, btnText1 = 坱.唭, btnText2 = 坱.咞, btnText3 = string.Empty, btnType = BtnType.TwoButton, btnCondition = BtnCondition.Exit, isInternet = false, showCutomPop = false });
		// Watch Video
		msgList.Add (new Messages { Title = 坱.啜, Message = 坱.啝, btnText1 = 坱.唻, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.WatchVideo, isInternet = false, showCutomPop = true });
		// WatchVideo and WatchVideoPoor share a title and caption and differ only in their message
		// and condition.
		msgList.Add (new Messages { Title = 坱.啜, Message = 坱.啞, btnText1 = 坱.唻, btnText2 = string.Empty, btnText3 = string.Empty, btnType = BtnType.OneButton, btnCondition = BtnCondition.WatchVideoPoor, isInternet = false, showCutomPop = true });

	}

	/// <summary>
	/// Replaces Message on every entry whose condition equals btc. A condition with no entry
	/// changes nothing but can still be requested. With isButtonContentChange, all three captions
	/// are overwritten, so any omitted button argument becomes an empty string. Title is never
	/// changed here.
	/// </summary>
	public static void UpdateItem (BtnCondition btc, string msg, bool isPopupShow = false, bool isButtonContentChange = false, string btn1 = "", string btn2 = "", string btn3 = "") {
		foreach (Messages r in msgList.Where ((r => r.btnCondition == btc)))
		{
			r.Message = msg;
			if (isButtonContentChange) {
				r.btnText1 = btn1;
				r.btnText2 = btn2;
				r.btnText3 = btn3;
			}
		}
		if (isPopupShow) {
			// The edits above are applied before this request, so anything reading msgList for btc
			// sees the new text.
			AlneZo.MobileNativeRequest.NativeRequest (btc);
		}
	}
	/// <summary>
	/// Routes a click to the handler for the pop-up's condition. pressedButton tells which button was
	/// pressed: OneButton means the first, TwoButton the second. Conditions with no branch do
	/// nothing except the shared reset below.
	/// </summary>
	public static void ButtonClick (BtnCondition btnCondition, BtnType pressedButton) {
		// ThreeButton matches neither branch, so it reaches only the shared reset.
		if (pressedButton == BtnType.OneButton) // if OneButton
		{
			if (btnCondition == BtnCondition.MoreGamesShow) {
				MoreGames (1);
			} else if (btnCondition == BtnCondition.RatingButton || btnCondition == BtnCondition.CompulsoryRating || btnCondition == BtnCondition.StoreRatingButton) {
				RateUs (1, btnCondition);
			} else if (btnCondition == BtnCondition.VersionHard || btnCondition == BtnCondition.VersionSoft) {
				VersionUpdate (1, btnCondition);
			} else if (btnCondition == BtnCondition.AdblockActivate) {
				Adblock (1);
			} else if (btnCondition == BtnCondition.Permission) {
				// Permission and Exit react only to the first button. A second-button press on
				// them falls through to the reset.
				AndroidPermission (1);
			} else if (btnCondition == BtnCondition.NotEnoghCoins) {
				NotEnoghCoin (1);
			} else if (btnCondition == BtnCondition.ReviveCoins) {

			} else if (btnCondition == BtnCondition.TimeAdd) {
				TimeAdd (1);
			} else if (btnCondition == BtnCondition.Exit) {
				Application.Quit ();
			}
		} else if (pressedButton == BtnType.TwoButton) { // if TwoButton
			if (btnCondition == BtnCondition.MoreGamesShow) {
				MoreGames (2);
			} else if (btnCondition == BtnCondition.RatingButton || btnCondition == BtnCondition.CompulsoryRating || btnCondition == BtnCondition.StoreRatingButton) {
				RateUs (2, btnCondition);
			} else if (btnCondition == BtnCondition.VersionHard || btnCondition == BtnCondition.VersionSoft) {
				VersionUpdate (2, btnCondition);
			} else if (btnCondition == BtnCondition.AdblockActivate) {
				Adblock (2);
			} else if (btnCondition == BtnCondition.NotEnoghCoins) {
				NotEnoghCoin (2);
			} else if (btnCondition == BtnCondition.TimeAdd) {
				TimeAdd (2);
			}
		}
		// Runs after every handler, and is skipped when no playing-screen instance exists.
		if (PlayingScirpt.Instance != null) {
			PlayingScirpt.Instance.isHideWorngClickUI = true;
		}
		PopupType = BtnCondition.None;
	}
	/// <summary>
	/// The first button completes the time add through PlayingScirpt.Instance, which must exist.
	/// The second button does nothing.
	/// </summary>
	static void TimeAdd (int btnIndex) {
		if (btnIndex == 1) {
			PlayingScirpt.Instance.TimeAddDone ();
		} else if (btnIndex == 2) {
		}
	}
	/// <summary>
	/// The first button hides the panels of the screen the player is on, then passes that screen to
	/// ShowStoreUI. Screens other than Level and Revive hide nothing. Any other button matters only
	/// on the revive screen, where it plays the ticking clock sound with false as the second
	/// argument.
	/// </summary>
	static void NotEnoghCoin (int btnIndex) {
		if (btnIndex == 1) {
			if (CommonScript.CorrectPanel == CommonScript.Panels.Level) {
				LevelScript.Instance.WorldPanel.SetActive (false);
				HomeScript.Instance.LevelBackground.SetActive (false);
			} else if (CommonScript.CorrectPanel == CommonScript.Panels.Revive) {
				GameoverScript.Instance.RevivePanel.SetActive (false);
				PlayingScirpt.Instance.currentLevelBackground.SetActive (false);
				PlayingScirpt.Instance.PlayingPanel.SetActive (false);
			}
			StoreScript.Instance.ShowStoreUI (CommonScript.CorrectPanel);
		} else if (CommonScript.CorrectPanel == CommonScript.Panels.Revive) {
			AlneZo.PhoenixSound.Instance.PlayClockSound (AlneZo.PhoenixSound.Instance.TickingClockSound, false);
		}
	}
	static void MoreGames (int btnIndex) {
		if (btnIndex == 1) {
			Application.OpenURL (PhoenixGameInfoModel.HomePage);
		} else if (btnIndex == 2) {

		}
	}
	/// <summary>
	/// The first button opens the store page for the running platform, then saves
	/// Application.version under KRateUsVersion, even on platforms where no page was opened. The
	/// second button only marks a compulsory rating as skipped via isThisTimeSkipRating.
	/// </summary>
	static void RateUs (int btnIndex, BtnCondition btnCondition) {
		if (btnIndex == 1) {
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				// On iOS the URL is the 坱.啟 prefix, the app id and a suffix. Android appends the
				// package identifier instead.
				Application.OpenURL (坱.啟 + PhoenixGameInfoModel.IosAppId + 坱.啠);
			} else if (Application.platform == RuntimePlatform.Android) {
				Application.OpenURL (坱.啡 + Application.identifier);
			}
			DatabaseScript.SetData (PhoenixDatabaseKey.DatabaseKey.KRateUsVersion, Application.version);
		} else if (btnIndex == 2) {
			if (btnCondition == BtnCondition.CompulsoryRating) {
				PhoenixRatingModel.isThisTimeSkipRating = true;
			}
		}
	}
	/// <summary>
	/// For a soft update, either button stores VersionModel.VersionCode under KHardPopUpVersion.
	/// For a hard update, the second button does nothing and the first opens the store and sets
	/// VersionModel.isHardUpdate.
	/// </summary>
	static void VersionUpdate (int btnIndex, BtnCondition btnCondition) {

		if (btnIndex == 2) {
			if (btnCondition == BtnCondition.VersionSoft) {
				DatabaseScript.SetData (PhoenixDatabaseKey.DatabaseKey.KHardPopUpVersion, VersionModel.VersionCode);
			}
		} else if (btnIndex == 1) {
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				// Unlike RateUs, no suffix follows the app id here.
				Application.OpenURL (坱.啟 + PhoenixGameInfoModel.IosAppId);
			} else if (Application.platform == RuntimePlatform.Android) {
				Application.OpenURL (坱.啡 + Application.identifier);
			}
			if (btnCondition == BtnCondition.VersionSoft) {
				DatabaseScript.SetData (PhoenixDatabaseKey.DatabaseKey.KHardPopUpVersion, VersionModel.VersionCode);
			} else {
				VersionModel.isHardUpdate = true;
			}
		}
	}
	/// <summary>
	/// The first button hands the Adblock purchase type to PhoenixIAP; the second does nothing.
	/// </summary>
	static void Adblock (int btnIndex) {
		if (btnIndex == 1) {
			PhoenixIAP.Instance.PurchaseButton (PhoenixIAPModel.TypePurchase.Adblock);
		} else if (btnIndex == 2) {

		}
	}
	static void AndroidPermission (int btnIndex) {
		if (btnIndex == 1) {
			PhoenixAndroidPermission.Instance.AndroidPermissionPage ();
		}
	}

	/// <summary>
	/// On the first button, stores the current local time as DateTime ticks in string form in
	/// PhoenixAdsModel.InterstitialTimeTicks.
	/// </summary>
	private static void MarketingImpression (int btnIndex) {
		if (btnIndex == 1) {
			PhoenixAdsModel.InterstitialTimeTicks = DateTime.Now.Ticks.ToString ();
		}
	}

	/// <summary>
	/// Mutable record for one pop-up. Its public setters let UpdateItem edit entries in place
	/// inside msgList.
	/// </summary>
	public class Messages {
		public Messages () { }
		public string Message {
			get; set;
		}
		public string Title {
			get; set;
		}
		public string btnText1 {
			get; set;
		}
		public string btnText2 {
			get; set;
		}
		public string btnText3 {
			get; set;
		}
		public BtnType btnType {
			get; set;
		}
		public BtnCondition btnCondition {
			get; set;
		}
		public bool isInternet {
			get; set;
		}
		public bool showCutomPop {
			get; set;
		}
	}
	/// <summary>
	/// Numeric values follow declaration order, so inserting a member in the middle renumbers every
	/// later one. Some members, such as GoHome, have no msgList entry.
	/// </summary>
	public enum BtnCondition {
		CompulsoryRating, StoreRatingButton, RatingButton, GoHome, ResetPage, HomeRemoveAds, MoreGamesShow, Internet, VersionHard, VersionSoft, AdblockActivate, AdblockActivated, AdblockAlreadyActivate, VIPAlreadyActivate, RestoreSuccessfull, UnlockDone, UnlockAlready,
		CharacterUnlock, CharacterNotEnoghCoin, None, Permission,
		PurchaseDone, NotEnoghCoins, ReviveCoins, ServerMaintance, CrossPromoInfo, Exit, WatchVideoPoor, WatchVideo, TimeAdd, WatchVideoAvailable,LevelUnlocked
	}
	/// <summary>
	/// Describes a pop-up's layout in Messages and, in ButtonClick, which button was pressed.
	/// </summary>
	public enum BtnType {
		OneButton, TwoButton, ThreeButton
	}
}
