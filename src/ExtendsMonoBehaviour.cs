using UnityEngine;

public class StageData
{
	//連想配列タイプのデータベース
	public int id;				//id
	/// <summary>
	/// Each gekiharitu/clearbounus pair forms one tier: a kill rate percentage and its clear bonus
	/// percentage, both 0 to 100.
	/// </summary>
	public int gekiharitu1;		//サイキック撃破率1(％)[0％～100％]
	public int clearbounus1;	//クリアボーナス1(％)[0％～100％]
	public int gekiharitu2;		//サイキック撃破率2(％)[0％～100％]
	public int clearbounus2;	//クリアボーナス2(％)[0％～100％]
	public int gekiharitu3;		//サイキック撃破率3(％)[0％～100％]
	public int clearbounus3;	//クリアボーナス3(％)[0％～100％]
	public int gekiharitu4;		//サイキック撃破率4(％)[0％～100％]
	public int clearbounus4;	//クリアボーナス4(％)[0％～100％]
	public int gekiharitu5;		//サイキック撃破率5(％)[0％～100％]
	public int clearbounus5;	//クリアボーナス5(％)[0％～100％]
	public int phaseNum;		//フェイズ数(0～10)
	public int bossFlg;			//ステージにボスはいるか(0：Non 1：Boss)
	public string stageName;	//ステージの名前(％文字化け対策で冗長化しています)
	public string txt;			//説明文(％アルファベット方言対策で冗長化しています)
	public string water_img;	//戦艦の用意と、出撃ボタンの間に差し込まれる画像。水しぶきが立つ画像を表示する

};
public class SwAtkUpData {
	//連想配列タイプのデータベースソース（クラス名がファイル名になる）
	//攻撃力UP
	public int id;				//id
	public int image;			//画像指定
	public int useCount;		//使用回数
	/// <summary>
	/// up is an offset from full damage, so 0.0 deals 100% and a negative value lowers damage; bomb
	/// atk instead treats 1.0 as 100%.
	/// </summary>
	public float up;			//攻撃力上昇率(0.0で100％のダメージで、攻撃力上昇率に伴ってダメージ量も上昇する。マイナスにするとダメージ減少)
	public int cos;				//消費コスト(0～99999)
	/// <summary>
	/// time is a percentage of the interval until the skill can be used again, not seconds;
	/// SwData.time, by contrast, is in seconds.
	/// </summary>
	public float time;			//アクション実行完了後経過すると、攻撃力上昇が解除されるまでの時間(0～次の機能が使えるようになるまでの時間。単位は％)
	public int upgcos;			//スキルアップに必要なポイント。dbName_itemsで使われる
	public int upgtgt;			


};

public class SwBombData {
	//連想配列タイプのデータベースソース（クラス名がファイル名になる）
	//爆弾
	public int id;				//id
	public int image;			//画像指定
	public int useCount;		//使用回数
	public float atk;			//攻撃力(1.0で100％のダメージ)
	public int cos;				//消費コスト(0～999999)
	public int upgcos;			//スキルアップに必要なポイント。dbName_itemsで使われる
	public int upgtgt;			

};

public class SwData {
	//連想配列タイプのデータベースソース（クラス名がファイル名になる）
	//スキル
	public int id;					//id
	public string swName;			//スキルの名前(％文字化け対策で冗長化しています)
	public string image;			//一番最初の初期設定で参照するための画像ファイル名指定
	public int usecount;			//使用回数
	public float time;				//ゲージの増えるまでの時間秒
	public string txt;				//説明文(％アルファベット方言対策で冗長化しています)
};

public class SwDifUpData {
	//連想配列タイプのデータベースソース（クラス名がファイル名になる）
	//防御力UP
	public int id;				//id
	public int image;			//画像指定
	public int useCount;		//使用回数
	public float up;			//防御力上昇率(0.0で変化無し)
	public int cos;				//消費コスト(0～99999)
	public float time;			//アクション実行完了後経過すると、防御力上昇が解除されるまでの時間(0～次の機能が使えるようになるまでの時間。単位は％)
	public int upgcos;			//スキルアップに必要なポイント。dbName_itemsで使われる
	public int upgtgt;

};


public class SwHealData {
	//連想配列タイプのデータベースソース（クラス名がファイル名になる）
	//回復(味方すべてが7％程度回復)
	public int id;				//id
	public int image;			//画像指定
	public int useCount;		//使用回数
	/// <summary>
	/// heal is a fraction of full health, 1.0 restoring 100%, and the result is capped at the
	/// maximum.
	/// </summary>
	public float heal;			//回復基礎率(1.0で100％回復。ただし回復上限を超えない)
	public int cos;				//消費コスト(0～99999)
	public int upgcos;			//スキルアップに必要なポイント。dbName_itemsで使われる
	public int upgtgt;
};

public class SwPlaneData {
	//連想配列タイプのデータベースソース（クラス名がファイル名になる）
	//戦闘機を召喚する
	public int id;				//id
	public int image;			//画像指定
	public int useCount;		//使用回数
	public int unitLv;			//使う戦闘機のレベル(すべての機体のレベルと別個に、戦闘機5機すべてをアップさせるスキル)
	public int cos;				//消費コスト(0～99999)
	public int upgcos;			//スキルアップに必要なポイント。dbName_itemsで使われる
	/// <summary>
	/// upgtgt holds the skill identifier: 1 attack up, 2 bomb, 3 defence up, 4 heal, 5 fighter
	/// summon.
	/// </summary>
	public int upgtgt;			//skillの識別子(１：攻撃力UP、２：爆弾、３：防御力UP、４：回復、５：戦闘機召喚)
}

public class UnitData {
	//連想配列タイプのデータベースソース（クラス名がファイル名になる）
	//『ユニット』情報型データ
	
	
	
	//『決め打ち』型の変数
	public int id;						//ID
	public string unitname;				//機体名(％文字化け対策で冗長化しています)
	public string image;				//自機(ユニット)の見た目の画像名
	public float hp;					//Hit Point(unityのベースキャラクターの定義にあわせているので数学上の実数としての分布として扱われる)
	public float rate;					//発射レート(unityのベースキャラクターの定義にあわせているので数学上の実数としての分布として扱われる)
	public float attack;				//攻撃力(unityのベースキャラクターの定義にあわせているので数学上の実数としての分布として扱われる)
	public float deffence;				//防御力(unityのベースキャラクターの定義にあわせているので数学上の実数としての分布として扱われる)
	public float speed;					//速度(unityのベースキャラクターの定義にあわせているので数学上の実数としての分布として扱われる)
	/// <summary>
	/// buyflg marks units owned from the start, while buy marks units already purchased; both use 1
	/// for yes.
	/// </summary>
	public int buyflg;					//最初から持っているなら１、買うなら０
	public int cos;						//買うなら素点
	public int upgcos;					//アップ所用時間係数
	/// <summary>
	/// For units upgtgt names the stat to raise instead: 0 none, 1 hp, 2 rate, 3 attack, 4
	/// deffence, 5 speed.
	/// </summary>
	public int upgtgt;					//アップさせるアイテムの識別子(0:アップしない/1:hp/2:rate/3:attack/4:deffence/5:speed)
	public int buy;					//すでに購入済みである場合、1
	public string name_02;				//機体名２(％文字化け対策で冗長化しています)
	public string comment;				//機体説明文(％アルファベット方言対策で冗長化しています)
};

public class FukidashiData {
	//連想配列タイプのデータベースソース（fukidashi.serviceML）
	//テュートリアルの台詞を入れる型（ずんだもち用の台詞）
	public int id;				//id
	public string message;		//メッセージテキスト
};

public class CurrentBundleVersion
{
	public static string version = "1.0.5"; // ★バンドルの最新バージョン
	/// <summary>
	/// Both version strings are compared as text, so keep their exact format when changing them.
	/// </summary>
	public static string resourceVersion = "00000000"; // ★リソースの最新バージョン
};
