namespace CaltaDex
{
	// Database records. Each is one row of src/Resources/db/<ClassName>.csv, whose header row
	// names these fields.

	/// <summary>
	/// スキル
	/// </summary>
	public class Skill
	{
		public int id;
		public int typeid;
		public string name;
		public int level;
		public int ap;
		public int textid;
		public string icon;
		public int magicdamage;
		public int damage;
		public int ignoredef;
		public float enemydebuff;
		public float enemypoison;
		public int numberatk;
		public int atkbuff;
		public int atkdebuff;
		public int defbuff;
		public int defdebuff;
		public int turn;
		public int attackcount;
		public int skillusecount;
		public int avo;
		public int chargemultiplier;
		public int defend;
		public int defendvalue;
		public int drainhp;
		public int nextturnapgain;
		public int poison;
		public int resistdebuff;
	}

	/// <summary>
	/// アイテム
	/// </summary>
	public class Item
	{
		public int id;
		public string name;
		public string icon;
		public int consumable;
		public int textid;
		public int food;
		public int heal;
		public int value1;
		// 所持中の効果 (MapListManager.SetItem)
		public int atkbuff;
		public int defbuff;
		public int antichaos;
		public int antipoison;
		public int atkcounttoap;
		public int buffextensionturn;
	}

	/// <summary>
	/// エネミー
	/// </summary>
	public class Enemy
	{
		public int id;
		public int textid;
		public string dispname;
		public string image;
		public string bg;
		public string bgm;
		public int hp;
		public int atk;
		public int def;
		public int avo;
		public int resistpoison;
		// 行動 (EnemyAction ids, 0: none)
		public int action1;
		public int action2;
		public int action3;
		public int action4;
		public int action5;
		public int action6;
		public int action7;
		public int action8;
		public int action9;
		public int action10;
		// ターン毎の自動効果
		public int autoheal;
		public int autodamage;
		public int autoatkup;
		public int autoatkdown;
		public int autodefup;
		public int autodefdown;
		public int rewardskillid1;
		// 勝利・敗北時のラベル
		public string label_win;
		public string label_lose;
	}

	/// <summary>
	/// エネミーの行動
	/// </summary>
	public class EnemyAction
	{
		public int id;
		public int textid;
		public string name;
		public int ignoredef;
		public int numberatk;
		public int atkbuff;
		public int atkdebuff;
		public int defbuff;
		public int defdebuff;
		public int turn;
		public int damage;
		public int drainhp;
		public int poison;
		public int stun;
		public int damagehunger;
		public int healnumber;
		public int chargemultiplier;
		public int defend;
		public int defendvalue;
	}

	/// <summary>
	/// 部屋
	/// </summary>
	public class Room
	{
		public int id;
		public int floorid;
		public string name;
		public string dispname;
		public float pos_x;
		public float pos_y;
		// 次の部屋 (Room ids)
		public int nextroom1;
		public int nextroom2;
		public int nextroom3;
		// イベント候補 (Event ids)
		public int eventid1;
		public int eventid2;
		public int eventid3;
		public int eventid4;
		public int eventid5;
	}

	/// <summary>
	/// 階層
	/// </summary>
	public class Floor
	{
		public int id;
		public string dispname;
		public string image;
		public string nameimage;
		public string bgm;
	}

	/// <summary>
	/// 部屋のイベント (type 0 none, 1 battle, 2 scenario, 3 character, 4 choice)
	/// </summary>
	public class Event
	{
		public int id;
		public int type;
		public int infotexid;
		public string infoimage;
		public string icon;
		public int charaid;
		public int enemy;
		public int treasureid;
		public string scriptname;
		// 選択肢のテキスト (G_Text ids)
		public int sel1textid;
		public int sel2textid;
		public int sel3textid;
	}

	/// <summary>
	/// キャラクターイベント
	/// </summary>
	public class CharaEvent
	{
		public int id;
		public int charaId;
		public string displayName;
		public string icon;
		public string label;
		public string dispvariable1;
		public string dispvariable2;
		public string clearvariable;
	}

	/// <summary>
	/// テキスト
	/// </summary>
	public class G_Text
	{
		public int id;
		public string message;
	}

	/// <summary>
	/// ゲームのUI設定 (DBUtility_Labyrinth: position, visibility, sprite, text colour by name)
	/// </summary>
	public class G_Uigis
	{
		public string uigismodulename;
		public float uigisdispX;
		public float uigisdispY;
		public bool uigisvisible;
		// 画像ファイル名 (under the directory the caller gives; empty: none)
		public string uigisimagefilename;
		// 文字色 (#rrggbb; empty on the rows of images)
		public string uigistextcolor;
	}

	/// <summary>
	/// フォント設定
	/// </summary>
	public class G_FontSetting
	{
		public string name;
		public string materialpreset;
	}

	/// <summary>
	/// システムのUI設定
	/// </summary>
	public class UiDataSourse
	{
		public string uigisname;
		public string uigismodulename;
		public float uigisdispX;
		public float uigisdispY;
		public bool uigisvisible;
		public string uigissndclickfileName;
		public string uigissndcursorfilename;
	}
}
