/*
 * Holds the game-wide state that other components read and write directly across scene loads:
 * per-player values, camera data, the current mission's parameters, katamari sizes, timers and
 * many switch flags. Awake runs the one-time setup once per instance. It picks the language from
 * Steam, loads the localisation tables and the per-mission mono byte files, and finds shaders and
 * layers. Callers set playMission, or let SetRandomMission choose one for versus play, and then
 * call LoadMissionData, which copies that mission's table row into fields and skips the copy when
 * the same mission is already loaded. GetTvMaterial and ReleaseTvMaterial manage one owned TV
 * material instance, and SetNiceShader uses it while swapping a prop hierarchy's materials for the
 * collection display.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Rewired;
using MyGame;

/// <summary>
/// Most array fields sized 2 hold one value per player slot, index 0 for the first player and 1 for
/// the second.
/// </summary>
public class GlobalWork : SingletonMonoBehaviour<GlobalWork> {
	public RenderTexture[] renderTexture;
	public DefineEnum.LANGUAGE language;
	public bool isInit1st;
	public MyGame.VibrationData vibrationData;
	public Vector3 gameCameraPosition;
	public Quaternion gameCameraRotate;
	public Vector3 gameCameraScale;
	public string[] changeSceneList;
	public Player[] player = new Player[2];
	/// <summary>
	/// Awake overwrites these defaults with 1 for slot 0 and 2 for slot 1.
	/// </summary>
	public int[] selectCharacter = new int[2];
	/// <summary>
	/// Jagged array of 39 slots indexed by the mission file number 1 to 38 filled in
	/// gYm_Game1stInit; slot 0 is never filled, and a slot stays null when its asset could not be
	/// loaded.
	/// </summary>
	public byte[][] monoData;
	public GameObject[] objSceneTop;
	public GameObject[] objStage;
	public GameObject objHUDTarget;
	public GameObject objHUDTarget2;
	public GameObject objHUDTarget3;
	public GameObject objHUDSpecial;
	public UnityEngine.UI.Text[] textTimeTarget;
	public Camera camUI;
	public Camera camUITop;
	public Camera[] camGame = new Camera[2];
	public Vector3[] camPosition = new Vector3[2];
	public RenderTexture texCapture;
	public RenderTexture texRender;
	public GameObject objMessage;
	public Entity_king_text localKingText;
	public Entity_mononame monoName;
	public Entity_twinsname twinsName;
	public Entity_person personName;
	public MonoRadius monoRadius;
	public PauseMenu pauseMenu;
	public HUDManager manHUD;
	public FeedbackEffect feedBackEffect;
	public GameManager manGame;
	public AttachableProp[] monoCtrlIndex;
	public int[] u8SwPersonalMsgComplete;
	public int[] u16GroupMsgComboCount;
	public int[] s16GroupMsgTimer;
	public int[] gNk_MonoCommentGroupBuf;
	public int[] u8SwGroupComboComplete;
	public int[] oujiViewMode = new int[2];
	public int[] oujiFaceMode = new int[2];
	public int[] alermMode = new int[2];
	public int[] alermType = new int[2];
	public int[] hitWater = new int[2];
	public float[] playerCameraDistance = new float[2];
	public int[] u8Entry = new int[2];
	public Dictionary<int, int> dicCategoryMonoID;
	public List<Dictionary<int, int>> dicCollectedProps;
	public AttachableProp[] listProp;
	public bool[] activeProp;
	public List<AttachableProp> listReserveMono;
	public int playerLayer;
	public int defaultLayer;
	public int su8SwTelop;
	public float screenWhite;
	public float oldScreenWhite;
	public bool enableEndingGame;
	public bool isDebugPauseMono;
	public int countPauseMono;
	public Dictionary<int, int> dicCollectedCategory;
	public Dictionary<string, Material> dicPropMaterial;
	/// <summary>
	/// The default of loadMission differs from playMission, so the first LoadMissionData call
	/// always copies a table row.
	/// </summary>
	public DefineEnum.GAMEINFO_MIS playMission = DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_06;
	public DefineEnum.GAMEINFO_MIS loadMission = DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_MAX;
	public int playArea;
	public AssetBundle assetNiceCollection;
	public AssetBundle assetPatchMono;
	public string stageID;
	public string areaID;
	public float f32ClearDiameter;
	public float f32StartDiameter;
	public float f32MaxDiameter;
	public int startAreaNo;
	public int areaNum;
	public int u16ClearCheckCount;
	/// <summary>
	/// The sizes of these arrays match the fixed loop counts in LoadMissionData (4, 8, 5, 11 and
	/// 10), so changing one means changing both.
	/// </summary>
	public float[] ratingDiameter = new float[4];
	public float[] changeArea = new float[8];
	public string msgMissionStart;
	public string msgMissionFinish;
	public string[] msgMissionArrive = new string[2];
	public string[] msgMissionUnder = new string[5];
	public string[] msgAreaChange = new string[4];
	public string[] missionPropSceneName = new string[5];
	public string msgMissionKadai;
	public string[] msgMissionPropCatchA = new string[10];
	public string[] msgMissionPropCatchB = new string[10];
	public string[] msgMissionResult = new string[11];
	public int missionItemNo;
	public float missionMeteorTime;
	public float missionShaderFarRange;
	public float fSpeedMulRatioFx;
	public float fSpeedMulRatioBx;
	public float fSpeedMulRatioSx;
	public float fSpeedMulRatioDx;
	public float fAccelMulRatioFx;
	public float fAccelMulRatioBx;
	public float fAccelMulRatioSx;
	public float fAccelMulRatioDx;
	/// <summary>
	/// These tuning values and fRotMul and cameraDelay below are filled once in LoadMissionData
	/// from row 0 of the mission table, taken from its FOCUS_DISTANCE, APERTURE, FOCAL_LENGTH and
	/// CAMERA_FOV columns.
	/// </summary>
	public float fSpeedMulRatioF;
	public float fSpeedMulRatioB;
	public float fSpeedMulRatioS;
	public float fSpeedMulRatioD;
	public float fAccelMulRatioF;
	public float fAccelMulRatioB;
	public float fAccelMulRatioS;
	public float fAccelMulRatioD;
	public float fRotMul;
	public float cameraDelayX;
	public float cameraDelayY;
	public float cameraDelayZ;
	public int stageNo;
	public Material matTV;
	public float[] katamariRadius = new float[2];
	public float[] katamariRadiusStart = new float[2];
	public float[] katamariRadiusTargetPercent = new float[2];
	public int[] katamariDiameterInt = new int[2];
	public float[] katamariDiameter = new float[2];
	public float[] katamariVolume = new float[2];
	public int[] u8SwTaskMode = new int[2];
	public float[] karamariCameraDistance = new float[2];
	public int s32RemainTime;
	public int s32StartRemainTime;
	public float f32RemainTimeRatio;
	public float sf32CompareCount;
	public int su16CompareIdx;
	public int u32CurrentClearSize;
	public int u32CurrentCatchCount;
	public float f32SeparateRatio;
	/// <summary>
	/// Read position in the fixed sequence used by SetRandomMission; it wraps back to 0 after 25
	/// picks.
	/// </summary>
	public int su8TblNo;
	public int u8SwTgtTimeAct2;
	public float f32TgtTimeAlpha;
	public int s16TgtTimeWait;
	public float f32TgtTimeScale;
	public Vector2 sTgtTimePosi;
	public Vector2 sTgtTimeTarget;
	public float f32TgtTimeWidth;
	public int su8VsTimeType;
	public bool isOujiCameraShowing;
	public bool isInitGameState;
	public GameObject[] objVsMsgArrow;
	public Animator[] animVsScale;
	public GameObject objVsMsgArrowResult;
	public GameObject objVsContinue;
	public DefineEnum.GAMEINFO_MODE u8GameInfoMode;
	public DefineEnum.GAMEINFO_RESULT u8GameInfoResult;
	public DefineEnum.GI_DEST u8Destination;
	public DefineEnum.GI_CLEVEL u8CurrentClearLevel;
	public DefineEnum.GI_GMODE u8GameMode;
	public DefineEnum.GI_GAMETYPE u8GameType;
	public DefineEnum.GI_NEXT u8NextType;
	public DefineEnum.GAMEINFO_STATE u8State;
	public DefineEnum.GAMEINFO_CLEAR u8ClearStatus;
	public DefineEnum.GAMEINFO_CLEAR u8ClearCheckStatus;
	public DefineEnum.GAMEINFO_SEP u8SeparateType;
	public DefineEnum.GAMEINFO_CLEAR su32TypeE_ClearType;
	public int u8SwPlay;
	public int u8SwPlayDemo;
	public int u8SwFreeze;
	public int u8Player;
	public int u32CurrentArriveTime;
	public int u32GameTime;
	public int u8SwGameCancel;
	public int u16CatchCountB;
	public int u8SwReduceTime;
	public int u8SwGameOn;
	public int u8SwMapChange;
	public int u8SwSubTaskClr;
	public int su8SwBackDisp;
	public int u8SwOnGame;
	public int u8SwClearSize;
	public int u8SwClear;
	public int u8SwSystemDisable;
	public int su8MsgWarning;
	public int u8SwMainTaskClr;
	public int u8SwMainTaskStop;
	public int u8SwFallenStar;
	public int s8GetItemId;
	public int gNk_ConstellationMonoLocCount;
	public float checkHoleDistance;
	public int[] u16GetCount = new int[2];
	public int ss8ScaleUpCount;
	public int u8Pause;
	public int u8PauseEntryPlayer;
	public int u8PauseType;
	public int u8SwPauseDisable;
	public int su8Req;
	public int su8StoreFlag;
	public int u8SwCrumble;
	public int u8SwPauseOuji;
	public int su8SwMapChange;
	public int su8LoadEnd;
	public int su8Retry;
	public int s8VsMonoType;
	public int u8SwDisp;
	public int u8SwTargetTimeNum;
	public Vector3 sWhirlpoolPosi;
	public float f32Game2dAlpha;
	public int numHoleProps;
	public int farFadeNum;
	/// <summary>
	/// Owned instance created by GetTvMaterial and destroyed by ReleaseTvMaterial;
	/// isActiveTvMaterial follows whether one has been handed out.
	/// </summary>
	private Material tvMaterial;
	public bool isActiveTvMaterial;
	/// <summary>
	/// These arrays are sized MONO_IDX_MAX+1 in gYm_Game1stInit, so MONO_IDX_MAX itself is a valid
	/// index.
	/// </summary>
	public bool[] u8Regist;
	public float[] monoVolume;
	public GameObject[] objMono;
	public string[] strNameMono;
	public string[] strNameTwins;
	public string[] strNamePerson;
	public string[] strNameCategory;
	public string[] strMonoMotion1;
	public string[] strMonoMotion2;
	public int[] u8SwReduceMsg;
	public Entity_mission missionData;
	public Entity_mission.Param mission;
	public Entity_stage stageData;
	public Entity_aoignore aoignoreData;
	public int[] moveType = new int[2];
	public bool[] isVibration = new bool[2];
	public int[] conboEffectCount = new int[8];
	public bool isClimbWall;
	/// <summary>
	/// Fixed ID lists set at construction; nothing in this class changes them.
	/// </summary>
	public List<int> bearTypes = new List<int> { 1242, 468, 469, 470, 471, 472, 730, 1002, 877, 1115 };
	public List<int> cowTypes = new List<int> { 856, 486, 1358, 958, 487, 488, 646, 731, 882, 489, 490 };
	public List<int> monoIDs;
	public bool isGetClearMono;
	public SI_TUTORIAL siTutorial;
	public int u32MoonMaxSize;
	public int u32KataMaxSize;
	/// <summary>
	/// Awake fills all 44 entries, and LoadMissionData indexes the array with (int)playMission.
	/// </summary>
	public SI_MISSION[] siMission;
	public SI_GAME siGame;
	public GAME_VS sVs;
	public bool isStereo;
	public float bgmVolume;
	public float seVolume;
	/// <summary>
	/// Awake allocates these as 10 and 5 character buffers.
	/// </summary>
	public char[] saveYMD;
	public char[] saveTime;
	public int u8Sw1stMakikomi;
	public int u8Sw1stKuzure;
	public int u8Sw1stMvMonoSuccess;
	public int u8Sw1stMvMonoFailure;
	public int u8Sw1stRest;
	public int u8Sw1stWater;
	public int u8Sw1stPhoto;
	public Material matMonoTrail;
	public Shader shaderMonoHole;
	public Shader shaderNiceCollection;
	public Shader shaderNiceCollection2;
	public Shader shaderNiceCollectionMonoTransparent;
	public Shader shaderNiceCollectionMonoTransparentAdd;
	public Vector3 katamariPosition = Vector3.zero;
	public SystemSaveData systemSaveData;
	public int otStrID;
	public int otStrID_meteor;
	public bool isOujiGameOver;
	public int stepOujiGameOver;
	public int saveSlotIndex;
	public string selectedCategoryID;
	public bool visibleGuideMeteor;
	public GameObject[] objItoko;
	public bool isAppEnd;
	public bool canShootingMode;
	public string titleBarName = string.Empty;

	/// <summary>
	/// Easy and Motion take the implicit values 1 and 2.
	/// </summary>
	public enum eMoveType {
		Normal=0,
		Easy,
		Motion,
	}

	/// <summary>
	/// The isInit1st guard makes a repeated Awake on the same instance a no-op; the flag is set
	/// only after gYm_Game1stInit returns.
	/// </summary>
	public void Awake ()        //	ゲーム動作中に一回だけ起動
	{
		if (isInit1st)
			return;
		
		gYm_Game1stInit();
		isInit1st = true;

		systemSaveData = new SystemSaveData();
		bgmVolume = 1.0f;
		seVolume = 1.0f;
		saveSlotIndex = 1;
		saveYMD = new char[10];
		saveTime = new char[5];
		siGame = new SI_GAME();
		siTutorial = new SI_TUTORIAL();
		sVs = new GAME_VS();

		// English stays in effect when Steam is not initialized or reports a language not in the
		// switch.
		language = DefineEnum.LANGUAGE.ENGLISH;

		// Steam is queried only after its manager reports a successful start, since SteamApps
		// calls need an initialized client.
		if (SteamManager.Initialized)
		{
			switch (Steamworks.SteamApps.GetCurrentGameLanguage ())
			{
			case "japanese":
				language = DefineEnum.LANGUAGE.JAPANESE;
				break;
			case "french":
				language = DefineEnum.LANGUAGE.FRENCH;
				break;
			case "german":
				language = DefineEnum.LANGUAGE.GERMAN;
				break;
			case "italian":
				language = DefineEnum.LANGUAGE.ITALIAN;
				break;
			case "spanish":
				language = DefineEnum.LANGUAGE.SPANISH;
				break;
			case "tchinese":
				language = DefineEnum.LANGUAGE.ENGLISH;
				break;
			case "english":
				language = DefineEnum.LANGUAGE.ENGLISH;
				break;
			default:
				break;
			}
		}
		// Only Japanese gets the first title string; every other language gets the second one,
		// which is then pushed to the window title.
		if (language == DefineEnum.LANGUAGE.JAPANESE)
		{
			titleBarName = "Katamari Damacy Encore";
		}
		else
		{
			titleBarName = "Katamari Damacy Reroll";
		}
		QualitySetting.SetWindowTitle(titleBarName);
		// The InputController singleton must already exist here, because its language is set on
		// every first Awake.
		SingletonMonoBehaviour<InputController>.Instance.Language = language;

		// One SI_MISSION per mission value, so that siMission[(int)playMission] in LoadMissionData
		// has an entry.
		siMission = new SI_MISSION[44];
		for (int i=0; i<siMission.Length; i++)
			 siMission[i] = new SI_MISSION();

		// Shader.Find returns null for a shader name not included in the build, and these fields
		// would then hold null.
		matMonoTrail = new Material (Shader.Find ("Particles/Additive"));
		shaderMonoHole = Shader.Find("MonoHole");
		shaderNiceCollection = Shader.Find("NiceCollectionMono");
		shaderNiceCollection2 = Shader.Find("NiceCollectionMono2");
		shaderNiceCollectionMonoTransparent = Shader.Find("NiceCollectionMonoTransparent");
		shaderNiceCollectionMonoTransparentAdd = Shader.Find("NiceCollectionMonoTransparentAdd");

		// LayerMask.NameToLayer gives -1 when the named layer is not defined in the project
		// settings.
		playerLayer = LayerMask.NameToLayer("PlayerProp");
		defaultLayer = LayerMask.NameToLayer ("Prop");

		vibrationData = new MyGame.VibrationData(Resources.Load<TextAsset>("SampleVibData.bnvib").bytes);

		selectCharacter[0] = 1;
		selectCharacter[1] = 2;

		countPauseMono = 0;
		isDebugPauseMono = false;
	}

	/// <summary>
	/// The instance is created lazily and then reused: a later call without isForce returns the
	/// existing material even when matName names a different resource. For example, after a call
	/// with "TVMaterialCollection", a call with "TVMaterialCollectionSoccer" returns the first
	/// material.
	/// </summary>
	public Material GetTvMaterial(string matName = "TVMaterial", bool isForce = false) {
		if (tvMaterial == null || isForce) {
			// The old instance is destroyed before the reference is replaced, so a forced reload
			// does not leave an orphaned material.
			ReleaseTvMaterial ();
			// A copy is made so that changes made through this instance do not alter the asset
			// loaded from Resources.
			tvMaterial = new Material(Resources.Load (matName) as Material);
		}

		isActiveTvMaterial = true;
		return tvMaterial;
	}

	/// <summary>
	/// Unity's bool conversion on Object treats a destroyed material as false, so a second release
	/// call skips the destroy and only clears the flag.
	/// </summary>
	public void ReleaseTvMaterial() {
		if (tvMaterial) {
			Material.DestroyImmediate (tvMaterial);
			tvMaterial = null;
		}
		isActiveTvMaterial = false;
	}


	/// <summary>
	/// Runs once from Awake. It loads the data tables and per-mission byte files and sizes the
	/// arrays indexed by mono ID.
	/// </summary>
	private void gYm_Game1stInit()
	{
		f32Game2dAlpha = 1.0f;

		// The MAX value is a "nothing loaded" marker that LoadMissionData compares against
		// playMission.
		loadMission = DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_MAX;

		//	シーンを切り替えた時に消してほしくないオブジェクト一覧
		changeSceneList = new string[5] {
			"GameMain",
			"Select",
			"Opening",
			"Ending",
			"GameOver",
		};
		

		localKingText = Resources.Load<Entity_king_text>("Localisation/king_text");
        monoName = Resources.Load<Entity_mononame>("mononame");
		twinsName = Resources.Load<Entity_twinsname>("twinsname");
		personName = Resources.Load<Entity_person>("personname");
		monoRadius = Resources.Load<MonoRadius>("monoRadius");
		textTimeTarget = new UnityEngine.UI.Text[2];


		u8Regist = new bool[Define.MONO_IDX_MAX+1];
		monoVolume = new float[Define.MONO_IDX_MAX+1];
		objMono = new GameObject[Define.MONO_IDX_MAX+1];

		strMonoMotion1 = new string[Define.MONO_IDX_MAX+1];
		strMonoMotion2 = new string[Define.MONO_IDX_MAX+1];

		
		// The bundle simulator must be initialized before the LoadAsset calls in the loop below.
		AssetBundleSimulator.Instance.Init ();

		// 39 slots so that index 38 is valid; the loop starts at 1, leaving slot 0 empty.
		monoData = new byte[39][];
		for ( int i = 1; i <= 38; i++ )
		{
			string assetname = string.Empty;
			// Names come from the file number. For example, 5 gives "M_05", 12 gives "M_12" and 30
			// gives "M_30", while 31 gives "V_00" and 38 gives "V_07", and 28 and 29 use fixed
			// names.
			switch (i)
			{
				case 29:
					assetname = "M_ENDING";
					break;
				case 28:
					assetname = "M_TUTO";
					break;
				case 31:
				case 32:
				case 33:
				case 34:
				case 35:
				case 36:
				case 37:
				case 38:
					assetname = "V_0" + (i-31);
					break;
				default:
					assetname = "M_" + (i < 10 ? "0" : string.Empty) + i;
					break;
			}
			var filename = assetname + ".mono";
			TextAsset asset = AssetBundleSimulator.Instance.LoadAsset<TextAsset> ("mission", filename);
			// A missing asset is skipped and not treated as an error, so that slot stays null.
			if ( asset == null )
				continue;

			monoData[i] = asset.bytes;
		}
	}

	/// <summary>
	/// Changes playMission only when a versus mission value from VS_00 to VS_07 is current; any
	/// other mission is left as it is.
	/// </summary>
	public void SetRandomMission()
	{
		if( playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_VS_00 ||
		    playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_VS_01 ||
		    playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_VS_02 ||
		    playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_VS_03 ||
		    playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_VS_04 ||
		    playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_VS_05 ||
		    playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_VS_06 ||
		    playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_VS_07)
		{
			// Each block of five entries holds 0 to 4 once, so five calls in a row, starting at a
			// multiple of five, give five different missions.
			int[] ms = {
				3,0,4,1,2,
				4,0,2,3,1,
				1,4,3,0,2,
				4,3,0,2,1,
				0,3,2,4,1 };
			// Trace: with su8TblNo 0, ms[0] is 3, so playMission becomes mission value 34 and the
			// cursor moves to 1; after entry 24 the cursor returns to 0.
			playMission = (DefineEnum.GAMEINFO_MIS)(31+ms[su8TblNo]);
			su8TblNo++;
			if(su8TblNo >= ms.Length) su8TblNo = 0;
		}
	}

	/// <summary>
	/// Per-play values are reset on every call, but the table copy below runs only when playMission
	/// differs from the last loaded mission.
	/// </summary>
	public void LoadMissionData()
	{
		u16CatchCountB = 0;
		su32TypeE_ClearType = DefineEnum.GAMEINFO_CLEAR.GAMEINFO_CLEAR_PLAY;
		if(loadMission != playMission)
		{

			loadMission = playMission;

            isActiveTvMaterial = false;

			// The patch bundle, the stage and aoignore tables and the mission table are each
			// fetched once and kept for later calls.
			if (assetPatchMono == null) {
				assetPatchMono = AssetBundleSimulator.Instance.GetAssetBundle("patchmono");
			}

			if ( stageData == null )
			{
				stageData = Resources.Load<Entity_stage>( "stage" ); //Entity_stageに記載の情報を変数stageDataに代入
			}
			if ( aoignoreData == null )
			{
				aoignoreData = Resources.Load<Entity_aoignore>( "stageaoignore" );
			}
			// Row 0 of the mission table is read only on the first load and holds the movement and
			// camera tuning values, not a playable mission.
			if( missionData == null )
			{
				missionData = Resources.Load<Entity_mission>( "mission" );
				mission = missionData.GetMissionParam(0);
				fSpeedMulRatioF=mission.FOCUS_DISTANCE[0];
				fSpeedMulRatioB=mission.APERTURE[0];
				fSpeedMulRatioS=mission.FOCAL_LENGTH[0];
				fSpeedMulRatioD=mission.CAMERA_FOV[0];
				fAccelMulRatioF=mission.FOCUS_DISTANCE[1];
				fAccelMulRatioB=mission.APERTURE[1];
				fAccelMulRatioS=mission.FOCAL_LENGTH[1];
				fAccelMulRatioD=mission.CAMERA_FOV[1];
				fRotMul=mission.FOCUS_DISTANCE[2];
				cameraDelayX=mission.APERTURE[2];
				cameraDelayY=mission.FOCAL_LENGTH[2];
				cameraDelayZ=mission.CAMERA_FOV[2];
			}
			// The mission enum value is used directly as the row index into the mission table.
			int iMissionNo = (int)playMission;
			//	ミッション前

			mission = missionData.GetMissionParam( iMissionNo );	
			stageID = mission.STAGE_ID;
			areaID = mission.AREA_ID;
			// A row with an empty CLEAR_DIAMETER skips these five fields, so they keep the values
			// of the mission loaded before it.
			if ( mission.CLEAR_DIAMETER.Equals( string.Empty ) == false )
			{
				// InvariantCulture makes text such as "1.5" parse with a dot decimal separator,
				// whatever the system locale is.
				f32ClearDiameter = float.Parse( mission.CLEAR_DIAMETER, CultureInfo.InvariantCulture );
				f32StartDiameter = float.Parse( mission.START_DIAMETER, CultureInfo.InvariantCulture );
				f32MaxDiameter = float.Parse( mission.MAX_DIAMETER, CultureInfo.InvariantCulture );
				u16ClearCheckCount = int.Parse( mission.CLEAR_CHECK );
				areaNum = int.Parse( mission.AREA_NUM );
			}
			
			msgMissionStart = mission.START_MESSAGE;
			msgMissionFinish = mission.FINISH_MESSAGE;
			msgMissionArrive[0] = mission.ARRIVE;
			msgMissionArrive[1] = mission.ARRIVE_NEW;
			
			// These three columns are parsed for every mission, so each needs numeric text;
			// int.Parse and float.Parse throw FormatException on anything else, including empty
			// text.
			startAreaNo = int.Parse( mission.START_STAGE );
			missionItemNo = int.Parse(mission.ITEM);
			missionMeteorTime = float.Parse( mission.METEOR, CultureInfo.InvariantCulture );

			msgMissionUnder[0] = mission.UNDER_MESSAGE1;
			msgMissionUnder[1] = mission.UNDER_MESSAGE2;
			msgMissionUnder[2] = mission.UNDER_MESSAGE3;
			msgMissionUnder[3] = mission.UNDER_MESSAGE4;
			msgMissionUnder[4] = mission.UNDER_MESSAGE5;
			msgAreaChange[0] = mission.AREA_CHANGE1;
			msgAreaChange[1] = mission.AREA_CHANGE2;
			msgAreaChange[2] = mission.AREA_CHANGE3;
			msgAreaChange[3] = mission.AREA_CHANGE4;

			// A CLEAR_TYPE letter outside the listed cases leaves u8GameType unchanged from the
			// previous mission.
			var clearType = mission.CLEAR_TYPE;
			switch (clearType)
			{
				case "N":
					u8GameType = DefineEnum.GI_GAMETYPE.GI_GAMETYPE_N;
					break;
				case "A":
					u8GameType = DefineEnum.GI_GAMETYPE.GI_GAMETYPE_A;
					break;
				case "B":
					u8GameType = DefineEnum.GI_GAMETYPE.GI_GAMETYPE_B;
					break;
				case "C":
					u8GameType = DefineEnum.GI_GAMETYPE.GI_GAMETYPE_C;
					break;
				case "D":
					u8GameType = DefineEnum.GI_GAMETYPE.GI_GAMETYPE_D;
					break;
				case "E":
					u8GameType = DefineEnum.GI_GAMETYPE.GI_GAMETYPE_E;
					break;
				case "F":
					u8GameType = DefineEnum.GI_GAMETYPE.GI_GAMETYPE_F;
					break;
				case "S":
					u8GameType = DefineEnum.GI_GAMETYPE.GI_GAMETYPE_S;
					break;				
				case "X":
					u8GameType = DefineEnum.GI_GAMETYPE.GI_GAMETYPE_X;
					break;		
				default:
					break;
			}

			// The fixed counts assume the row's arrays have at least 4, 8, 5, 11 and 10 entries;
			// shorter arrays would throw IndexOutOfRangeException.
			for ( int i = 0; i < 4; i++ )
			{
				ratingDiameter[i] = mission.RATING_DIAMETER[i];
			}
			for ( int i = 0; i < 8; i++ )
			{
				changeArea[i] = mission.AREA_CHANGE[i];;
			}
			for ( int i = 0; i < 5; i++ )
			{
				missionPropSceneName[i] = mission.PROP_SCENE_NAME[i];;
			}
			for ( int i = 0; i < 11; i++ )
			{
				msgMissionResult[i] = mission.RESULT[i];
			}
			for ( int i = 0; i < 10; i++ )
			{
				msgMissionPropCatchA[i] = mission.PROP_CATCH_A[i];
				msgMissionPropCatchB[i] = mission.PROP_CATCH_B[i];
			}
		}

		//ミッション開始準備
		InitObjMessage();
		// From the message setup above onward, the code runs on every call, even when the mission
		// row was cached. The pre text is chosen while the mission's u8SwPresent is 0.
		msgMissionKadai = ( siMission[(int)playMission].u8SwPresent == 0 ?
		                    mission.SEL_KADAI_PRE : mission.SEL_KADAI );

		// Only VS_00 to VS_04 switch to versus mode and turn on the second player's entry; the 1P
		// branch leaves u8Entry[1] as it was.
		if( playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_VS_00 ||
		    playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_VS_01 ||
		    playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_VS_02 ||
		    playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_VS_03 ||
		    playMission == DefineEnum.GAMEINFO_MIS.GAMEINFO_VS_04 )
		{
			u8GameInfoMode = DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_VS;
			u8Entry[1] = Define.ON;
		}
		else
		{
			u8GameInfoMode = DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_1P;
		}
	}
	
	

	/// <summary>
	/// Creates the message object once and keeps it across scene loads, without changing its active
	/// state.
	/// </summary>
	public void InitObjMessageSwitch() {
		if (objMessage == null) {
			objMessage = (GameObject)Instantiate (Resources.Load<GameObject> ("GameMessage"));
			DontDestroyOnLoad (objMessage);
		}
	}

	
	
	/// <summary>
	/// Same one-time creation as InitObjMessageSwitch, but the new object is also made active; an
	/// object that already exists is left untouched.
	/// </summary>
	public void InitObjMessage()
	{
		if (objMessage == null) {
			objMessage = (GameObject)Instantiate (Resources.Load<GameObject> ("GameMessage"));
			DontDestroyOnLoad (objMessage);
			objMessage.SetActive (true);
		}
	}
	/// <summary>
	/// Loads 24 objects in one call, each from a bundle and asset with the same name: index 0 uses
	/// "ouji01" and index 23 uses "ouji24". A failed load leaves that slot null.
	/// </summary>
	public void InitItoko()
	{
		if (objItoko == null) {
			objItoko = new GameObject[24];
			for(int i=0; i<objItoko.Length; i++){
				string holename = string.Format("ouji{0:D2}", i + 1);
				GameObject obj = AssetBundleSimulator.Instance.LoadAsset<GameObject> (holename, holename);
				objItoko [i] = obj;
			}
		}
	}
	/// <summary>
	/// Coroutine form of InitItoko that waits one frame after each load. Because objItoko is set
	/// before the loop, the array is non-null while still being filled, so InitItoko or another
	/// coroutine started meanwhile skips loading.
	/// </summary>
	public IEnumerator IEInitItoko() {
		if (objItoko == null) {
			objItoko = new GameObject[24];
			for(int i=0; i<objItoko.Length; i++){
				string holename = string.Format("ouji{0:D2}", i + 1);
				GameObject obj = AssetBundleSimulator.Instance.LoadAsset<GameObject> (holename, holename);
				objItoko [i] = obj;
				yield return null;
			}
		}
	}

	/// <summary>
	/// Walks every renderer under obj, including inactive ones. Particle renderers keep their
	/// materials, and the two TV renderers get the shared TV material. In other renderers,
	/// transparent or additive material slots get a copy with a transparent collection shader, and
	/// a few named materials get a copy using niceShader.
	/// </summary>
	public void SetNiceShader(GameObject obj, Shader niceShader) {
		int renderQue = 3000;

		var renderers = obj.GetComponentsInChildren<Renderer> (true);

		foreach (var rd in renderers) {
			if (rd == null)
				continue;

			var p = rd.gameObject.GetComponent<ParticleSystem> ();
			if (p != null) {
				// Only the particle object named "Ef_Light" is switched to hierarchy scaling and
				// unscaled time; all particle renderers skip the material swap.
				if (p.gameObject.name.Equals ("Ef_Light")) {
					var main = p.main;
					main.scalingMode = ParticleSystemScalingMode.Hierarchy;
					main.useUnscaledTime = true;
				}
				continue;
			} else {
				var name = rd.gameObject.name;

				if (name.StartsWith ("TV01_C_M_a")) {
					// Both TV names go through GetTvMaterial without isForce, so they share
					// whichever TV material instance was created first.
					matTV = GetTvMaterial ("TVMaterialCollection");
					rd.sharedMaterial = matTV;
					continue;
				} else if (name.StartsWith ("SOCCER0302_G_M")) {
					matTV = GetTvMaterial ("TVMaterialCollectionSoccer");
					rd.sharedMaterial = matTV;
					continue;
				}
			}

			if (rd.sharedMaterials == null)
				continue;

			// Renderer.sharedMaterials returns a copy of the array, so the edited array has to be
			// assigned back at the end for the renderer to change.
			Material[] newMaterials = new Material[rd.sharedMaterials.Length];
			for (int i = 0; i < rd.sharedMaterials.Length; i++) {
				// Each slot starts as the original material, so null and unmatched slots are
				// written back unchanged.
				var material = newMaterials [i] = rd.sharedMaterials [i];
				if (material == null) {
					continue;
				}

				int mode = 0; 
				if (material.HasProperty ("_Mode")) {
					mode = (int)material.GetFloat ("_Mode");
				}

				bool isAdditiveShader = false;
				if (material.shader.name.Equals ("CustomParticleAdd") ||
				    material.shader.name.StartsWith ("Particles/Additive")) {
					isAdditiveShader = true;
				}

				// A material counts as transparent when its _Mode value is 3, its shader name
				// contains "Transparent", or its shader is additive.
				if (mode == 3 || material.shader.name.IndexOf ("Transparent") != -1 || isAdditiveShader) {
					// 透明な部分を含んだマテリアル
					material = new Material (rd.sharedMaterials [i]);
					
					if (isAdditiveShader) {
						material.shader = shaderNiceCollectionMonoTransparentAdd;
					} else {
						material.shader = shaderNiceCollectionMonoTransparent;
					}
					
					// Depth writing is turned off only for additive materials whose shader has a
					// _ZWrite property.
					if (isAdditiveShader && material.HasProperty ("_ZWrite")) {
						material.SetFloat ("_ZWrite", 0);
					}
					
					if (material.name.IndexOf ("SEAJELLY01_C") != -1) {
						material.SetFloat ("_Cutoff", 0f);
					}

					renderQue += 1;
					
				} else if (material.name.IndexOf ("SEAJELLY01_C") != -1 || material.name.IndexOf ("MIX02_D") != -1 ||
				           material.name.IndexOf ("RAINBOW_G") != -1 || material.name.IndexOf ("OUJI") != -1) {
					material = new Material (rd.sharedMaterials [i]);
					material.shader = niceShader;
				}

				newMaterials [i] = material;
			}
			rd.sharedMaterials = newMaterials;
		}
	}
}
