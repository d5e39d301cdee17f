/*
 * Runs one battle through a single static instance that Initialize creates on its own GameObject
 * and Terminate destroys. Prepare loads the tutorial, the menu, both gates, the player and the
 * unlocked gadgets over several frames. Begin then creates the cost and stage controllers and
 * starts the fight. Update watches for victory or defeat and calls Settled, which ends the battle
 * and opens the result menu. Finish tears the objects down, again one step per frame. The static
 * getters return null or false when no instance exists.
 */
using System.Collections;
using UnityEngine;

public class BattleManager : MonoBehaviour {
	public const float POSITION_X_MIN = -27f;
	public const float POSITION_X_MAX = 25f;

	private const string OBJECT_NAME = "BattleManager";

	/// <summary>
	/// Single active instance, replaced by every call to Initialize.
	/// </summary>
	private static BattleManager sInstance = null;		// バトルマネージャインスタンス
	/// <summary>
	/// Static so the result stays readable after the instance is gone.
	/// </summary>
	private static bool sIsVictory;		// バトルの勝敗フラグ

	private Menu_Battle mBattleMenu;				// バトルメニュー
	private PlayerController mPlayer;				// プレーヤー
	private Gate_Party mPartyGate;				// パーティ側拠点
	private Gate_Enemy mEnemyGate;				// 敵側拠点
	private CostController mCostController;
	private StageController mStageController;
	private BattleTutorial mTutorial;
	private bool mIsBattle;						// バトル管理
	private bool mIsPause;						// ポーズ制御
	private bool mIsPartyAlert;

	// 生成
	public static void Initialize() {
		// オブジェクトを作ってアタッチ
		sInstance = new GameObject().AddComponent<BattleManager>();
		sInstance.name = OBJECT_NAME;
	}

	// 解放
	public static void Terminate() {
		// オブジェクトごと破棄
		Destroy( sInstance.gameObject );
		sInstance = null;
	}

	public static BattleManager GetInstance() {
		return sInstance;
	}

	public static bool IsVictory() {
		return sIsVictory;
	}

	public static Menu_Battle GetBattleMenu() {
		return ( sInstance != null ? sInstance.mBattleMenu : null );
	}

	public static PlayerController GetPlayer() {
		return ( sInstance != null ) ? sInstance.mPlayer : null;
	}

	public static Gate_Party GetPartyGate() {
		return ( sInstance != null ) ? sInstance.mPartyGate : null;
	}

	public static Gate_Enemy GetEnemyGate() {
		return ( sInstance != null ) ? sInstance.mEnemyGate : null;
	}

	public static CostController GetCostController() {
		return ( sInstance != null ? sInstance.mCostController : null );
	}

	public static StageController GetStageController() {
		return ( sInstance != null ? sInstance.mStageController : null );
	}

	public static bool IsBattle() {
		return ( sInstance != null ) ? sInstance.mIsBattle : false;
	}

	/// <summary>
	/// Components poll this each frame to halt their own updates.
	/// </summary>
	public static bool IsPause() {
		return ( sInstance != null ) ? sInstance.mIsPause : false;
	}

	public static bool IsTutorial() {
		return ( sInstance != null && sInstance.mTutorial != null );
	}

	public static bool IsPartyAlert() {
		return ( sInstance != null ) ? sInstance.mIsPartyAlert : false;
	}
	
	// ポーズ
	public static void Pause() {
		// 既にポーズなら何もしない
		if( IsPause() ) return;
		
		// ブロードキャスト
		SceneManager.Broadcast( "SetPause", true );
		// The flag is set after the broadcast, and timeScale 0 also stops deltaTime-based counters
		// such as the achievement timer.
		sInstance.mIsPause = true;	// 明示的に代入
		Time.timeScale = 0f;
	}
	
	// 再スタート
	public static void Resume() {
		// 既にポーズ解除された状態では何もしない
		if( ! IsPause() ) return;
		
		// ブロードキャスト
		SceneManager.Broadcast( "SetPause", false );
		sInstance.mIsPause = false;	// 明示的に代入
		// Resume returns early when no instance exists or the battle is not paused.
		Time.timeScale = 1f;
	}

	// リトライ
	public static void Restart() {
		// Resume runs first so timeScale is back to 1 before the next scene is requested.
		Resume ();
		SceneManager.RequestScene( Game.Scene.BATTLE, true );
	}

	// バトル終了後にメインに戻る
	public static void Exit() {
		Resume();
		SceneManager.RequestScene( Game.Scene.MAIN_MENU, false );
	}

	// 結果画面
	public static void Settled( bool iIsVictory ) {
		if( iIsVictory )
		{
			// With 5 stages, clearing index 4 or higher sets the all-clear flag.
			if( Stages.GetCurrentIndex() >= Stages.GetStageCount() - 1 ) Stages.SetAllStageClear( true );
			if( Stages.GetCurrentStage().GetID() == 999 ) Stages.SetSpecialStageClear( true );
		}

		// Clearing mIsBattle stops Update from checking again, so each battle settles only once.
		GetInstance().mIsBattle = false;
		sIsVictory = iIsVictory;
		Resume();
		
		// 結果画面表示
		GUIManager.BootChildMenu( GetInstance().mBattleMenu, "Menu_Result" );
	}

	/// <summary>
	/// The returned coroutine can be yielded on, so callers can wait for loading to finish before
	/// calling Begin.
	/// </summary>
	public YieldInstruction Prepare() {
		return StartCoroutine( PrepareProcess() );
	}

	public YieldInstruction Finish() {
		return StartCoroutine( TerminateProcess() );
	}

	public void Begin() {
		// The party alert is turned on only after the tutorial has finished and while the stage
		// index is below 6.
		if( BattleTutorial.IsFinish() && Stages.GetCurrentIndex() < 6 ) mIsPartyAlert = true;

		Transform aResource_Cost = (Transform)Resources.Load( "Objects/CostController", typeof( Transform ) );
		mCostController = SceneManager.Instantiate( aResource_Cost ).GetComponent<CostController>();
		aResource_Cost = null;
		GameObject aStageObject = new GameObject();
		aStageObject.name = "StageController";
		aStageObject.transform.parent = SceneManager.GetSceneRoot();
		mStageController = aStageObject.AddComponent<StageController>();
		DropItems.Initialize();

		// Relies on PrepareProcess having already set mBattleMenu.
		mBattleMenu.UpdateStatus();
		sIsVictory = false;
		mIsBattle = true;

		SoundManager.Play( SE.BATTLE_START );
		GUIManager.CreateUI( "UI_BattleStart" );

		Stage aStage = Stages.GetCurrentStage();
		mStageController.Setup( aStage );

		if( IsTutorial() ) mTutorial.Boot();
	}

	private void Awake() {
		mBattleMenu = null;
		mPlayer = null;
		mPartyGate = null;
		mEnemyGate = null;
		mCostController = null;
		mStageController = null;
		mTutorial = null;
		mIsBattle = false;
		mIsPause = false;
		mIsPartyAlert = false;
	}

	// Update is called once per frame
	private void Update () {
		// Checks are skipped during scene changes, before Begin, after settlement, while paused
		// and in battle debug mode.
		if( SceneManager.IsChangeScene() ) return;
		if( mStageController == null ) return;
		if( ! IsBattle() ) return;
		if( IsPause() ) return;
		if( GameDebug.IsBattleDebug() ) return;

		// Victory needs the stage to be finished and no enemies left.
		if( mStageController.IsFinish() && UnitManager.GetClassCount( UnitClass.ENEMY ) == 0 )
		{
			Settled( true );
		}
		else if( mPlayer.IsDead() )
		{
			// Defeat waits for the death animation to stop before the result appears.
			if( ! mPlayer.GetAnimation().isPlaying )
			{
				Settled( false );
			}
		}
		else if( mPartyGate.IsDead() && ( ! mPartyGate.GetAnimation().isPlaying ) )
		{
			Settled( false );
		}

	}

	private IEnumerator PrepareProcess() {
		// The tutorial is loaded only outside special mode, and only while it is unfinished or the
		// guide message is on.
		if( ! Game.IsSpecialMode() )
		{
			if( ! BattleTutorial.IsFinish() || BattleTutorial.IsGuideMessage() )
			{
				Transform aResource_Tutorial = PrepareResource( "Objects/BattleTutorial" );
				// Each yield spreads the loading and instantiating across frames.
				yield return null;
				mTutorial = PrepareInstance<BattleTutorial>( aResource_Tutorial );
				yield return null;
			}
		}
		mBattleMenu = GUIManager.PreLoadMenu<Menu_Battle>( "Menu_Battle" );
		yield return null;
		GUIManager.BootMenu( gameObject, "Menu_Battle" );
		yield return null;

		Transform aResource_PartyGate = PrepareResource( "Objects/Gate_Party" );
		yield return null;
		Transform aResource_EnemyGate = PrepareResource( "Objects/Gate_Enemy" );
		yield return null;
		Transform aResource_Player = PrepareResource( "Objects/Player" );
		yield return null;

		mPartyGate = PrepareInstance<Gate_Party>( aResource_PartyGate );
		mPartyGate.Setup();
		yield return null;
		mEnemyGate = PrepareInstance<Gate_Enemy>( aResource_EnemyGate );
		mEnemyGate.Setup();
		yield return null;
		mPlayer = PrepareInstance<PlayerController>( aResource_Player );
		mPlayer.Setup();
		yield return null;

		aResource_PartyGate = null;
		aResource_EnemyGate = null;
		aResource_Player = null;

		// Gadget IDs 2 to 4 are generated only when no tutorial is running, and the tutorial
		// prepares the battle instead.
		if( IsTutorial() )
		{
			yield return mTutorial.Prepare();
		}
		else
		{
			yield return StartCoroutine( GenerateGadget( 2 ) );
			yield return StartCoroutine( GenerateGadget( 3 ) );
			yield return StartCoroutine( GenerateGadget( 4 ) );
		}
		// Runs last, after all prefab references here have been dropped.
		yield return Resources.UnloadUnusedAssets();
	}

	private IEnumerator GenerateGadget( int iGadgetID ) {
		Gadget aGadget = Gadgets.GetGadget( iGadgetID );
		
		// A missing or locked gadget produces nothing.
		if( aGadget != null && aGadget.IsUnlocked() )
		{
			Transform aResource = PrepareResource( Gadgets.GetResourcePath( aGadget.ID ) );
			yield return null;
			GadgetController aController = PrepareInstance<GadgetController>( aResource );
			yield return null;
			aController.Setup( aGadget );
			aResource = null;
		}
	}

	/// <summary>
	/// Objects are destroyed one per frame, and the menus are destroyed last.
	/// </summary>
	private IEnumerator TerminateProcess() {
		if( IsTutorial() )
		{
			TerminateInstance( ref mTutorial );
			yield return null;
		}

		mBattleMenu.Terminate();
		mBattleMenu = null;
		yield return null;
		TerminateInstance( ref mPartyGate );
		yield return null;
		TerminateInstance( ref mEnemyGate );
		yield return null;
		TerminateInstance( ref mPlayer );
		yield return null;
		GUIManager.DestroyMenus();
		yield return null;
	}

	private Transform PrepareResource( string iResourcePath ) {
		return (Transform)Resources.Load( iResourcePath, typeof( Transform ) );
	}

	private T_TYPE PrepareInstance<T_TYPE>( Transform iResource ) where T_TYPE : Component
	{
		// The copy is placed at the prefab's local position and rotation; the result is null when
		// the component T_TYPE is missing.
		Transform aTransform = SceneManager.Instantiate( iResource, iResource.localPosition, iResource.localRotation );
		iResource = null;

		return aTransform.GetComponent<T_TYPE>();
	}

	private void TerminateInstance<T_TYPE>( ref T_TYPE iInstance ) where T_TYPE : Component {
		// The cast makes the comparison use Unity's object equality, which also treats destroyed
		// components as null; a plain generic comparison would only check the reference.
		if( (Component)iInstance == null )
			return;
		
		Destroy( iInstance.gameObject );
		// Because the parameter is passed by ref, the caller's field is cleared too.
		iInstance = null;
	}
}
