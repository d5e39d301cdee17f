/*
 * Holds the player's gate, a fixed unit whose HP comes from gadget 1. It spawns party units at
 * line positions across its width and counts how many it has created. Setup must run at the start
 * of battle to reset the count and configure the unit. Awake creates an alert UI that shows the
 * remaining HP ratio after each successful hit, and OnDestroy removes that UI.
 */
using UnityEngine;


/// <summary>
/// 防衛対象自軍のゲート
/// </summary>
public class Gate_Party : UnitController {
  public float HP;
  public int LineCount;
  public float LineSpan;

  private UI_GateAlert mAlert;
  /// <summary>
  /// Counts the party units spawned since the last Awake or Setup.
  /// </summary>
  private int mCreateCount;

  /// <summary>
  /// 戦闘開始
  /// </summary>
  public void Setup()
  {
    mCreateCount = 0;

    GameObject _gateObject = GameObject.FindWithTag("Gate");
    // The frame animation is driven by the animation on the object tagged "Gate".
    GetComponent<EL_FrameAnimation>().Setup( _gateObject.animation );

    UnitParameters _param = new UnitParameters();
    _param.Class = UnitClass.OTHER;
    _param.Kind = UnitKind.PARTY;
    _param.Move = MoveType.NONE;
    _param.Action = ActionType.NONE;
    _param.IsHPGauge = false;
    _param.IsInvincible = false;
    _param.IsDeathDestroy = false;
    _param.Size = 0f;
    // The gate's HP comes from gadget 1, which Load raises to at least level 1.
    _param.HP = Gadgets.GetGadget(1).GetHP();
    _param.KnockBackTolerance = 10000f;
    _param.Front = Vector3.right;
    _param.MoveFrontSpeed = 0f;
    _param.MoveBackSpeed = 0f;
    _param.IsRunnable = false;
    _param.RunBackSeconds = 0f;
    _param.RunBackSpeed = 0f;
    _param.RotateFrontSpeed = 0f;
    _param.RotateBackSpeed = 0f;
    Setup( _param );

    // Setup leaves the gate in the IDLE state.
    ChangeState( UnitState.IDLE );
  }

  /// <summary>
  /// ダメージ値を取得して、ダメージを受けるメソッドを呼んで、ダメージを受けたらアラートを出す。
  /// </summary>
  /// <param name="iDamage">ダメージ値</param>
  /// <param name="iKnockBack">ノックバック値</param>
  /// <param name="iStanSeconds">スタン値</param>
  /// <param name="iIsBlow">吹っ飛び値</param>
  public override bool Damage( float iDamage, float iKnockBack, float iStanSeconds, bool iIsBlow )
  {
    if ( base.Damage( iDamage, iKnockBack, iStanSeconds, iIsBlow ) ) {
      // The alert gets the remaining HP ratio: 300 HP left of 1000 gives 0.3. It is shown only
      // when the base damage call reports a hit.
      mAlert.Damage( this.GetHP() / this.GetParameters().HP, this.transform );
      return true;
    }
    return false;
  }

  /// <summary>
  /// 生成数取得
  /// </summary>
  public int GetCreateCount()
  {
    return mCreateCount;
  }

  /// <summary>
  /// ランダム位置の取得
  /// </summary>
  public Vector3 GetRandomPosition()
  {
    return GetLinePosition( Random.Range( 0, LineCount ) );
  }

  /// <summary>
  /// 仲間出現(ランダム)
  /// </summary>
  public void GenerateRandom( int iPartyID, int iCount )
  {
    // Spawns on distinct lines: a picked index is removed by shifting later entries left, and the
    // random range shrinks by one each round.
    int[] _lineIndices = new int[LineCount];
    for ( int i = 0; i < LineCount; ++i ) {
      _lineIndices[i] = i;
    }

    for ( int i = 0; i < iCount; ++i ) {
      int _index = Random.Range( 0, LineCount - i );
      Generate( iPartyID, _lineIndices[_index] );

      //要素スライド
      for ( ; _index < LineCount - 1; ++_index ) {
        _lineIndices[_index] = _lineIndices[_index + 1];
      }
    }
  }

  /// <summary>
  /// 味方出現
  /// </summary>
  /// <param name="iLineIndex">配置ライン</param>
  public UnitController Generate( int iPartyID, int iLineIndex )
  {
    //位置計算
    Vector3 _position = GetLinePosition( iLineIndex );

    //生成
    Party _info = Parties.GetParty( iPartyID );
    PartyController _partyController = SceneManager.Instantiate( _info.GetResource<Transform>() ).GetComponent<PartyController>();
    _partyController.transform.localPosition = _position;
    _partyController.transform.localRotation = this.transform.localRotation;
    _partyController.transform.parent = this.transform;
    _partyController.Setup( _info );
    // Only units spawned through Generate are counted here.
    ++mCreateCount;
    SoundManager.Play( SE.PARTY_GENERATE );
    return _partyController;
  }

  /// <summary>
  /// ライン位置の取得
  /// </summary>
  /// <param name="iLineIndex">ライン位置</param>
  public Vector3 GetLinePosition( int iLineIndex )
  {
    Vector3 _offset = this.transform.rotation * Vector3.right;
    Vector3 _position = this.transform.position;
    // The integer half splits the lines into two sides. With LineCount 5 (half 2), indices 0 and 1
    // sit 2 and 1 spans along the gate's right axis, and indices 2, 3 and 4 sit 1, 2 and 3 spans
    // the other way, so no line lies on the gate itself.
    if ( iLineIndex < this.LineCount / 2 ) {
      _position += _offset * ( ( this.LineCount / 2 - iLineIndex ) * this.LineSpan );
    }
    else {
      _position -= _offset * ( ( iLineIndex + 1 - this.LineCount / 2 ) * this.LineSpan );
    }
    return _position;
  }

  /// <summary>
  /// 初期化
  /// </summary>
  protected override void Awake()
  {
    base.Awake();
    // Each gate creates its own alert UI object; OnDestroy destroys it.
    this.mAlert = GUIManager.CreateUI( "UI_GateAlert" ).GetComponent<UI_GateAlert>();
    this.mCreateCount = 0;
  }
  
  /// <summary>
  /// 破棄
  /// </summary>
  protected override void OnDestroy()
  {
    base.OnDestroy();
    // The alert is a separate object, so it is destroyed here along with the gate.
    if ( this.mAlert != null ) {
      Destroy( this.mAlert.gameObject );
    }
    this.mAlert = null;
  }
}
