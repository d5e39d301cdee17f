/*
 * Keeps game progress in PlayerPrefs as flat keys, each made by joining a prefix and a key name.
 * Load reads every subsystem's state with defaults for missing keys, then releases the rewards of
 * every stage before the current stage index. Save writes the same keys back and then calls
 * PlayerPrefs.Save. Unless it is forced, Save does nothing during battle or before the tutorial is
 * finished. The singleton's Initialize calls Load, and pausing or quitting the app triggers an
 * unforced Save.
 */
using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// ゲームのデータ管理
/// </summary>
public class GameData : EL_Singleton<GameData> {
  //------------------------------
  public const int MAJOR_VERSION = 0;
  public const int MINOR_VERSION = 1;
  //------------------------------
  private const string KEY_MAJOR_VERSION = "MajorVersion";
  private const string KEY_MINOR_VERSION = "MinorVersion";
  /// <summary>
  /// The last bonus date is kept as a string, because PlayerPrefs holds only ints, floats and
  /// strings.
  /// </summary>
  private const string KEY_LAST_DATE = "LastDate";
  /// <summary>
  /// Count is shared by several prefixes, giving keys such as "DB_Count", "Coin_Count" and
  /// "IT_005_Count".
  /// </summary>
  private const string KEY_COUNT = "Count";
  private const string KEY_TOTALCOUNT = "TotalCount";
  private const string KEY_INDEX = "Index";
  private const string KEY_LEVEL = "Level";
  /// <summary>
  /// ID stores what sits in a slot; Save writes 0 for an empty slot.
  /// </summary>
  private const string KEY_ID = "ID";
  private const string KEY_IS_ALLCLEAR = "IsAllClear";
  private const string KEY_IS_SPECIALCLEAR = "IsSpecialClear";
  /// <summary>
  /// Like the other Is* flags, it is stored as an int, 1 for true and 0 for false.
  /// </summary>
  private const string KEY_IS_NEW = "IsNew";                                                // Party,SpecialArt,Gadget
  private const string KEY_IS_BGM = "IsBGM";                                                // BGM
  private const string KEY_IS_SE = "IsSE";                                                  // SE
  private const string KEY_IS_FINISH = "IsFinish";                                          // チュートリアル終了フラグ
  private const string KEY_IS_GUIDE_MESSAGE = "IsGuideMessage";                             // チュートリアルガイドメッセージ表示フラグ
  private const string KEY_IS_RELEASE_AD = "IsReleaseAd";                                   //（広告を消してる）
  private const string KEY_LANGUAGE = "Language";                                           // 言語設定
  /// <summary>
  /// Load applies the stored language only when this flag reads true.
  /// </summary>
  private const string KEY_CONFIGURED = "Configured";                                       // 言語設定完了フラグ
  //------------------------------
  private const string PREFIX_DAILY_BONUS = "DB_";              // デイリーボーナス（連続ログイン）
  private const string PREFIX_COIN = "Coin_";                           //お金
  private const string PREFIX_SOUND_MANAGER = "SM_";                    // サウンド
  private const string PREFIX_STAGE = "STG_";                           // ステージデータ
  private const string PREFIX_TUTORIAL = "TU_";                         //チュートリアルのクリアデータ
  /// <summary>
  /// {0:000} pads the ID to three digits, so ID 7 gives "PT_007_" and its level key becomes
  /// "PT_007_Level". The slot formats below take a slot index instead of an ID.
  /// </summary>
  private const string PREFIX_PARTY_FORMAT = "PT_{0:000}_";             //仲間のデータ
  private const string PREFIX_PARTY_SLOT_FORMAT = "PS_{0:000}_";        //仲間の装着データ
  private const string PREFIX_SPECIAL_ART_FORMAT = "SA_{0:000}_";       //スキルのデータ
  private const string PREFIX_SPECIAL_ART_SLOT_FORMAT = "SS_{0:000}_";  //スキルの装着データ
  private const string PREFIX_ITEM_FORMAT = "IT_{0:000}_";              //アイテムの所持数データ
  private const string PREFIX_ITEM_SLOT_FORMAT = "IS_{0:000}_";         //アイテムの装着データ
  private const string PREFIX_STATUS_FORMAT = "ST_{0:000}_";
  private const string PREFIX_GADGET_FORMAT = "GD_{0:000}_";
  //------------------------------
  /// <summary>
  /// ゲームデータの読み込み
  /// </summary>
  public static void Load()
  {
    // The flags without a prefix, such as this one and the language pair, are read under their
    // bare key names.
    Game.SetReleaseAd( GetBool( KEY_IS_RELEASE_AD, false ) );

    //言語設定が完了していたら読み込む
    if ( GetBool( KEY_CONFIGURED, false ) ) {
      // "JAPANESE" is used only when the configured flag is set but no language string is stored.
      Localize.SetLanguage( GetString( KEY_LANGUAGE, "JAPANESE" ) );
    }

    //チュートリアル
    BattleTutorial.SetFinish( GetInt( PREFIX_TUTORIAL, KEY_IS_FINISH, 0 ) != 0 );
    // On a fresh save the tutorial is unfinished (default 0) but its guide messages are shown
    // (default 1).
    BattleTutorial.SetGuideMessage( GetInt( PREFIX_TUTORIAL, KEY_IS_GUIDE_MESSAGE, 1 ) != 0 );

    //ステージ
    Stages.SetCurrentIndex( GetInt( PREFIX_STAGE, KEY_INDEX, 0 ) );
    // The stage clear flags go through GetBool, so any nonzero stored int reads as true.
    Stages.SetAllStageClear( GetBool( PREFIX_STAGE, KEY_IS_ALLCLEAR, false ) );
    Stages.SetSpecialStageClear( GetBool( PREFIX_STAGE, KEY_IS_SPECIALCLEAR, false ) );

    //サウンド
    SoundManager.SetIsBGM( GetInt( PREFIX_SOUND_MANAGER, KEY_IS_BGM, 1 ) != 0 );
    // Sound defaults to 1, so BGM and SE start on when no key exists.
    SoundManager.SetIsSE( GetInt( PREFIX_SOUND_MANAGER, KEY_IS_SE, 1 ) != 0 );

    //デイリーボーナス
    DailyBonuses.SetPayableBonusCount( GetInt( PREFIX_DAILY_BONUS, KEY_COUNT, 1 ) );
    // Without stored data the bonus state starts at count 1 and index 0.
    DailyBonuses.SetPayableBonusIndex( GetInt( PREFIX_DAILY_BONUS, KEY_INDEX, 0 ) );
    // A null default separates a missing date from a stored one, so an absent key leaves the
    // in-memory date unchanged.
    string _date = GetString( PREFIX_DAILY_BONUS, KEY_LAST_DATE, null );
    if ( _date != null && _date != string.Empty ) {
      // Parses with the invariant culture, matching the ToString used in Save, so a change of the
      // device's culture keeps the stored date readable.
      DailyBonuses.SetLastBonusDate( DateTime.Parse( _date, CultureInfo.InvariantCulture ) );
    }

    //コイン
    Coin.Set( GetInt( PREFIX_COIN, KEY_COUNT, 0 ) );
    // The current coin amount and the total count are stored under separate keys, "Coin_Count" and
    // "Coin_TotalCount".
    Coin.SetCount( GetInt( PREFIX_COIN, KEY_TOTALCOUNT, 0 ) );

    //仲間
    Party[] _parties = Parties.GetParties();
    // Only entries in the party table when Load runs get values; a stored key whose ID is not in
    // the table is ignored. Level 0 is what the release loop below treats as not yet released.
    foreach ( var _info in _parties ) {
      string _prefix = string.Format( PREFIX_PARTY_FORMAT, _info.ID );
      _info.SetLevel( GetInt( _prefix, KEY_LEVEL, 0 ) );
      _info.SetNew( GetInt( _prefix, KEY_IS_NEW, 0 ) != 0 );
    }

    //仲間スロット
    for ( int i = 0; i < Parties.SLOT_MAX; ++i ) {
      string _prefix = string.Format( PREFIX_PARTY_SLOT_FORMAT, i );
      // A missing key yields 0, which is the value Save writes for an empty slot.
      Parties.SetPartySlot( i, GetInt( _prefix, KEY_ID, 0 ) );
    }

    //特技
    SpecialArt[] _specialArts = SpecialArts.GetSpecialArts();
    foreach ( var _info in _specialArts ) {
      string _prefix = string.Format( PREFIX_SPECIAL_ART_FORMAT, _info.ID );
      _info.SetLevel( GetInt( _prefix, KEY_LEVEL, 0 ) );
      _info.SetNew( GetInt( _prefix, KEY_IS_NEW, 0 ) != 0 );
    }

    //特技スロット
    for ( int i = 0; i < SpecialArts.SLOT_MAX; ++i ) {
      string _prefix = string.Format( PREFIX_SPECIAL_ART_SLOT_FORMAT, i );
      SpecialArts.SetSpecialArtSlot( i, GetInt( _prefix, KEY_ID, 0 ) );
    }

    //アイテム
    Item[] _items = Items.GetItems();
    foreach ( var _info in _items ) {
      string _prefix = string.Format( PREFIX_ITEM_FORMAT, _info.ID );
      // SetPossessCount clamps the stored count to 0..99.
      _info.SetPossessCount( GetInt( _prefix, KEY_COUNT, 0 ) );
    }

    //アイテムスロット
    for ( int i = 0; i < Items.SLOT_MAX; ++i ) {
      string _prefix = string.Format( PREFIX_ITEM_SLOT_FORMAT, i );
      Items.SetItemSlot( i, GetInt( _prefix, KEY_ID, 0 ) );
    }

    //プレイヤーのステータス
    PlayerStatus[] _status = PlayerStatuses.GetStatuses();
    foreach ( var _info in _status ) {
      string _prefix = string.Format( PREFIX_STATUS_FORMAT, _info.ID );
      // Player statuses keep only a level; unlike the other entries they have no new flag.
      _info.SetLevel( GetInt( _prefix, KEY_LEVEL, 0 ) );
    }
    
    //ガジェット
    Gadget[] _gadgets = Gadgets.GetGadgets();
    foreach ( var _info in _gadgets ) {
      string _prefix = string.Format( PREFIX_GADGET_FORMAT, _info.ID );
      _info.SetLevel( GetInt( _prefix, KEY_LEVEL, 0 ) );
      // A gadget with no stored data loads at level 0.
      _info.SetNew( GetInt( _prefix, KEY_IS_NEW, 0 ) != 0 );
    }
    //勇者ガジェットは必ず初期強度ぶち込む
    Gadget _defaultGadget = Gadgets.GetGadget(1);
    // Gadget 1 is raised to at least level 1, so even a fresh save starts with it. Gate_Party
    // reads its HP from this gadget.
    if(_defaultGadget.GetLevel() == 0)
      _defaultGadget.AddLevel(1);
    
    //現在のステージまで全て解放
    for ( int i = 0; i < Stages.GetCurrentIndex(); ++i ) {
      // Every stage before the current index hands out its release rewards. With a current index
      // of 3, stages 0, 1 and 2 are processed.
      Stage _stage = Stages.GetStage( i );
      Party _party = Parties.GetParty( _stage.ReleasePartyID );
      // Only entries still at level 0 are raised to 1 and marked new, so higher stored levels stay
      // untouched. The null check covers reward IDs that match no entry.
      if ( _party != null && _party.GetLevel() == 0 ) {
        _party.SetLevel( 1 );
        _party.SetNew( true );
      }
      SpecialArt _specialArt = SpecialArts.GetSpecialArt( _stage.ReleaseSpecialArtsID );
      if ( _specialArt != null && _specialArt.GetLevel() == 0 ) {
        _specialArt.SetLevel( 1 );
        _specialArt.SetNew( true );
      }
      Gadget _gadget = Gadgets.GetGadget( _stage.ReleaseGadgetID );
      if ( _gadget != null && _gadget.GetLevel() == 0 ) {
        _gadget.SetLevel( 1 );
        _gadget.SetNew( true );
      }
    }
  }

  /// <summary>
  /// ゲームデータの書き込み
  /// </summary>
  /// <param name="iIsForce">戦闘中でも強制に書き込むのか</param>
  public static void Save( bool iIsForce )
  {
    //戦闘中なら書き込まない
    if ( !iIsForce ) {
      // An unforced save is skipped while the battle scene is current.
      if ( SceneManager.GetCurrentScene() == Game.Scene.BATTLE ) {
        return;
      }
      //チュートリアルクリアが終わっていないと書き込まない
      if ( BattleTutorial.IsFinish() == false ) {
        // Before the tutorial is finished, pause and quit write nothing, so a restart begins the
        // tutorial again.
        return;
      }
    }

    //広告
    GameData.SetBool( KEY_IS_RELEASE_AD, Game.IsReleaseAd() );
    //言語設定
    GameData.SetBool( KEY_CONFIGURED, Localize.IsConfigured() );
    // The language is written as its ToString name; Load later passes that string back to
    // Localize.SetLanguage.
    GameData.SetString( KEY_LANGUAGE, Localize.GetLanguage().ToString() );
    
    //バージョン
    GameData.SetInt( KEY_MAJOR_VERSION, MAJOR_VERSION );
    // Save writes the version constants; Load does not read them back.
    GameData.SetInt( KEY_MINOR_VERSION, MINOR_VERSION );

    //チュートリアル
    GameData.SetInt( PREFIX_TUTORIAL, KEY_IS_FINISH, BattleTutorial.IsFinish() ? 1 : 0 );
    GameData.SetInt( PREFIX_TUTORIAL, KEY_IS_GUIDE_MESSAGE, BattleTutorial.IsGuideMessage() ? 1 : 0 );

    //ステージ
    GameData.SetInt( PREFIX_STAGE, KEY_INDEX, Stages.GetCurrentIndex() );
    GameData.SetBool( PREFIX_STAGE, KEY_IS_ALLCLEAR, Stages.IsAllStageClear() );
    GameData.SetBool( PREFIX_STAGE, KEY_IS_SPECIALCLEAR, Stages.IsSpecialStageClear() );

    //サウンド
    GameData.SetInt( PREFIX_SOUND_MANAGER, KEY_IS_BGM, SoundManager.IsBGM() ? 1 : 0 );
    GameData.SetInt( PREFIX_SOUND_MANAGER, KEY_IS_SE, SoundManager.IsSE() ? 1 : 0 );

    //デイリーボーナス
    GameData.SetString( PREFIX_DAILY_BONUS, KEY_LAST_DATE, DailyBonuses.GetLastBonusDate().ToString( CultureInfo.InvariantCulture ) );
    // The date above is written with the invariant culture, which matches the parse in Load.
    GameData.SetInt( PREFIX_DAILY_BONUS, KEY_COUNT, DailyBonuses.GetPayableBonusCount() );
    GameData.SetInt( PREFIX_DAILY_BONUS, KEY_INDEX, DailyBonuses.GetPayableBonusIndex() );

    //コイン
    GameData.SetInt( PREFIX_COIN, KEY_COUNT, Coin.Get() );
    GameData.SetInt( PREFIX_COIN, KEY_TOTALCOUNT, Coin.GetCount() );

    //仲間
    Party[] _parties = Parties.GetParties();
    foreach ( var _info in _parties ) {
      string _prefix = string.Format( PREFIX_PARTY_FORMAT, _info.ID );
      GameData.SetInt( _prefix, KEY_LEVEL, _info.GetLevel() );
      GameData.SetInt( _prefix, KEY_IS_NEW, _info.IsNew() ? 1 : 0 );
    }

    //仲間スロット
    for ( int i = 0; i < Parties.SLOT_MAX; ++i ) {
      string _prefix = string.Format( PREFIX_PARTY_SLOT_FORMAT, i );
      Party _info = Parties.GetPartySlot( i );
      // An empty slot is saved as ID 0, the same value Load gets when the key is missing.
      GameData.SetInt( _prefix, KEY_ID, _info != null ? _info.ID : 0 );
    }

    //特技
    SpecialArt[] _specialArts = SpecialArts.GetSpecialArts();
    foreach ( var _info in _specialArts ) {
      string _prefix = string.Format( PREFIX_SPECIAL_ART_FORMAT, _info.ID );
      GameData.SetInt( _prefix, KEY_LEVEL, _info.GetLevel() );
      GameData.SetInt( _prefix, KEY_IS_NEW, _info.IsNew() ? 1 : 0 );
    }

    //特技スロット
    for ( int i = 0; i < SpecialArts.SLOT_MAX; ++i ) {
      string _prefix = string.Format( PREFIX_SPECIAL_ART_SLOT_FORMAT, i );
      SpecialArt _info = SpecialArts.GetSpecialArtSlot( i );
      GameData.SetInt( _prefix, KEY_ID, _info != null ? _info.ID : 0 );
    }

    //アイテム
    Item[] _items = Items.GetItems();
    foreach ( var _info in _items ) {
      string _prefix = string.Format( PREFIX_ITEM_FORMAT, _info.ID );
      GameData.SetInt( _prefix, KEY_COUNT, _info.GetPossessCount() );
    }

    //アイテムスロット
    for ( int i = 0; i < Items.SLOT_MAX; ++i ) {
      string _prefix = string.Format( PREFIX_ITEM_SLOT_FORMAT, i );
      Item _info = Items.GetItemSlot( i );
      GameData.SetInt( _prefix, KEY_ID, _info != null ? _info.ID : 0 );
    }

    //プレイヤーのステータス
    PlayerStatus[] _status = PlayerStatuses.GetStatuses();
    foreach ( var _info in _status ) {
      string _prefix = string.Format( PREFIX_STATUS_FORMAT, _info.ID );
      GameData.SetInt( _prefix, KEY_LEVEL, _info.GetLevel() );
    }
    
    //ガジェット
    Gadget[] _gadgets = Gadgets.GetGadgets();
    foreach ( var _info in _gadgets ) {
      string _prefix = string.Format( PREFIX_GADGET_FORMAT, _info.ID );
      GameData.SetInt( _prefix, KEY_LEVEL, _info.GetLevel() );
      GameData.SetInt( _prefix, KEY_IS_NEW, _info.IsNew() ? 1 : 0 );
    }

    // The setters above only change PlayerPrefs in memory; this call writes them to disk.
    PlayerPrefs.Save();
  }

  /// <summary>
  /// ゲームデータの消去
  /// </summary>
  public static void Reset()
  {
    // DeleteAll removes every PlayerPrefs key of the app. Load then finds no keys and resets all
    // state to its defaults. Because the configured flag is gone, Load leaves the current language
    // alone, so Save writes back the language and configured flag still held in memory. Save(true)
    // skips the battle and tutorial checks.
    PlayerPrefs.DeleteAll();
    Load();
    Save( true );
  }

  /// <summary>
  /// 初期化
  /// </summary>
  protected override void Initialize()
  {
    // Loading during singleton setup puts saved values in place before other code reads them.
    Load();
  }

  /// <summary>
  /// アプリケーションのフォーカスが外された
  /// </summary>
  private void OnApplicationPause( bool iIsPause )
  {
    if ( iIsPause ) {
      // Saves only when the app is paused, not when it resumes.
      Save( false );
    }
  }

  /// <summary>
  /// アプリケーションが終了する
  /// </summary>
  private void OnApplicationQuit()
  {
    // The unforced save on quit writes nothing while in battle or before the tutorial is finished.
    Save( false );
  }

  private static void SetInt( string iKey, int iValue ) { PlayerPrefs.SetInt( iKey, iValue ); }
  /// <summary>
  /// A bool is stored as the int 1 or 0.
  /// </summary>
  private static void SetBool( string iKey, bool iValue ) { GameData.SetInt( iKey, iValue ? 1 : 0 ); }
  private static void SetFloat( string iKey, float iValue ) { PlayerPrefs.SetFloat( iKey, iValue ); }
  private static void SetString( string iKey, string iValue ) { PlayerPrefs.SetString( iKey, iValue ); }

  /// <summary>
  /// The prefix and key are joined with nothing between them: "TU_" + "IsFinish" gives
  /// "TU_IsFinish".
  /// </summary>
  private static void SetInt( string iPrefix, string iKey, int iValue ) { GameData.SetInt( iPrefix + iKey, iValue ); }
  private static void SetBool( string iPrefix, string iKey, bool iValue ) { GameData.SetBool( iPrefix + iKey, iValue ); }
  private static void SetFloat( string iPrefix, string iKey, float iValue ) { GameData.SetFloat( iPrefix + iKey, iValue ); }
  private static void SetString( string iPrefix, string iKey, string iValue ) { GameData.SetString( iPrefix + iKey, iValue ); }

  private static int GetInt( string iKey, int iDefault ) { return PlayerPrefs.GetInt( iKey, iDefault ); }
  /// <summary>
  /// The bool default is turned into 1 or 0, and any nonzero stored int reads back as true.
  /// </summary>
  private static bool GetBool( string iKey, bool iDefault ) { return GameData.GetInt( iKey, iDefault ? 1 : 0 ) != 0; }
  private static float GetFloat( string iKey, float iDefault ) { return PlayerPrefs.GetFloat( iKey, iDefault ); }
  private static string GetString( string iKey, string iDefault ) { return PlayerPrefs.GetString( iKey, iDefault ); }

  private static int GetInt( string iPrefix, string iKey, int iDefault ) { return GameData.GetInt( iPrefix + iKey, iDefault ); }
  private static bool GetBool( string iPrefix, string iKey, bool iDefault ) { return GameData.GetBool( iPrefix + iKey, iDefault ); }
  private static float GetFloat( string iPrefix, string iKey, float iDefault ) { return GameData.GetFloat( iPrefix + iKey, iDefault ); }
  private static string GetString( string iPrefix, string iKey, string iDefault ) { return GameData.GetString( iPrefix + iKey, iDefault ); }
}
