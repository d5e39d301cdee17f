using UnityEngine;


/// <summary>
/// デバッグメニュー
/// </summary>
public static class GameDebug {
  /// <summary>
  /// パラメータを格納している構造体
  /// </summary>
  private struct Parameters {
    /// <summary>
    /// All flags live only in memory and reset to false on each launch.
    /// </summary>
    public bool DebugRender;
    public bool UnlockAll;
    public bool BattleDebug;
    public bool PlayerNoAttack;
    public bool PlayerNoDamage;
    public bool StopWave;
    public bool IsNight;
  };

  //! @brief デバッグメニューの名前
  private const string DEBUG_MENU_NAME = "Menu_Debug";
  //! @brief デバッグレンダーメニューの名前
  private const string DEBUG_RENDER_MENU_NAME = "Menu_DebugRender";
  //! @brief 値群
  private static Parameters sParameters;

  /// <summary>
  /// デバッグメニューを起動させる
  /// </summary>
  public static bool BootDebugMenu( GameObject iResumeObject )
  {
    return GUIManager.BootMenu( iResumeObject, DEBUG_MENU_NAME );
  }


  /// <summary>
  /// デバッグメニューを終了させる
  /// </summary>
  public static void TerminateDebugMenu()
  {
    ELEZ_Menu _menu = GUIManager.GetMenu<ELEZ_Menu>( DEBUG_MENU_NAME );
    if ( _menu != null ) {
      _menu.Terminate();
    }
  }

  /// <summary>
  /// デバッグメニューが起動中かどうかを取得
  /// </summary>
  public static bool IsDebugMenu()
  {
    ELEZ_Menu _menu = GUIManager.GetMenu<ELEZ_Menu>( DEBUG_MENU_NAME );
    return ( _menu != null && _menu.IsBoot() );
  }

  /// <summary>
  /// デバッグ描画の表示設定
  /// </summary>
  /// <param name="iIsRender">true:表示 false:非表示</param>
  public static void SetDebugRender( bool iIsRender )
  {
    sParameters.DebugRender = iIsRender;
    if ( IsDebugRender() == true ) {
      GUIManager.BootMenu( null, DEBUG_RENDER_MENU_NAME );
    }
    else {
      ELEZ_Menu _menu = GUIManager.GetMenu<ELEZ_Menu>( DEBUG_RENDER_MENU_NAME );
      if ( _menu != null ) {
        _menu.Terminate();
      }
    }
  }

  /// <summary>
  /// デバッグ描画の表示取得
  /// </summary>
  public static bool IsDebugRender()
  {
    return sParameters.DebugRender;
  }

  /// <summary>
  /// 開放済みフラグを設定
  /// </summary>
  public static void SetUnlockAll( bool iIs )
  {
    sParameters.UnlockAll = iIs;
  }

  /// <summary>
  /// 開放済みフラグを取得
  /// </summary>
  public static bool IsUnlockAll()
  {
    return sParameters.UnlockAll;
  }

  /// <summary>
  /// バトルデバッグの設定
  /// </summary>
  /// <param name="iIs">true:ON false:OFF</param>
  public static void SetBattleDebug( bool iIs )
  {
    sParameters.BattleDebug = iIs;
  }

  /// <summary>
  /// バトルデバッグの取得
  /// </summary>
  public static bool IsBattleDebug()
  {
    return sParameters.BattleDebug;
  }

  /// <summary>
  /// プレイヤーが攻撃しないの設定
  /// </summary>
  /// <param name="iIs">true:ON false:OFF</param>
  public static void SetPlayerNoAttack( bool iIs )
  {
    sParameters.PlayerNoAttack = iIs;
  }

  /// <summary>
  /// プレイヤーが攻撃しないの取得
  /// </summary>
  public static bool IsPlayerNoAttack()
  {
    return sParameters.PlayerNoAttack;
  }

  /// <summary>
  /// プレイヤーが被弾しないの設定
  /// </summary>
  /// <param name="iIs">true:ON false:OFF</param>
  public static void SetPlayerNoDamage( bool iIs )
  {
    sParameters.PlayerNoDamage = iIs;
  }

  /// <summary>
  /// プレイヤーが被弾しないの取得
  /// </summary>
  public static bool IsPlayerNoDamage()
  {
    return sParameters.PlayerNoDamage;
  }

  /// <summary>
  /// ウェーブポップを止めるの設定
  /// </summary>
  /// <param name="iIs">true:ON false:OFF</param>
  public static void SetStopWave( bool iIs )
  {
    sParameters.StopWave = iIs;
  }

  /// <summary>
  /// ウェーブポップを止めるの取得
  /// </summary>
  public static bool IsStopWave()
  {
    return sParameters.StopWave;
  }
  
  /// <summary>
  /// ナイトマップの設定
  /// </summary>
  /// <param name="iIs">true:ON false:OFF</param>
  public static void SetNight( bool iIs )
  {
    sParameters.IsNight = iIs;
  }

  /// <summary>
  /// ナイトマップの取得
  /// </summary>
  public static bool IsNight()
  {
    return sParameters.IsNight;
  }
  /// <summary>
  /// 現在のマップのIDを取得。ナイトフラグがONだったら夜マップを返す
  /// </summary>
  public static int GetMapID()
  {
    return IsNight() == false ? 1 : 2;
  }

}
