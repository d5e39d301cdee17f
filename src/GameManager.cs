/*
 * Sets up the global manager objects. The singleton's Initialize instantiates each manager prefab
 * assigned in the inspector, in a fixed order, and removes "(Clone)" from each instance's name; it
 * then starts achievement authentication if it is not already authorized. Start requests the title
 * scene. Each frame, Update opens the quit dialog when Escape is pressed, unless a scene change is
 * in progress.
 */
using UnityEngine;


/// <summary>
/// Gameのマネージャ
/// </summary>
public class GameManager : EL_Singleton<GameManager> {
  public EL_PurchaseManager PurchaseManager;
  public EL_InputManager    InputManager;
  public EL_ScreenFade      ScreenFade;
  public Native             Native;
  public AchievementManager AchivementManager;
  public SoundManager       SoundManager;
  public MapManager         MapManager;
  public GUIManager         GUIManager;
  public SceneManager       SceneManager;
  public Products           Products;

  /// インスタンス生成
  private T_TYPE CreateInstance<T_TYPE>( T_TYPE iResource, bool iIsRemoveClone ) where T_TYPE : Component
  {
    // Initialize throws away the returned instance, so the public fields keep referring to the
    // prefabs, not to the created copies.
    T_TYPE _component = ( T_TYPE )Instantiate( iResource );
    if ( iIsRemoveClone ) {
      GameObject _gameObject = _component.gameObject;
      // Strips Unity's clone suffix, so "SoundManager(Clone)" becomes "SoundManager".
      _gameObject.name = _gameObject.name.Replace( "(Clone)", string.Empty );
    }
    return _component;
  }

  /// <summary>
  /// 初期化
  /// </summary>
  protected override void Initialize()
  {
    //支払い管理をクリエイト
    this.CreateInstance( PurchaseManager, true );
    //入力管理をクリエイト
    this.CreateInstance( InputManager, true );
    //画面暗転をクリエイト
    this.CreateInstance( ScreenFade, true );

    //Nativeをクリエイト
    this.CreateInstance( Native, true );
    this.CreateInstance( AchivementManager, true );

    //サウンド管理をクリエイト
    this.CreateInstance( SoundManager, true );
    //マップ管理をクリエイト
    this.CreateInstance( MapManager, true );
    //GUI管理をクリエイト
    this.CreateInstance( GUIManager, true );
    //シーン管理をクリエイト
    this.CreateInstance( SceneManager, true );
    //商品管理をクリエイト
    this.CreateInstance( Products, true );

    //認証中でなければ
    if ( AchievementManager.IsAuthorized() == false ) {
      //認証
      AchievementManager.Authenticate();
    }
  }

  /// <summary>
  /// 開始
  /// </summary>
  private void Start()
  {
    SceneManager.RequestScene( Game.Scene.TITLE, true );
  }

  /// <summary>
  /// 更新
  /// </summary>
  private void Update()
  {
    // global:: picks the SceneManager type instead of this class's field of the same name. While a
    // scene is changing, Escape is ignored.
    if ( global::SceneManager.IsChangeScene() ) {
      return;
    }
    if ( Input.GetKeyDown( KeyCode.Escape ) ) {
      //終了ダイアログを生成
      global::GUIManager.BootQuitDialog();
    }
  }
}
