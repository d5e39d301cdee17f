/*
 * Describes an item from the data tables and tracks how many of it the player holds. The count is
 * kept within 0..POSSESS_MAX, and AddPossessCount returns the change that actually happened. Icon
 * and image lookups are passed to Items with this item's ID.
 */
using UnityEngine;
using System;


/// <summary>
/// アイテム
/// </summary>
[System.Serializable]
public class Item : EL_IDMapValue<int> {
  /// <summary>
  /// Upper bound for the held count, which includes items in slots.
  /// </summary>
  public const int POSSESS_MAX = 99;

  public const int ID_HEAL_HP =     1;
  public const int ID_ATTACK_UP =   2;
  public const int ID_DEFENCE_UP =  3;
  public const int ID_SPEED_UP =    4;

  public int ID;
  public Localize.String Name;
  public Localize.String Description;
  public int Rank;
  public int Price;
  public float Rate;
  public float DropRate;

  private int mPossessCount;

  /// <summary>
  /// IDの取得
  /// </summary>
  public int GetID()
  {
    return ID;
  }

  /// <summary>
  /// アイコンのリソース取得
  /// </summary>
  /// <typeparam name="T_TYPE">要求リソースタイプ</typeparam>
  /// <returns>リソース(真っ白：エラー)</returns>
  public T_TYPE GetIconResource<T_TYPE>() where T_TYPE : UnityEngine.Object
  {
    return Items.GetIconResource<T_TYPE>( ID );
  }

  /// <summary>
  /// 小さいアイコンのリソース取得
  /// </summary>
  /// <typeparam name="T_TYPE">要求リソースタイプ</typeparam>
  /// <returns>リソース(真っ白：エラー)</returns>
  public T_TYPE GetSmallIconResource<T_TYPE>() where T_TYPE : UnityEngine.Object
  {
    return Items.GetSmallIconResource<T_TYPE>( ID );
  }

  /// <summary>
  /// 画像のリソース取得
  /// </summary>
  /// <typeparam name="T_TYPE">要求リソースタイプ</typeparam>
  /// <returns>リソース(真っ白：エラー)</returns>
  public T_TYPE GetImageResource<T_TYPE>() where T_TYPE : UnityEngine.Object
  {
    return Items.GetImageResource<T_TYPE>( ID );
  }

  /// <summary>
  /// 所持数（装着中の数含む）の設定
  /// </summary>
  /// <param name="iCount">所持数</param>
  public void SetPossessCount( int iCount )
  {
    // Out-of-range values are clamped: 120 becomes 99 and −5 becomes 0.
    this.mPossessCount = Mathf.Clamp( iCount, 0, POSSESS_MAX );
  }

  /// <summary>
  /// 所持数（装着中の数含む）の取得
  /// </summary>
  /// <returns>所持数</returns>
  public int GetPossessCount()
  {
    return this.mPossessCount;
  }

  /// <summary>
  /// 所持数（装着中の数含む）の追加
  /// </summary>
  /// <param name="iCount">所持数</param>
  public int AddPossessCount( int iCount )
  {
    bool _isPositive = iCount >= 0;
    int _possessCount = this.GetPossessCount();
    this.SetPossessCount( _possessCount + iCount );
    // The change after clamping: holding 95 and adding 10 stores 99, a change of 4.
    int _resultCount = this.GetPossessCount() - _possessCount;
    // When the sum overflows int, the change has the wrong sign. Holding 5 and adding int.MaxValue
    // wraps to a negative sum, which clamps to 0; the count is then set to 99 instead.
    if ( _isPositive && _resultCount < 0 ) {
      this.SetPossessCount( Item.POSSESS_MAX );
    }
    else if ( !_isPositive && _resultCount > 0 ) {
      this.SetPossessCount( 0 );
    }
    // Returns the change that was actually applied, which can be smaller than requested.
    return this.GetPossessCount() - _possessCount;
  }
}
