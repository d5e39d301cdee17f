using UnityEngine;
using System;


/// <summary>
/// ヘルプ
/// </summary>
[System.Serializable]
public class Help : EL_IDMapValue<int> {
  
  /// <summary>
  /// ヘルプページ
  /// </summary>
  [System.Serializable]
  public class Page {
    public Localize.String Description;
  };
  
  public int ID;
  public Localize.String Name;
  public Page[]  Pages;
  
  /// <summary>
  /// IDの取得
  /// </summary>
  public int GetID()
  {
    return ID;
  }
}

/// <summary>
/// ヘルプ
/// </summary>
public class Helps : EL_XMLImportSingleton<Helps> {
  public Help[] List;

  //! @brief ヘルプ群
  static private Help[] sHelps = null;
  static private EL_IDMap<int, Help> sHelpMap;

  /// <summary>
  /// ヘルプ情報群の取得
  /// </summary>
  /// <returns>ヘルプ群</returns>
  public static Help[] GetHelps()
  {
    return sHelps;
  }

  /// <summary>
  /// ヘルプ情報の取得
  /// </summary>
  public static Help GetHelp( int iHelpID )
  {
    // Unknown help IDs return null instead of throwing.
    return sHelpMap.ContainsKey( iHelpID ) ? sHelpMap[iHelpID] : null;
  }

  /// <summary>
  /// 初期化
  /// </summary>
  protected override void Initialize()
  {
    sHelps = List;
    // Map is built once from the imported List at initialization.
    sHelpMap = new EL_IDMap<int, Help>( List, 0 );
  }
}
