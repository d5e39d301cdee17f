using UnityEngine;
using System;


/// <summary>
/// ゲームの文字列
/// </summary>
[System.Serializable]
public class GameString : Localize.String, EL_IDMapValue<string> {
  public string ID;

  /// <summary>
  /// IDの取得
  /// </summary>
  public string GetID()
  {
    return ID;
  }
}

/// <summary>
/// ゲームの文字列群
/// </summary>
public class GameStrings : EL_XMLImportSingleton<GameStrings> {
  public GameString[] List;

  //! @brief 値群
  static private EL_IDMap<string, GameString> sGameStringMap;
  static private GameString[] sGameStrings = null;

  /// <summary>
  /// ゲーム文字列の取得
  /// </summary>
  /// <param name="iID">ID</param>
  /// <returns>文字列</returns>
  public static string GetString( string iID )
  {
    return ( string )GetGameString( iID );
  }

  /// <summary>
  /// ゲーム文字列の取得
  /// </summary>
  /// <param name="iID">ID</param>
  /// <param name="iParams">引数群</param>
  /// <returns>文字列</returns>
  public static string GetStringFormat( string iID, params object[] iParams )
  {
    // The found text is the format string, so placeholders like {0} in it take iParams in order.
    return string.Format( GetString( iID ), iParams );
  }

  /// <summary>
  /// ゲーム文字列群の取得
  /// </summary>
  /// <returns>ゲーム文字列群</returns>
  public static GameString[] GetGameStrings()
  {
    return sGameStrings;
  }

  /// <summary>
  /// ゲーム文字列の取得
  /// </summary>
  public static GameString GetGameString( string iID )
  {
    // Unknown IDs give null rather than throwing.
    return sGameStringMap.ContainsKey( iID ) ? sGameStringMap[iID] : null;
  }

  /// <summary>
  /// 初期化
  /// </summary>
  protected override void Initialize()
  {
    sGameStrings = List;
    // The map is built once from the imported List; later changes to List do not rebuild it.
    sGameStringMap = new EL_IDMap<string, GameString>( List, null );
  }
}
