/*
 * Holds the enemy gate, an invincible unit that does not move or act. Generate places a new enemy
 * on one of LineCount lines spread evenly across the gate and parents it to the gate. Update shows
 * the share of placements still unspawned on the battle menu's stage gauge and percentage text.
 */
using UnityEngine;


/// <summary>
/// 敵のゲート
/// </summary>
public class Gate_Enemy : UnitController {
  public int LineCount;
  public float LineSpan;

  /// <summary>
  /// 戦闘開始
  /// </summary>
  public void Setup()
  {
    // The gate is set up with zero size, zero HP, invincibility and no movement, so it only serves
    // as a spawn point.
    UnitParameters _param = new UnitParameters();
    _param.Class = UnitClass.OTHER;
    _param.Kind = UnitKind.ENEMY;
    _param.Move = MoveType.NONE;
    _param.Action = ActionType.NONE;
    _param.IsHPGauge = false;
    _param.IsInvincible = true;
    _param.IsDeathDestroy = false;
    _param.Size = 0f;
    _param.HP = 0f;
    _param.KnockBackTolerance = 0f;
    _param.Front = Vector3.right;
    _param.MoveFrontSpeed = 0f;
    _param.MoveBackSpeed = 0f;
    _param.IsRunnable = false;
    _param.RunBackSeconds = 0f;
    _param.RunBackSpeed = 0f;
    _param.RotateFrontSpeed = 0f;
    _param.RotateBackSpeed = 0f;
    Setup( _param );
  }

  /// <summary>
  /// 敵出現
  /// </summary>
  /// <param name="iEnemyRate">難易度</param>
  /// <param name="iLine">配置ライン</param>
  public EnemyController Generate( float iEnemyRate, int iLine, int iEnemyID )
  {
    // GetLineIndex turns a placement number into a line index; the lines are then laid out along
    // the gate's left axis.
    int _lineIndex = this.GetLineIndex( iLine );
    // With LineCount 5 and LineSpan 2, the total width is 8, and line index i sits at 2i − 4, from
    // −4 to 4, centered on the gate.
    float _totalWidth = this.LineSpan * ( this.LineCount - 1 );
    Vector3 _offset = this.transform.rotation * Vector3.left;
    Vector3 _position = this.transform.position;
    _position += _offset * ( this.LineSpan * _lineIndex - _totalWidth * 0.5f );
    
    Enemy _info = Enemies.GetEnemy( iEnemyID );
    EnemyController _enemy = SceneManager.Instantiate( _info.GetResource<Transform>() ).GetComponent<EnemyController>();
    _enemy.transform.localPosition = _position;
    _enemy.transform.localRotation = this.transform.localRotation;
    _enemy.transform.parent = this.transform;
    _enemy.Setup( _info, iEnemyRate );
    SoundManager.Play( SE.ENEMY_GENERATE );
    return _enemy;
  }

  /// <summary>
  /// 配置IDからラインインデックス取得
  /// </summary>
  private int GetLineIndex( int iLine )
  {
    int _center = ( this.LineCount - 1 ) / 2;
    int _line = iLine % this.LineCount;
    int _from = ( _line + 1 ) / 2;
    return _line % 2 == 0 ? _center - _from : _center + _from;
  }

  /// <summary>
  /// 更新
  /// </summary>
  protected override void Update()
  {
    base.Update();

    //バトルメニュー取得
    Menu_Battle _battleMenu = BattleManager.GetBattleMenu();
    if ( _battleMenu == null ) {
      return;
    }

    //ステージコントローラー取得
    StageController _stageController = BattleManager.GetStageController();
    if ( _stageController == null ) {
      return;
    }

    //配置数
    int _placementCount = _stageController.GetPlacementCount();

    //敵の数
    int _enemyCount = UnitManager.GetClassCount(UnitClass.ENEMY);
    // Live enemies are taken off the placement count, so the gauge falls only as spawned enemies
    // are counted.
    _placementCount -= _enemyCount;

    int _placementMax = _stageController.GetPlacementMax();

    //値
    float _value = (float)_placementCount / (float)_placementMax;

    //ゲージ
    _battleMenu.StageGauge.SetValue( _value );

    //テキスト
    _battleMenu.StageValue.Text = string.Format( "{0}%", ( int )( _value * 100f ) );
  }
}
