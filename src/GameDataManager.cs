/*
 * Loads the game's data and holds its saved state for the whole run. One persistent instance sets
 * the ZDatabase encryption key in Awake and wipes PlayerPrefs on a fresh install. It then reads
 * the encrypted save strings into saveData, saveUnits and saveStages, and parses the CSV text
 * assets under Resources/CSV into the static table arrays. The static properties read or write one
 * encrypted PlayerPrefs value on every access, and Save packs the three save structures back into
 * comma- and newline-separated strings. An encrypted read that throws falls back to a default and
 * raises hasSaveDataError, so callers can see that some stored value could not be read.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using ZDatabase;

/// <summary>
/// Instance comes from SingletonMonoBehaviour. Awake keeps only the object that Instance returns,
/// so the static members here assume a single live copy.
/// </summary>
public class GameDataManager : SingletonMonoBehaviour<GameDataManager> {

	/// <summary>
	/// Its UTF-8 bytes are set as the ZDatabase key in Awake before any encrypted read, so every
	/// Enc read and write in this class works under this key.
	/// </summary>
	private static readonly string encKey = "ENCRYPTION_KEY_PLACEHOLDER";
	/// <summary>
	/// Written as 1 right after the first-run wipe. A stored 1 stops later launches from wiping
	/// again.
	/// </summary>
	public static readonly string INI_KEY = "InitiateKey";
	/// <summary>
	/// Set true by any readEnc wrapper that catches an exception. Nothing in this class sets it
	/// back to false.
	/// </summary>
	public static bool hasSaveDataError = false;
	/// <summary>
	/// The table arrays are filled by getCSVData and hold one element per CSV line, in file order.
	/// </summary>
	public static UnitData[] unitTable;
	public static EnemyUnitData[] enemyUnitTable;
	public static NameData[] nameTable;
	public static StageData[] stageTable;
	public static PhaseData[] phaseTable;
	public static EnemyData[] enemyTable;
	public static SpData[] spTable;
	public static SwData[] swTable;
	public static SwBombData[] swBombTable;
	public static SwHealData[] swHealTable;
	public static SwAtkUpData[] swAtkTable;
	public static SwDifUpData[] swDifTable;
	public static SwPlaneData[] swPlaneTable;
	public static ResultTxtData[] resultTxtTable;
	public static InfoTxtData[] infoTxtTable;
	public static FukidashiData[] fukidashiTable;
	public static EventTxtData[] eventTxtTable;
	public static OperatorData[] operatorTable;
	public static ClearData[] clearTable;
	public static BGObjImgData[] bgobjImgTable;
	public static BGObjeData[] bgobjTable;

	/// <summary>
	/// PlayerPrefs key names for the per-value properties below. Renaming one makes the old stored
	/// value invisible, and its property returns the default passed to its readEnc call.
	/// </summary>
	private static readonly string MUTE_KEY = "MuteKey";
	private static readonly string STAGE_ID_KEY = "stageIdKey";
	private static readonly string RESULT_ID_KEY = "resultIdKey";
	private static readonly string KILL_RATE_KEY = "killRateKey";
	private static readonly string SCORE_KEY = "scoreKey";
	private static readonly string GET_KAMAMESHI_KEY = "getKamameshiKey";
	private static readonly string GET_YAKIMANJU_KEY = "getYakimanjuKey";
	private static readonly string GET_DARUMA_KEY = "getDarumaKey";
	private static readonly string DAMAGED_SHIP_KEY = "damagedShipKey";
	private static readonly string MAIN_MENU_FLAG_KEY = "mainMenuFlagKey";
	private static readonly string RESULT_NUM_KEY = "resultNumKey";
	private static readonly string IS_NEW_STAGE_KEY = "isNewStageKey";
	private static readonly string ENDING_FLAG_KEY = "endingFlagKey";
	private static readonly string ALL_CLEAR_FLAG_KEY = "allClearFlagKey";
	private static readonly string REC_KEY = "recKey";
	private static readonly string HAS_REC_KEY = "hasRecKey";
	public static readonly int MAX_MONEY = 999999999;

	/// <summary>
	/// Besides the encrypted accessors, getEncSaveData and setEncSaveData read and write these
	/// three keys through PlayerPrefs directly.
	/// </summary>
	private static readonly string SAVE_PLAYER_KEY = "playerSaveKey";
	private static readonly string SAVE_UNIT_KEY = "unitSaveKey";
	private static readonly string SAVE_STAGE_KEY = "stageSaveKey";

	/// <summary>
	/// getSaveData replaces this object with a new one, so a reference taken before that call still
	/// points at the old instance.
	/// </summary>
	public static SaveData saveData = new SaveData();
	/// <summary>
	/// Null until getSaveData runs. Save walks both arrays, so it needs them set first.
	/// </summary>
	public static SaveUnit[] saveUnits;
	public static SaveStage[] saveStages;

	//Userデータ
	private static readonly string SYSTEM_UUID_KEY = "UuidSystemKey";
	private static readonly string SYSTEM_USERID_KEY = "UserIDSystemKey";
	private static readonly string SYSTEM_RELATIONCODE_KEY = "RelationCodeSystemKey";

	/// <summary>
	/// An empty string means not loaded yet. While a cache stays empty, its getter goes back to
	/// storage on every access.
	/// </summary>
	private static string _uuid = string.Empty;
	private static string _user_id = string.Empty;
	private static string _relation_code = string.Empty;

	/// <summary>
	/// Set only by checkGenuine, which Awake calls once at startup.
	/// </summary>
	public static bool genuine { get; private set; }

	/// <summary>
	/// The order matters. The DB key must be set before the INI_KEY read, and the wipe must come
	/// before initialRead, so a fresh install loads defaults rather than leftover values.
	/// </summary>
	public void Awake() {
		// A second copy, for example one in a scene that is loaded again, destroys itself and
		// returns before it touches any data.
		if (this != SingletonMonoBehaviour<GameDataManager>.Instance) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		// genuine is set before any save data is read. Nothing in Awake acts on the result.
		checkGenuine();
		// 暗号化キーを設定
		ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.ChangeDBKey ( Encoding.UTF8.GetBytes(encKey) );

		// An INI_KEY value of 0 (the default when the key is absent) is taken as a fresh install,
		// and every PlayerPrefs entry is wiped before the flag is set to 1. A key that cannot be
		// read wipes nothing: it raises hasSaveDataError, and the splash shows the notice.
		if( readEncInt( INI_KEY, 0 ) == 0 && !hasSaveDataError ){
            
            //データが初期状態なら初期化
			deleteAllData();
			//　初期化フラグをたてる
			ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( INI_KEY, 1 );
			//　確定
			PlayerPrefs.Save ();
		}

		// Runs after the key is set and any wipe is done, so every value it loads is decoded with
		// the current key.
		initialRead();

		// Switches to windowed mode at the display's current resolution. The third argument,
		// false, means not full screen.
		Resolution rs = Screen.currentResolution;
		Screen.SetResolution(rs.width, rs.height, false);

        // user_id is read from storage on first access, so these calls run only when an id was
        // stored in an earlier run. With none, the conversion, session and ServerAPI status calls
        // are skipped.
        if (user_id != null && user_id != string.Empty)
        {
            OmotePlugin.SendConversion(user_id);
            OmotePlugin.SendSession();
            SingletonMonoBehaviour<ServerAPI>.Instance.StatusCheck();
        }

		// Both flags are cleared on every launch, after initialRead has read them, so a value left
		// from the previous run does not carry into this one.
		rec = false;
		hasRec = false;

        // Fixes the audio output rate at 44100 Hz.
        AudioSettings.outputSampleRate = 44100;
	}

	/// <summary>
	/// Removes every PlayerPrefs key, not only the ones named here: the save strings, the uuid and
	/// user keys, and INI_KEY too. It then commits at once.
	/// </summary>
	public void deleteAllData(){
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Each step reads storage or resources. Any failed encrypted read along the way sets
	/// hasSaveDataError, so once Awake finishes the flag covers every key read here.
	/// </summary>
	public void initialRead(){
		getSaveData();
		getCSVData();

		readAllPassVlues();
		readAllUserData();
	}

	void Start() {
	}

	/// <summary>
	/// When the platform cannot run the check, genuine is set true, so only a check that runs and
	/// fails gives false.
	/// </summary>
	public void checkGenuine(){
		if( Application.genuineCheckAvailable ){
			Log(this+" Yes! Application.genuineCheckAvailable");

			if( Application.genuine ){
				genuine = true;
				Log(this+" Yes! Application.genuine");
			}else{
				genuine = false;
				Log(this+" No! Application Not genuine");
			}

		}else{
			genuine = true;
			Log(this+" No! Application.genuineCheckAvailable");
		}
	}

    /// postrequestなしでアプリ起動調査用
    void OnApplicationPause(bool pauseStatus)
    {
        // A pauseStatus of false means the app has come back to the foreground. Each resume with a
        // stored user id sends a session and a status check.
        if (pauseStatus == false)
        {
            if (user_id != string.Empty)
            {
                OmotePlugin.SendSession();
                SingletonMonoBehaviour<ServerAPI>.Instance.StatusCheck();
            }
        }
    }
	
	/// <summary>
	/// The four readEnc wrappers share one rule: any exception from ZDatabase is swallowed, the
	/// caller's default comes back and hasSaveDataError is set. For example, an unreadable stageId
	/// value makes stageId return 1 and raises the flag.
	/// </summary>
	public static bool readEncBool( string key, bool defaultValue ){
		bool ret;
		try{
			ret = ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.ReadEncBool ( key, defaultValue );
		}catch( Exception e ){
			Log( e );
			ret = defaultValue;
			hasSaveDataError = true;
		}
		return ret;
	}
	
	/// <summary>
	/// Backs every int property and the INI_KEY check in Awake.
	/// </summary>
	public static int readEncInt( string key, int defaultValue ){
		int ret;
		try{
			ret = ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.ReadEncInt ( key, defaultValue );
		}catch( Exception e ){
			Log( e );
			ret = defaultValue;
			hasSaveDataError = true;
		}
		return ret;
	}
	
	public static float readEncFloat( string key, float defaultValue ){
		float ret;
		try{
			ret = ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.ReadEncFloat ( key, defaultValue );
		}catch( Exception e ){
			Log( e );
			ret = defaultValue;
			hasSaveDataError = true;
		}
		return ret;
	}
	
	/// <summary>
	/// Takes no default parameter. A failure returns string.Empty, which getSaveData and its
	/// helpers treat as nothing saved.
	/// </summary>
	public static string readEncString( string key ){
		string ret;
		try{
			ret = ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.ReadEncString ( key );
		}catch( Exception e ){
			Log( e );
			ret = string.Empty;
			hasSaveDataError = true;
		}
		return ret;
	}

	/// <summary>
	/// The four log methods have empty bodies, so messages and exceptions passed to them, including
	/// those from the readEnc wrappers, go nowhere.
	/// </summary>
	public static void Log( object message ){
	}
	
	public static void LogError( object message ){
	}
	
	public static void LogWarning( object message ){
	}
	
	public static void LogException( Exception exception ){
	}

	/// <summary>
	/// Rebuilds every static table from its CSV and replaces the arrays wholesale. Each array keeps
	/// file line order, so index n holds line n+1, which need not match the row's id.
	/// </summary>
	public void getCSVData(){
		// ToArray(typeof(UnitData)) builds a typed UnitData[] from the ArrayList. The cast holds
		// because each loader adds only its own type.
		unitTable = (UnitData[])getUnitTable().ToArray(typeof(UnitData));
		enemyUnitTable = (EnemyUnitData[])getEnemyUnitTable().ToArray(typeof(EnemyUnitData));
		nameTable = (NameData[])getNameTable().ToArray (typeof(NameData));
		stageTable = (StageData[])getStageTable().ToArray (typeof(StageData));
		phaseTable = (PhaseData[])getPhaseTable().ToArray (typeof(PhaseData));
		enemyTable = (EnemyData[])getEnemyTable().ToArray (typeof(EnemyData));
		spTable = (SpData[])getSpTable().ToArray (typeof(SpData));
		getSpTable();
		swTable = (SwData[])getSwTable().ToArray (typeof(SwData));
		getSwTable();
		swBombTable = (SwBombData[])getSwBombTable().ToArray (typeof(SwBombData));
		swHealTable = (SwHealData[])getSwHealTable().ToArray (typeof(SwHealData));
		swAtkTable = (SwAtkUpData[])getSwAtkUpTable().ToArray (typeof(SwAtkUpData));
		swDifTable = (SwDifUpData[])getSwdifUpTable().ToArray (typeof(SwDifUpData));
		swPlaneTable = (SwPlaneData[])getSwPlaneTable().ToArray (typeof(SwPlaneData));
		resultTxtTable = (ResultTxtData[])getResultTxtTable().ToArray (typeof(ResultTxtData));
		infoTxtTable = (InfoTxtData[])getInfoTxtTable().ToArray (typeof(InfoTxtData));
		fukidashiTable = (FukidashiData[])getFukidashiTable().ToArray (typeof(FukidashiData));
		eventTxtTable = (EventTxtData[])getEventTxtTable().ToArray (typeof(EventTxtData));
		operatorTable = (OperatorData[])getOperatorTxtTable().ToArray (typeof(OperatorData));
		clearTable = (ClearData[])getClearTable().ToArray (typeof(ClearData));
		bgobjImgTable = (BGObjImgData[])getBgobjImgTable().ToArray (typeof(BGObjImgData));
		bgobjTable = (BGObjeData[])getBgobjTable().ToArray (typeof(BGObjeData));
	}

	/// <summary>
	/// Every loader has this shape. It loads a TextAsset from Resources, reads it line by line, and
	/// splits each line on commas with no quoting, so a comma inside a text cell shifts every later
	/// column. Every line, the first included, becomes one record.
	/// </summary>
	static ArrayList getUnitTable() {
		// Resources.Load returns null for a missing asset, and txt.text then throws, so the file
		// must exist under Resources/CSV.
		TextAsset txt = Resources.Load("CSV/unit_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		// Peek is -1 only at the end of the text, so a final newline after the last row adds no
		// empty record.
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			UnitData d = new UnitData();
			// Numeric cells are parsed inside empty try blocks. A blank, malformed or out-of-range
			// cell, or one past the end of the row, leaves 0. For example, "abc" in cell 0 gives
			// id 0.
			int intVal = 0;
			// Decimals are read with the invariant culture, so a locale with a comma as the decimal
			// separator reads "1.5" as 1.5 too.
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			// String cells are indexed outside any try block. A row with fewer than 15 cells
			// therefore throws IndexOutOfRangeException, which propagates out of getCSVData and
			// stops the remaining loads.
			d.unitname = value[1];
			d.image = value[2];
			float floatVal = 0;
			try{floatVal = float.Parse (value[3], CultureInfo.InvariantCulture);}catch{}
			d.hp = floatVal;
			float floatVal2 = 0;
			try{floatVal2 = float.Parse (value[4], CultureInfo.InvariantCulture);}catch{}
			d.rate = floatVal2;
			float floatVal3 = 0;
			try{floatVal3 = float.Parse (value[5], CultureInfo.InvariantCulture);}catch{}
			d.attack = floatVal3;
			float floatVal4 = 0;
			try{floatVal4 = float.Parse (value[6], CultureInfo.InvariantCulture);}catch{}
			d.deffence = floatVal4;
			float floatVal5 = 0;
			try{floatVal5 = float.Parse (value[7], CultureInfo.InvariantCulture);}catch{}
			d.speed = floatVal5;
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[8]);}catch{}
			d.buyflg = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[9]);}catch{}
			d.cos = intVal2;
			int intVal3 = 0;
			try{intVal3 = int.Parse (value[10]);}catch{}
			d.upgcos = intVal3;
			int intVal4 = 0;
			try{intVal4 = int.Parse (value[11]);}catch{}
			d.upgtgt = intVal4;
			int intVal5 = 0;
			try{intVal5 = int.Parse (value[12]);}catch{}
			d.buy = intVal5;
			d.name_02 = value[13];
			// Turns each two-character sequence of backslash and n into a real line break, so
			// multi-line text fits on one CSV line.
			d.comment = value[14].Replace ("\\n","\n");
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// Follows the same scheme as getUnitTable. image at cell 1 is the only string, so a row needs
	/// at least 2 cells, and any missing numeric cell reads 0.
	/// </summary>
	static ArrayList getEnemyUnitTable() {
		TextAsset txt = Resources.Load("CSV/enemyunit_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			EnemyUnitData d = new EnemyUnitData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			d.image = value[1];
			float floatVal = 0;
			try{floatVal = float.Parse (value[2], CultureInfo.InvariantCulture);}catch{}
			d.hp = floatVal;
			float floatVal2 = 0;
			try{floatVal2 = float.Parse (value[3], CultureInfo.InvariantCulture);}catch{}
			d.rate = floatVal2;
			float floatVal3 = 0;
			try{floatVal3 = float.Parse (value[4], CultureInfo.InvariantCulture);}catch{}
			d.attack = floatVal3;
			float floatVal4 = 0;
			try{floatVal4 = float.Parse (value[5], CultureInfo.InvariantCulture);}catch{}
			d.deffence = floatVal4;
			float floatVal5 = 0;
			try{floatVal5 = float.Parse (value[6], CultureInfo.InvariantCulture);}catch{}
			d.speed = floatVal5;
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[7]);}catch{}
			d.getscore = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[8]);}catch{}
			d.itema = intVal2;
			int intVal3 = 0;
			try{intVal3 = int.Parse (value[9]);}catch{}
			d.itemb = intVal3;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// nameName at cell 1 is the only string cell. The other three are ints and read 0 when absent.
	/// </summary>
	static ArrayList getNameTable() {
		TextAsset txt = Resources.Load("CSV/name_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			NameData d = new NameData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			d.nameName = value[1];
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[2]);}catch{}
			d.unitId = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[3]);}catch{}
			d.weight = intVal2;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// The five gekiharitu and clearbounus pairs alternate across cells 1 to 10. Cells 13 to 15 are
	/// strings read directly, so every row needs 16 cells.
	/// </summary>
	static ArrayList getStageTable() {
		TextAsset txt = Resources.Load("CSV/stage_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			StageData d = new StageData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[1]);}catch{}
			d.gekiharitu1 = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[2]);}catch{}
			d.clearbounus1 = intVal2;
			int intVal3 = 0;
			try{intVal3 = int.Parse (value[3]);}catch{}
			d.gekiharitu2 = intVal3;
			int intVal4 = 0;
			try{intVal4 = int.Parse (value[4]);}catch{}
			d.clearbounus2 = intVal4;
			int intVal5 = 0;
			try{intVal5 = int.Parse (value[5]);}catch{}
			d.gekiharitu3 = intVal5;
			int intVal6 = 0;
			try{intVal6 = int.Parse (value[6]);}catch{}
			d.clearbounus3 = intVal6;
			int intVal7 = 0;
			try{intVal7 = int.Parse (value[7]);}catch{}
			d.gekiharitu4 = intVal7;
			int intVal8 = 0;
			try{intVal8 = int.Parse (value[8]);}catch{}
			d.clearbounus4 = intVal8;
			int intVal9 = 0;
			try{intVal9 = int.Parse (value[9]);}catch{}
			d.gekiharitu5 = intVal9;
			int intVal10 = 0;
			try{intVal10 = int.Parse (value[10]);}catch{}
			d.clearbounus5 = intVal10;
			int intVal11 = 0;
			try{intVal11 = int.Parse (value[11]);}catch{}
			d.phaseNum = intVal11;
			int intVal12 = 0;
			try{intVal12 = int.Parse (value[12]);}catch{}
			d.bossFlg = intVal12;
			d.stageName = value[13];
			d.txt = value[14].Replace ("\\n","\n");
			d.water_img = value[15];
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// land_img at cell 4 is read directly, so each row needs 5 cells.
	/// </summary>
	static ArrayList getPhaseTable() {
		TextAsset txt = Resources.Load("CSV/phase_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			PhaseData d = new PhaseData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[1]);}catch{}
			d.stage = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[2]);}catch{}
			d.no = intVal2;
			int intVal3 = 0;
			try{intVal3 = int.Parse (value[3]);}catch{}
			d.category = intVal3;
			d.land_img = value[4];
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// Every cell is numeric and parsed in a try block, so a short or empty line still yields a
	/// record of zeros rather than throwing. posX is an int, while posY and stopY are floats.
	/// </summary>
	static ArrayList getEnemyTable() {
		TextAsset txt = Resources.Load("CSV/enemy_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			EnemyData d = new EnemyData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[1]);}catch{}
			d.stage_id = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[2]);}catch{}
			d.enemyType = intVal2;
			int intVal3 = 0;
			try{intVal3 = int.Parse (value[3]);}catch{}
			d.phase = intVal3;
			int intVal4 = 0;
			try{intVal4 = int.Parse (value[4]);}catch{}
			d.posX = intVal4;
			float floatVal = 0;
			try{floatVal = float.Parse (value[5], CultureInfo.InvariantCulture);}catch{}
			d.posY = floatVal;
			int intVal5 = 0;
			try{intVal5 = int.Parse (value[6]);}catch{}
			d.move = intVal5;
			float floatVal1 = 0;
			try{floatVal1 = float.Parse (value[7], CultureInfo.InvariantCulture);}catch{}
			d.stopY = floatVal1;
			int intVal6 = 0;
			try{intVal6 = int.Parse (value[8]);}catch{}
			d.clearflag = intVal6;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// spName and image at cells 1 and 2 are strings. getscore and category are ints that read 0
	/// when missing.
	/// </summary>
	static ArrayList getSpTable() {
		TextAsset txt = Resources.Load("CSV/sp_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			SpData d = new SpData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			d.spName = value[1];
			d.image = value[2];
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[3]);}catch{}
			d.getscore = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[4]);}catch{}
			d.category = intVal2;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// Both swName and txt get the backslash-n replacement. txt at cell 5 is read directly, so rows
	/// need 6 cells.
	/// </summary>
	static ArrayList getSwTable() {
		TextAsset txt = Resources.Load("CSV/sw_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			SwData d = new SwData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			d.swName = value[1].Replace ("\\n","\n");
			d.image = value[2];
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[3]);}catch{}
			d.usecount = intVal1;
			float floatVal = 0;
			try{floatVal = float.Parse (value[4], CultureInfo.InvariantCulture);}catch{}
			d.time = floatVal;
			d.txt = value[5].Replace ("\\n","\n");
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// Every cell is numeric, image included, so a short line gives zeros. The bomb, heal,
	/// attack-up, dif-up and plane loaders all put id, image and useCount in their first three
	/// cells.
	/// </summary>
	static ArrayList getSwBombTable() {
		TextAsset txt = Resources.Load("CSV/sw_bomb_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			SwBombData d = new SwBombData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[1]);}catch{}
			d.image = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[2]);}catch{}
			d.useCount = intVal2;
			float floatVal = 0;
			try{floatVal = float.Parse (value[3], CultureInfo.InvariantCulture);}catch{}
			d.atk = floatVal;
			int intVal3 = 0;
			try{intVal3 = int.Parse (value[4]);}catch{}
			d.cos = intVal3;
			int intVal4 = 0;
			try{intVal4 = int.Parse (value[5]);}catch{}
			d.upgcos = intVal4;
			int intVal5 = 0;
			try{intVal5 = int.Parse (value[6]);}catch{}
			d.upgtgt = intVal5;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// Same layout as getSwBombTable, with heal in place of atk at cell 3.
	/// </summary>
	static ArrayList getSwHealTable() {
		TextAsset txt = Resources.Load("CSV/sw_heal_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			SwHealData d = new SwHealData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[1]);}catch{}
			d.image = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[2]);}catch{}
			d.useCount = intVal2;
			float floatVal = 0;
			try{floatVal = float.Parse (value[3], CultureInfo.InvariantCulture);}catch{}
			d.heal = floatVal;
			int intVal3 = 0;
			try{intVal3 = int.Parse (value[4]);}catch{}
			d.cos = intVal3;
			int intVal4 = 0;
			try{intVal4 = int.Parse (value[5]);}catch{}
			d.upgcos = intVal4;
			int intVal5 = 0;
			try{intVal5 = int.Parse (value[6]);}catch{}
			d.upgtgt = intVal5;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// up and time at cells 3 and 4 are floats, and cos, upgcos and upgtgt follow as ints.
	/// </summary>
	static ArrayList getSwAtkUpTable() {
		TextAsset txt = Resources.Load("CSV/sw_atk_up_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			SwAtkUpData d = new SwAtkUpData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[1]);}catch{}
			d.image = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[2]);}catch{}
			d.useCount = intVal2;
			float floatVal = 0;
			try{floatVal = float.Parse (value[3], CultureInfo.InvariantCulture);}catch{}
			d.up = floatVal;
			float floatVal1 = 0;
			try{floatVal1 = float.Parse (value[4], CultureInfo.InvariantCulture);}catch{}
			d.time = floatVal1;
			int intVal3 = 0;
			try{intVal3 = int.Parse (value[5]);}catch{}
			d.cos = intVal3;
			int intVal4 = 0;
			try{intVal4 = int.Parse (value[6]);}catch{}
			d.upgcos = intVal4;
			int intVal5 = 0;
			try{intVal5 = int.Parse (value[7]);}catch{}
			d.upgtgt = intVal5;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// Same layout as getSwAtkUpTable, read from a different resource.
	/// </summary>
	static ArrayList getSwdifUpTable() {
		TextAsset txt = Resources.Load("CSV/sw_dif_up_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			SwDifUpData d = new SwDifUpData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[1]);}catch{}
			d.image = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[2]);}catch{}
			d.useCount = intVal2;
			float floatVal = 0;
			try{floatVal = float.Parse (value[3], CultureInfo.InvariantCulture);}catch{}
			d.up = floatVal;
			float floatVal1 = 0;
			try{floatVal1 = float.Parse (value[4], CultureInfo.InvariantCulture);}catch{}
			d.time = floatVal1;
			int intVal3 = 0;
			try{intVal3 = int.Parse (value[5]);}catch{}
			d.cos = intVal3;
			int intVal4 = 0;
			try{intVal4 = int.Parse (value[6]);}catch{}
			d.upgcos = intVal4;
			int intVal5 = 0;
			try{intVal5 = int.Parse (value[7]);}catch{}
			d.upgtgt = intVal5;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// The resource name is sw_plane, without the _table suffix the other loaders use. unitLv at
	/// cell 3 is an int.
	/// </summary>
	static ArrayList getSwPlaneTable() {
		TextAsset txt = Resources.Load("CSV/sw_plane") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			SwPlaneData d = new SwPlaneData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[1]);}catch{}
			d.image = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[2]);}catch{}
			d.useCount = intVal2;
			int intVal3 = 0;
			try{intVal3 = int.Parse (value[3]);}catch{}
			d.unitLv = intVal3;
			int intVal4 = 0;
			try{intVal4 = int.Parse (value[4]);}catch{}
			d.cos = intVal4;
			int intVal5 = 0;
			try{intVal5 = int.Parse (value[5]);}catch{}
			d.upgcos = intVal5;
			int intVal6 = 0;
			try{intVal6 = int.Parse (value[6]);}catch{}
			d.upgtgt = intVal6;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// txtName, txt and img at cells 2 to 4 are read directly, so rows need 5 cells.
	/// </summary>
	static ArrayList getResultTxtTable() {
		TextAsset txt = Resources.Load("CSV/result_txt_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			ResultTxtData d = new ResultTxtData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[1]);}catch{}
			d.result = intVal1;
			d.txtName = value[2];
			d.txt = value[3].Replace ("\\n","\n");
			d.img = value[4];
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// Info and event text rows share their first seven columns. cg at cell 5 is read directly, so
	/// rows need 6 cells, and category reads 0 when absent.
	/// </summary>
	static ArrayList getInfoTxtTable() {
		TextAsset txt = Resources.Load("CSV/info_txt_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			InfoTxtData d = new InfoTxtData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			d.txtName = value[1];
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[2]);}catch{}
			d.txtNum = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[3]);}catch{}
			d.page = intVal2;
			d.message = value[4].Replace ("\\n","\n");
			d.cg = value[5];
			int intVal3 = 0;
			try{intVal3 = int.Parse (value[6]);}catch{}
			d.category = intVal3;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// Unlike most text cells, message here gets no backslash-n replacement, so those two
	/// characters stay in the stored text as they are.
	/// </summary>
	static ArrayList getFukidashiTable() {
		TextAsset txt = Resources.Load("CSV/fukidashi_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			FukidashiData d = new FukidashiData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			d.message = value[1];
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// Adds fontNum at cell 7 to the info layout. fontNum reads 0 when the cell is missing.
	/// </summary>
	static ArrayList getEventTxtTable() {
		TextAsset txt = Resources.Load("CSV/event_txt_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			EventTxtData d = new EventTxtData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			d.txtName = value[1];
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[2]);}catch{}
			d.txtNum = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[3]);}catch{}
			d.page = intVal2;
			d.message = value[4].Replace ("\\n","\n");
			d.cg = value[5];
			int intVal3 = 0;
			try{intVal3 = int.Parse (value[6]);}catch{}
			d.category = intVal3;
			int intVal4 = 0;
			try{intVal4 = int.Parse (value[7]);}catch{}
			d.fontNum = intVal4;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// message, the only replaced cell, sits at index 2. image at cell 3 is read directly, so rows
	/// need 4 cells.
	/// </summary>
	static ArrayList getOperatorTxtTable() {
		TextAsset txt = Resources.Load("CSV/operator_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			OperatorData d = new OperatorData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			d.txtName = value[1];
			d.message = value[2].Replace ("\\n","\n");
			d.image = value[3];
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[4]);}catch{}
			d.stageId = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[5]);}catch{}
			d.priority = intVal2;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// All three cells are ints, so a malformed min or max reads 0 instead of throwing.
	/// </summary>
	static ArrayList getClearTable() {
		TextAsset txt = Resources.Load("CSV/clear_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			ClearData d = new ClearData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[1]);}catch{}
			d.min = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[2]);}catch{}
			d.max = intVal2;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// imgName at cell 1 is read directly, so rows need 2 cells.
	/// </summary>
	static ArrayList getBgobjImgTable() {
		TextAsset txt = Resources.Load("CSV/bgobj_img_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			BGObjImgData d = new BGObjImgData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			d.imgName = value[1];
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// height is parsed as an int while width and the positions are floats. A height such as 1.5
	/// therefore fails int.Parse and reads 0.
	/// </summary>
	static ArrayList getBgobjTable() {
		TextAsset txt = Resources.Load("CSV/bgobj_table") as TextAsset;
		StringReader reader = new StringReader(txt.text);
		ArrayList dataList = new ArrayList();
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			string[] value = line.Split(',');
			BGObjeData d = new BGObjeData();
			int intVal = 0;
			try{intVal = int.Parse (value[0]);}catch{}
			d.id = intVal;
			int intVal1 = 0;
			try{intVal1 = int.Parse (value[1]);}catch{}
			d.imgId = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (value[2]);}catch{}
			d.stageId = intVal2;
			int intVal3 = 0;
			try{intVal3 = int.Parse (value[3]);}catch{}
			d.phase = intVal3;
			float floatVal = 0;
			try{floatVal = float.Parse (value[4], CultureInfo.InvariantCulture);}catch{}
			d.posX = floatVal;
			float floatVal1 = 0;
			try{floatVal1 = float.Parse (value[5], CultureInfo.InvariantCulture);}catch{}
			d.posY = floatVal1;
			float floatVal2 = 0;
			try{floatVal2 = float.Parse (value[6], CultureInfo.InvariantCulture);}catch{}
			d.width = floatVal2;
			int intVal4 = 0;
			try{intVal4 = int.Parse (value[7]);}catch{}
			d.height = intVal4;
			float floatVal3 = 0;
			try{floatVal3 = float.Parse (value[8], CultureInfo.InvariantCulture);}catch{}
			d.posZ = floatVal3;
			dataList.Add (d);
		}
		return dataList;
	}

	/// <summary>
	/// Reads every stored value once through its property and discards the results. Its only
	/// lasting effect is that an unreadable key sets hasSaveDataError during startup.
	/// </summary>
	void readAllPassVlues() {
		bool mu = mute;
		int stgid = stageId;
		int rslid = resultId;
		float killrate = killRate;
		int scre = score;
		int getkaa = getKamameshi;
		int getya = getYakimanju;
		int getda = getDaruma;
		int damagshi = damagedShip;
		int mmn = mainMenuNum;
		int rsn = resultNum;
		bool isns = isNewStage;
		bool end = endingFlag;
		bool acf = allClearFlag;
		bool recr = rec;
		bool hasre = hasRec;
	}
	
	/// <summary>
	/// Each property here goes to storage on every get and every set, with no cache. The getter's
	/// second argument is the value returned when the key is absent or unreadable.
	/// </summary>
	public static bool mute {
		get { return readEncBool (MUTE_KEY, false); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( MUTE_KEY, value ); }
	}
	
	/// <summary>
	/// Defaults to 1, where the other int properties default to 0.
	/// </summary>
	public static int stageId {
		get { return readEncInt (STAGE_ID_KEY, 1); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( STAGE_ID_KEY, value ); }
	}
	
	public static int resultId {
		get { return readEncInt (RESULT_ID_KEY, 0); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( RESULT_ID_KEY, value ); }
	}
	
	/// <summary>
	/// The only float property. It is read with readEncFloat and defaults to 0.
	/// </summary>
	public static float killRate {
		get { return readEncFloat (KILL_RATE_KEY, 0.0f); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( KILL_RATE_KEY, value ); }
	}
	
	public static int score {
		get { return readEncInt (SCORE_KEY, 0); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( SCORE_KEY, value ); }
	}

	public static int getKamameshi {
		get { return readEncInt (GET_KAMAMESHI_KEY, 0); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( GET_KAMAMESHI_KEY, value ); }
	}
	
	public static int getYakimanju {
		get { return readEncInt (GET_YAKIMANJU_KEY, 0); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( GET_YAKIMANJU_KEY, value ); }
	}
	
	public static int getDaruma {
		get { return readEncInt (GET_DARUMA_KEY, 0); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( GET_DARUMA_KEY, value ); }
	}
	
	public static int damagedShip {
		get { return readEncInt (DAMAGED_SHIP_KEY, 0); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( DAMAGED_SHIP_KEY, value ); }
	}

	public static int mainMenuNum {
		get { return readEncInt (MAIN_MENU_FLAG_KEY, 0); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( MAIN_MENU_FLAG_KEY, value ); }
	}
	
	public static int resultNum {
		get { return readEncInt (RESULT_NUM_KEY, 0); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( RESULT_NUM_KEY, value ); }
	}

	public static bool isNewStage {
		get { return readEncBool (IS_NEW_STAGE_KEY, false); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( IS_NEW_STAGE_KEY, value ); }
	}

	public static bool endingFlag {
		get { return readEncBool (ENDING_FLAG_KEY, false); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( ENDING_FLAG_KEY, value ); }
	}

	public static bool allClearFlag {
		get { return readEncBool (ALL_CLEAR_FLAG_KEY, false); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( ALL_CLEAR_FLAG_KEY, value ); }
	}

	public static bool rec {
		get { return readEncBool (REC_KEY, false); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( REC_KEY, value ); }
	}

	public static bool hasRec {
		get { return readEncBool (HAS_REC_KEY, false); }
		set { ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( HAS_REC_KEY, value ); }
	}

	/// <summary>
	/// Replaces saveData with a new object before parsing. An empty stored string leaves SaveData's
	/// own field defaults, while a present but short string sets every missing field to 0.
	/// </summary>
	public static void getSaveData(){
		saveData = new SaveData();
		string playerSaveData = readEncString (SAVE_PLAYER_KEY);
		if(playerSaveData.Length > 0 ){
			// The field order must match Save: money, three stocks, five secret-weapon stocks,
			// clearCount, progress, customizeFlag and score. For example, "500,2" gives money 500,
			// stockDaruma 2 and zero everywhere else.
			string[] valueList = playerSaveData.Split(',');
			int intVal0 = 0;
			try{intVal0 = int.Parse (valueList[0]);}catch{}
			saveData.money = intVal0;
			int intVal1 = 0;
			try{intVal1 = int.Parse (valueList[1]);}catch{}
			saveData.stockDaruma = intVal1;
			int intVal2 = 0;
			try{intVal2 = int.Parse (valueList[2]);}catch{}
			saveData.stockKamameshi = intVal2;
			int intVal3 = 0;
			try{intVal3 = int.Parse (valueList[3]);}catch{}
			saveData.stockYakimanju = intVal3;
			int intVal4 = 0;
			try{intVal4 = int.Parse (valueList[4]);}catch{}
			saveData.stockSecretWeaponBomb = intVal4;
			int intVal5 = 0;
			try{intVal5 = int.Parse (valueList[5]);}catch{}
			saveData.stockSecretWeaponPlane = intVal5;
			int intVal6 = 0;
			try{intVal6 = int.Parse (valueList[6]);}catch{}
			saveData.stockSecretWeaponAtk = intVal6;
			int intVal7 = 0;
			try{intVal7 = int.Parse (valueList[7]);}catch{}
			saveData.stockSecretWeaponDif = intVal7;
			int intVal8 = 0;
			try{intVal8 = int.Parse (valueList[8]);}catch{}
			saveData.stockSecretWeaponHeal = intVal8;
			int intVal9 = 0;
			try{intVal9 = int.Parse (valueList[9]);}catch{}
			saveData.clearCount = intVal9;
			int intVal10 = 0;
			try{intVal10 = int.Parse (valueList[10]);}catch{}
			saveData.progress = intVal10;
			int intVal11 = 0;
			try{intVal11 = int.Parse (valueList[11]);}catch{}
			saveData.customizeFlag = intVal11;
			long longVal0 = 0;
			// score is parsed as a long, so values beyond the int range survive the round trip
			// through Save.
			try{longVal0 = long.Parse (valueList[12]);}catch{}
			saveData.score = longVal0;
		}

		// Both arrays are replaced even when their stored strings are empty, and then become
		// zero-length arrays.
		saveUnits = (SaveUnit[])getSaveUnits().ToArray(typeof(SaveUnit));
		saveStages = (SaveStage[])getSaveStages().ToArray(typeof(SaveStage));
	}
	/// <summary>
	/// At most 5 unit rows are read, matching the cap in Save. Save ends every row with \n, so
	/// the empty string after the last one is dropped, and 4 units stored read back as 4.
	/// </summary>
	static ArrayList getSaveUnits() {
		ArrayList dataList = new ArrayList();
		string unitSaveData = readEncString (SAVE_UNIT_KEY);
		if(unitSaveData.Length > 0 ){
			string[] units = unitSaveData.Split(new char[]{'\n'}, StringSplitOptions.RemoveEmptyEntries);
			for( int u = 0; u < units.Length && u < 5; u++ ){
				SaveUnit su = new SaveUnit();
				// Each row holds id, unitId, unitNameId, atk, dif and spd, in the order Save
				// writes them. Missing cells read 0.
				string[] valueList = units[u].Split(',');

				int intVal0 = 0;
				try{intVal0 = int.Parse (valueList[0]);}catch{}
				su.id = intVal0;
				int intVal1 = 0;
				try{intVal1 = int.Parse (valueList[1]);}catch{}
				su.unitId = intVal1;
				int intVal2 = 0;
				try{intVal2 = int.Parse (valueList[2]);}catch{}
				su.unitNameId = intVal2;
				int intVal3 = 0;
				try{intVal3 = int.Parse (valueList[3]);}catch{}
				su.atk = intVal3;
				int intVal4 = 0;
				try{intVal4 = int.Parse (valueList[4]);}catch{}
				su.dif = intVal4;
				int intVal5 = 0;
				try{intVal5 = int.Parse (valueList[5]);}catch{}
				su.spd = intVal5;
				dataList.Add( su );
			}
		}
		return dataList;
	}
	/// <summary>
	/// At most 20 stage rows are read. The empty string after Save's trailing newline is dropped in
	/// the same way.
	/// </summary>
	static ArrayList getSaveStages() {
		ArrayList dataList = new ArrayList();
		string stageSaveData = readEncString (SAVE_STAGE_KEY);
		if(stageSaveData.Length > 0 ){
			string[] stages = stageSaveData.Split(new char[]{'\n'}, StringSplitOptions.RemoveEmptyEntries);
			for( int s = 0; s < stages.Length && s < 20; s++ ){
				SaveStage ss = new SaveStage();
				// Each row holds id, star, allStar and battleFlag, in Save's order. Missing cells
				// read 0.
				string[] valueList = stages[s].Split(',');

				int intVal0 = 0;
				try{intVal0 = int.Parse (valueList[0]);}catch{}
				ss.id = intVal0;
				int intVal1 = 0;
				try{intVal1 = int.Parse (valueList[1]);}catch{}
				ss.star = intVal1;
				int intVal2 = 0;
				try{intVal2 = int.Parse (valueList[2]);}catch{}
				ss.allStar = intVal2;
				int intVal3 = 0;
				try{intVal3 = int.Parse (valueList[3]);}catch{}
				ss.battleFlag = intVal3;
				dataList.Add( ss );
			}
		}
		return dataList;
	}

	/// <summary>
	/// Needs saveUnits and saveStages to be set, which getSaveData does at startup. If either is
	/// null, its loop throws after the player string has already been written.
	/// </summary>
	public static void Save( ){
		
		string playerWriteValue = string.Empty;
		// Builds 13 comma-separated fields in the order getSaveData parses them. The last field
		// has no trailing comma.
		playerWriteValue += saveData.money;
		playerWriteValue += ",";
		playerWriteValue += saveData.stockDaruma;
		playerWriteValue += ",";
		playerWriteValue += saveData.stockKamameshi;
		playerWriteValue += ",";
		playerWriteValue += saveData.stockYakimanju;
		playerWriteValue += ",";
		playerWriteValue += saveData.stockSecretWeaponBomb;
		playerWriteValue += ",";
		playerWriteValue += saveData.stockSecretWeaponPlane;
		playerWriteValue += ",";
		playerWriteValue += saveData.stockSecretWeaponAtk;
		playerWriteValue += ",";
		playerWriteValue += saveData.stockSecretWeaponDif;
		playerWriteValue += ",";
		playerWriteValue += saveData.stockSecretWeaponHeal;
		playerWriteValue += ",";
		playerWriteValue += saveData.clearCount;
		playerWriteValue += ",";
		playerWriteValue += saveData.progress;
		playerWriteValue += ",";
		playerWriteValue += saveData.customizeFlag;
		playerWriteValue += ",";
		playerWriteValue += saveData.score;
		ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( SAVE_PLAYER_KEY, playerWriteValue );

		string unitWriteValue = string.Empty;
		// Units past index 4 are dropped. For example, a unit with id 1, unitId 3, unitNameId 7,
		// atk 2, dif 0 and spd 1 becomes the row "1,3,7,2,0,1" followed by a newline.
		for( int i = 0; i < saveUnits.Length && i < 5; i++ ){
			SaveUnit su = saveUnits[i];
			unitWriteValue += su.id;
			unitWriteValue += ",";
			unitWriteValue += su.unitId;
			unitWriteValue += ",";
			unitWriteValue += su.unitNameId;
			unitWriteValue += ",";
			unitWriteValue += su.atk;
			unitWriteValue += ",";
			unitWriteValue += su.dif;
			unitWriteValue += ",";
			unitWriteValue += su.spd;
			unitWriteValue += "\n";
		}
		ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( SAVE_UNIT_KEY, unitWriteValue );

		string stageWriteValue = string.Empty;
		// Stages past index 19 are dropped. Each row ends with a newline like the unit rows.
		for( int i = 0; i < saveStages.Length && i < 20; i++ ){
			SaveStage ss = saveStages[i];
			stageWriteValue += ss.id;
			stageWriteValue += ",";
			stageWriteValue += ss.star;
			stageWriteValue += ",";
			stageWriteValue += ss.allStar;
			stageWriteValue += ",";
			stageWriteValue += ss.battleFlag;
			stageWriteValue += "\n";
		}
		ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( SAVE_STAGE_KEY, stageWriteValue );
	}

	/// <summary>
	/// Clears the cached and stored uuid, user id and relation code. Because _uuid ends empty and
	/// so does its stored value, the next uuid read creates and stores a fresh GUID, while user_id
	/// and relation_code stay empty until they are set.
	/// </summary>
	public static void resetAll() {
		uuid = string.Empty;
		user_id = string.Empty;
		relation_code = string.Empty;
		ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( SYSTEM_UUID_KEY, string.Empty );
		ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( SYSTEM_USERID_KEY, string.Empty );
		ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( SYSTEM_RELATIONCODE_KEY, string.Empty );
	}

	/// <summary>
	/// Calls Save first so the stored strings match the current saveData, saveUnits and saveStages.
	/// It then reads whatever PlayerPrefs holds under the three save keys, without ZDatabase
	/// decoding, and returns them in player, unit, stage order.
	/// </summary>
	public static string[] getEncSaveData() {
		Save();
		string[] ret = new string[]{PlayerPrefs.GetString(SAVE_PLAYER_KEY),PlayerPrefs.GetString(SAVE_UNIT_KEY),PlayerPrefs.GetString(SAVE_STAGE_KEY)};
		Log (ret[0]);
		return ret;
	}

	/// <summary>
	/// Counterpart of getEncSaveData. It takes three strings in the same order, stores them under
	/// the save keys as they are, commits, and lets getSaveData decode them. If ReadEncString
	/// throws on one of them, that part loads as empty and hasSaveDataError is set.
	/// </summary>
	public static void setEncSaveData(string savedata1, string savedata2, string savedata3) {
		// These three flags are cleared before the new save strings are stored.
		isNewStage = false;
		endingFlag = false;
		allClearFlag = false;
		PlayerPrefs.SetString(SAVE_PLAYER_KEY, savedata1);
		PlayerPrefs.SetString(SAVE_UNIT_KEY, savedata2);
		PlayerPrefs.SetString(SAVE_STAGE_KEY, savedata3);
		PlayerPrefs.Save();
		getSaveData();
	}

	/// <summary>
	/// Touches each user property to fill the static caches. The locals shadow the static fields of
	/// the same names and are discarded. On a first run, reading uuid here also creates and stores
	/// a GUID.
	/// </summary>
	void readAllUserData() {
		string _uuid = uuid;
		string _user_id = user_id;
		string _relation_code = relation_code;
	}
	
	/// <summary>
	/// Lazily loaded. An empty cache reads storage, and an empty stored value gets a new GUID that
	/// is written back, so the id stays the same across launches until resetAll or a PlayerPrefs
	/// wipe.
	/// </summary>
	public static string uuid {
		get { 
			if( _uuid == string.Empty ){
				_uuid = readEncString (SYSTEM_UUID_KEY);
				if( _uuid == string.Empty ){
					_uuid = Guid.NewGuid().ToString();
					ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( SYSTEM_UUID_KEY, _uuid );
				}
			}
			return _uuid;
		}
		set { 
			_uuid = value;
			ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( SYSTEM_UUID_KEY, value ); 
		}
	}
	
	/// <summary>
	/// Unlike uuid, nothing is generated here. An empty stored value leaves the cache empty, so
	/// every get reads storage again until a non-empty id is set.
	/// </summary>
	public static string user_id {
		get { 
			if( _user_id == string.Empty ){
				_user_id = readEncString (SYSTEM_USERID_KEY);
			}
			return _user_id; 
		}
		set { 
			_user_id = value;
			ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( SYSTEM_USERID_KEY, value ); 
		}
	}
	
	/// <summary>
	/// Uses the same lazy read as user_id. The setter updates the cache and storage together.
	/// </summary>
	public static string relation_code {
		get { 
			if( _relation_code == string.Empty ){
				_relation_code = readEncString ( SYSTEM_RELATIONCODE_KEY );
			}
			return _relation_code;
		}
		set { 
			_relation_code = value;
			ZDatabase.ZMonoSingleton<ZDatabase.ZDatabase>.instance.WriteEnc ( SYSTEM_RELATIONCODE_KEY, value ); 
		}
	}
}
