/*
 * Streams the endless road ahead of the player. Every half second, CheckDistance compares the
 * player's z with the next free position. If that position is within 350 units, it starts a single
 * coroutine, guarded by isGenerate, which lays one 50-unit segment per frame until the lookahead
 * is filled. For each segment, ChangeLevel first advances the level by distance, then
 * GenerateScene picks a pooled segment (warp gate, tunnel, vice or normal). On non-vice segments,
 * the Generate helpers then place gold, items, blocks, dash areas, springboards, vehicles and
 * gates under per-segment cooldowns. Gate mode uses a separate GateDistance cursor and places only
 * gate gold.
 */
using UnityEngine;
using System.Collections;

public class RoadManager : MonoBehaviour
{
    /// <summary>
    /// Raised by ChangeLevel with true and the upcoming level when a tunnel transition begins; null
    /// means nothing is listening.
    /// </summary>
    public static LevelChangeEvent LevelChangeEvent;
    /// <summary>
    /// Set to this instance in Start.
    /// </summary>
    public static RoadManager Self;
    private Transform MotorTran;
    private MotorControl control;
    private Player player;
    /// <summary>
    /// True while a Generate or GenerateGate coroutine runs, so the repeating CheckDistance does
    /// not start an overlapping one.
    /// </summary>
    private bool isGenerate;

    //Item.
    private int GoldChangeSum;
    private int GoldBrickChangeSum;

    //Vehicle.
    //大於SystemTime，開始產生大量車輛
    public static float JamTime;

    //Level.
    //目前的關卡是否發生關卡改變
    private bool isChangeLevel;
    //目前的關卡等級
    public static int Level;
    //目前的車站
    private int StationIndex;

    //目前的關卡
    public LevelType LevelCurrent;
    //下一關的關卡(如果變化的話)
    public LevelType LevelNext;
    //設定關卡
    public static LevelType DestineLevel;
    //Debug關卡進度
    public bool isCustom;
    public LevelType[] CustomLevels;
    private byte CustomIndex;

    //Tunnel.
    private int TunnelLength;
    /// <summary>
    /// A transition tunnel covers this many units, which is 10 segments of Width 50.
    /// </summary>
    private const int TunneMaxlLength = 500;

    //Scene.
    //本次場景
    private string Scene;
    //本次場景長度，取決於SceneName
    private byte SceneLength;
    //是否為副場景
    private bool isViceScene;
    //副場景的長度
    private byte SceneLengthVice;
    //副場景後綴字串
    private const string ViceSuffix = "Vice";
    //改變場景百分比
    private const byte ViceChange = 10;
    //進度遠於場景前關閉
    private const float ViceLimit = 0.8f;


    //Warp the Gate.
    public static bool OpenWarpGate;
    public static int GateDistance;
    private byte GateIndex;
    private int GateCount;

    /// <summary>
    /// Distance thresholds: level i runs from Levels[i-1] up to Levels[i]. The final large value
    /// bounds the last level.
    /// </summary>
    public int[] Levels = {0, 1500, 3225, 5208, 7488, 10110, 13125, 16592, 20579, 25164, 30436, 
			36498, 43469, 51485, 60703, 71303, 83493, 97511, 113631, 132169, 150000, 9999999};

    /// <summary>
    /// The z at which the next normal segment will be laid; it starts at -100 and grows by Width
    /// for each segment.
    /// </summary>
    private int Distance = -100;
    //Tunnel編號，目前為1
    private byte TunnelIndex = 1;
    //一開始不需要生成Tunnel
    private sbyte SceneIndex = -1;

    //開關
    public bool OpenVice = true;
    public bool OpenGold = true;
    public bool OpenItem = true;
    public bool OpenDashArea = true;
    public bool OpenVehicle = true;
    public bool OpenBlock = true;
    public bool OpenSpringBoard = true;
    public bool OpenGate = true;

    //冷卻時間長度
    private int Cold_Gold;

    private int Cold_Item;
    private int Cold_Block;
    private int Cold_DashArea;
    private int Cold_SpringBoard;
    private int Cold_Gate;

    //最後本次判斷的生成狀態
    private bool Gene_Item;
    private bool Gene_Block;
    private bool Gene_DashArea;
    private bool Gene_SpringBoard;
    private bool Gene_Gate;

    //每次判定間隔時間(結冰)
    private const byte Time_Gold = 2;

    private const byte Time_Item = 15;
    private const byte Time_Block = 12;
    private const byte Time_DashArea = 8;

    //需要大於等於SoltDistance
    private const byte Time_SpringBoard = 20;

    private const byte Time_Gate = 50;

    //改變度(降溫)
    private const byte Change_Gold = 100;

    private const byte Change_Item = 25;
    private const byte Change_Block = 15;
    private const byte Change_DashArea = 10;

    //需要大於等於SoltDistance
    private const byte Change_SpringBoard = 20;

    private const byte Change_Gate = 30;

    //地圖上的物件出現幾率(區間)
    public static int[] VehicleChange = {40, 100};

    //地圖左中右路線.
    public static int[] Ways = {-4, 0, 4};

    //產生空間生成幾率.
    private const float Rate = 0.5f;
    /// <summary>
    /// Length in z of one road segment, and the spacing between the lines passed to the Generate
    /// helpers.
    /// </summary>
    private const byte Width = 50;
    /// <summary>
    /// Lookahead: segments are laid until the cursor passes player z + 350, about seven segments
    /// ahead.
    /// </summary>
    private const short MaxDistance = 350;

    //產生黃金的路徑(高度固定).
    private const byte GoldCount = 5;
    private const byte GoldChange = 50;

    //產生載具額外手動判斷幾率設定.
    private const byte MoreCount = 1;
    private const byte VehicleMax = 10;

    //傳送門相關.
    public const int GateInit = -100000;

    /// <summary>
    /// Index into GateGoldPos for the next gate gold line; it starts at the middle entry and moves
    /// by at most one per segment.
    /// </summary>
    private int GateWay = 2;
    private Vector2[] GateGoldPos = {
        new Vector2(-2.25f, 1.6f), 
        new Vector2(-1.2f, 1.2f), 
        new Vector2(0f, 1f),
        new Vector2(1.2f, 1.2f), 
        new Vector2(2.25f, 1.6f)
    };

    void Start ()
    {
        Self = this;
        MotorTran = GameObject.FindGameObjectWithTag (Tag.Player).transform;
        control = MotorTran.GetComponent <MotorControl> ();
        player = MotorTran.GetComponent <Player> ();

        //初始關卡.
        Level = 1;
        //初始地圖冷卻時間長度.
        Cold_Gold = 2;
        Cold_Item = 15;
        Cold_Block = 24;
        Cold_DashArea = 16;
        Cold_SpringBoard = 40;
        // The gate cooldown grows with each gate placed: 50 here, then 100, 150 and so on after
        // each spawn.
        Cold_Gate = Time_Gate * (++GateCount);

        // Integer Random.Range excludes its upper bound, so one of the first five LevelType values
        // is picked.
        LevelCurrent = (LevelType)Random.Range (0, 5);
        LevelNext = LevelType.Null;
        DestineLevel = LevelType.Null;

        //初始停在Warp。
        OpenWarpGate = false;
        GateDistance = GateInit;

        // Polls every 0.5 s starting immediately, rather than every frame.
        InvokeRepeating ("CheckDistance", 0, 0.5f);
    }
	
    private void CheckDistance ()
    {
        if (isGenerate)
            return;
        
        // Only the player's forward z matters; OpenWarpGate picks which cursor is compared with
        // the 350-unit lookahead.
        float distane = MotorTran.position.z;
        //傳送門關卡模式 若距離大於生成距離，此隨機之路 產生地圖
        if (OpenWarpGate && (distane + MaxDistance) > GateDistance)//傳送門.
            StartCoroutine (GenerateGate (distane));
        else if (!OpenWarpGate && (distane + MaxDistance) > Distance)//闖關模式判斷.
            StartCoroutine (Generate (distane));
    }

    private IEnumerator Generate (float MoveDistance)
    {
        isGenerate = true;
        // Catches up in one run: if the player is far ahead, several segments are laid, one per
        // frame, until Distance passes the z sampled when the coroutine started plus 350.
        while ((MoveDistance + MaxDistance) > Distance)
        {
            // Runs before the scene is chosen, so a level switch triggered here already makes this
            // segment the tunnel entrance.
            ChangeLevel (MoveDistance);
            GameObject road = GenerateScene ();
            // Segments at or before z=0 (those at -100, -50 and 0) sit 0.01 higher than the rest.
            float y = (Distance <= 0) ? 0.01f : 0;
            road.transform.position = new Vector3 (0, y, Distance);
            road.SetActive (true);

            //副場景不需要生成場景物件。
            if (!isViceScene)
            {
                if (OpenGold) GenerateGold (Distance);
                if (OpenItem) GenerateItem (Distance);
                if (OpenBlock) GenerateRoadBlock (Distance);
                if (OpenDashArea) GenerateDashArea (Distance);
                if (OpenSpringBoard) GenerateSpringBoard (Distance);
                if (OpenVehicle) GenerateVehicle (Distance);
                if (OpenGate) GenerateGate (Distance);
            }

            // Checked on vice segments too, so a run of vice segments never skips a level's
            // station.
            GenerateStation (Distance);

            Distance += Width;
            yield return new WaitForEndOfFrame ();
        }
        isGenerate = false;
    }

    private IEnumerator GenerateGate (float MoveDistance)
    {
        isGenerate = true;
        // Same catch-up loop as Generate, but on GateDistance, with no level changes and only gate
        // gold placed.
        while ((MoveDistance + MaxDistance) > GateDistance)
        {
            GameObject road = GenerateScene ();
            road.transform.position = new Vector3 (0, 0, GateDistance);
            road.SetActive (true);
            GenerateGateGold (GateDistance);
            GateDistance += Width;
            yield return new WaitForEndOfFrame ();
        }
        isGenerate = false;
    }

    /// <summary>
    /// Finds the first threshold beyond the player's z; its index is the level the player is in.
    /// Only a higher index advances Level, so moving backwards never repeats a change. Example: at
    /// z=1600 the first larger threshold is 3225 at index 2, so Level goes from 1 to 2. Half the
    /// time the next type is rerolled (possibly to the same type), otherwise it is kept. A tunnel
    /// starts only when the type actually differs.
    /// </summary>
    private void ChangeLevel (float line)
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            if (Levels [i] > line)
            {
                //判斷是否已經超過指定關卡（以免走回頭路也重複變化關卡）
                if (i > Level)
                {
                    Level = i;
                    //決定下一關的關卡
                    if (Random.Range (0, 2) == 0)
                        LevelNext = (LevelType)Random.Range (0, 5);
                    else
                        LevelNext = LevelCurrent;
                    //Debug面板設定的關卡優先
                    if (DestineLevel != LevelType.Null)
                        LevelNext = DestineLevel;

                    //判斷是否為換關卡
                    if (LevelCurrent != LevelNext)
                    {
                        //啟動隧道模式
                        isChangeLevel = true;
                        // LevelCurrent stays Tunnel until GenerateScene finishes the tunnel and
                        // copies LevelNext in.
                        LevelCurrent = LevelType.Tunnel;

                        if (LevelChangeEvent != null)
                            LevelChangeEvent (true, LevelNext);
                    }
                }
                // The first larger threshold decides; later entries are never examined.
                break;
            }
        }
    }
    //產生路段生成場景
    private GameObject GenerateScene ()
    {
        string sceneName = null;
        //傳送門狀態
        if (OpenWarpGate)
        {
            // GateIndex is incremented before use and wraps to 0 past the last Universe scene, so
            // the names cycle through the numbered Universe segments.
            if (++GateIndex >= ResourceManager.GetSceneLength (LevelType.Universe.ToString ()))
                GateIndex = 0;

            sceneName = LevelType.Universe.ToString () + ResourceManager.Sign_Scene + (GateIndex + 1);
        }

        //隧道狀態.
        else if (isChangeLevel)
        {
            // Tunnel length after this segment: 50 gives the entrance, 100 to 450 the eight middle
            // pieces, 500 the exit, and 550 ends the tunnel.
            TunnelLength += Width;
            //隧道開頭
            if (TunnelLength == Width)
                sceneName = "Tunnel" + TunnelIndex + "_1";
            //隧道中間
            else if (TunnelLength < TunneMaxlLength)
                sceneName = "Tunnel" + TunnelIndex + "_2";
            //隧道結尾.
            else if (TunnelLength == TunneMaxlLength)
                sceneName = "Tunnel" + TunnelIndex + "_3";
            else
            {
                //關閉隧道狀態.
                isChangeLevel = false;
                LevelCurrent = LevelNext;
                TunnelLength = 0;
                TunnelIndex = (byte)Random.Range (1, 2);
                // The tunnel state is now cleared, so the recursive call takes the normal branch
                // and lays the new level's first segment in this same slot.
                return GenerateScene ();
            }
        }

        //標準遊戲模式路段.
        else
            sceneName = GetSceneName ();

        return PoolManager.GetObject (sceneName);
    }
    //取得路段名
    private string GetSceneName ()
    {
        // The level type name is the scene prefix. When it differs from the cached Scene, the
        // sequence restarts at the first segment and both segment counts are read again.
        string prefix = LevelCurrent.ToString ();
        //判斷是否為換關卡模式.
        if (prefix != Scene)
        {
            Scene = prefix;
            SceneIndex = -1;
            SceneLength = (byte)ResourceManager.GetSceneLength (Scene);
            SceneLengthVice = (byte)ResourceManager.GetSceneLength (Scene + ViceSuffix);
            //進入換關卡模式將關閉副關卡.
            isViceScene = false;
        }

        // SceneIndex is pre-incremented, so -1 yields the first segment. After the last normal
        // segment the index wraps to 0, and the vice run may begin.
        if (!isViceScene)
        {
            //當有一場景改變進入Vice模式.
            if (++SceneIndex >= SceneLength)
            {
                // A vice run needs all of the following: OpenVice, a MainAction other than
                // BeginRun, at least one vice segment, a Random.Range(0,100) roll of 0 to 10 (11
                // in 100), and less than 80% of the level done.
                SceneIndex = 0;
                //10%機率
                //副場景為0，則不判斷生成條件.
                //進度超過80%關閉副場景.
                if (OpenVice && control.MainAction != global::Action.BeginRun && SceneLengthVice > 0 && 
                    Random.Range (0, 100) <= ViceChange && (GetLevelPrecent () < ViceLimit))
                {
                    isViceScene = true;
                }
            }
        }
            
        //當有一場景改變進入了Vice關閉
        else if (++SceneIndex >= SceneLengthVice)
        {
            // After the last vice segment, play returns to normal segment 1, since the index is
            // already 0.
            SceneIndex = 0;
            isViceScene = false;
        }
            
        // Names are 1-based: with SceneIndex 2, a vice segment is named prefix + Vice + Sign_Scene
        // + 3.
        prefix = prefix + (isViceScene ? ViceSuffix : string.Empty) + ResourceManager.Sign_Scene + (SceneIndex + 1);

        return prefix;
    }

    public float GetLevelPrecent ()
    {
        // Returns the fraction of the current level's span the player has covered. Example: level
        // 2 spans 1500 to 3225, so at z=2000 the result is 500/1725 ≈ 0.29. The result falls
        // outside 0 to 1 when the player is outside the span.
        float levels = Levels [Level];
        int levelFront = Levels [Level - 1];
        float pos = MotorTran.position.z - levelFront;
        levels -= levelFront;
        return pos / levels;
    }

    //產生城鎮入處
    private void GenerateStation (int initLine)
    {
        // Places a station on the first segment line at or past the current level's end threshold,
        // once per level via StationIndex. Because lines run -100, -50, 0 and so on, level 1's
        // station lands at 1500 and level 2's at 3250.
        if (initLine >= Levels [Level] && StationIndex < Level)
        {
            StationIndex = Level;
            GameObject station = PoolManager.GetObject (ResourceManager.Station);
            station.transform.position = new Vector3 (0, 0, initLine);
            station.transform.Find ("Station").GetComponent<StationTrigger> ().isOver = false;
            station.SetActive (true);
        }
    }

    //產生載具
    private void GenerateVehicle (int initLine)
    {
        //判斷載具生成器，載具超過10個就不生成載具
        int vehicleCount = PoolManager.GetAllVehicle ().Count;
        // The cap counts every vehicle the pool reports, so no vehicle is added while 10 or more
        // exist.
        if (vehicleCount >= VehicleMax)
            return;

        // Maps a 0 to 99 roll onto a car count: 0 to 40 gives no cars, 41 to 99 gives one.
        int random = Random.Range (0, 100);
        //根據生成陣列設定組合生成車輛
        for (int i = 0; i < VehicleChange.Length; i++)
        {
            if (random <= VehicleChange [i])
            {
                random = i;
                break;
            }
        }

        // While JamTime is later than the current time, one or two more cars are added, for at
        // most three.
        bool isJam = JamTime > Time.time;

        if (isJam)
        {
            random++;
            random += Random.Range (0, 2);
        }

        //路線及位置清除
        System.Collections.Generic.List<string> record = new System.Collections.Generic.List<string> ();

        //隨機組合 左右線道 + 中間線道
        while (random > 0)
        {
            int indexPos = Random.Range (0, 3); //0=左邊,1=中間,2=右邊.
            // Each car gets a lane and an offset of 0, 10, 20 or 30 into the segment, and the key
            // set keeps two cars out of the same slot. There are 12 slots (8 during BeginRun,
            // which uses the outer lanes only) and at most three cars, so the loop always finds
            // room.
            int initz = initLine + Random.Range (0, 4) * 10;     //0=0m ~ 3=30m.
            if (control.MainAction == global::Action.BeginRun)
            {
                indexPos = Random.Range (0, 2) == 0 ? 0 : 2;
            }
            string key = indexPos + "-" + initz;
            //判斷該線道及位置若尚無車輛就生成.
            if (!record.Contains (key))
            {
                record.Add (key);

                string path = ResourceManager.Vehicle + ResourceManager.Sign_Vehicle + Random.Range (0, ResourceManager.VehiclesObj.Length);
                GameObject car = PoolManager.GetObject (path);

                Vehicle car_script = car.GetComponent <Vehicle> ();

                // Jam and BeginRun cars pass an extra 0 to Init; other cars use Init's default.
                if (isJam || control.MainAction == global::Action.BeginRun)
                {
                    car_script.Init (indexPos, initz, 0);
                }
                else
                {
                    car_script.Init (indexPos, initz);
                }
                random--;
            }
        }
    }

    //產生黃金
    private void GenerateGold (int initLine)
    {
        // The cooldown counts segments. It keeps going negative while rolls fail, so every later
        // segment retries.
        if ((--Cold_Gold) > 0)
            return;

        int random = Random.Range (0, 100);

        int pos = -1;

        //金幣5個
        GoldChangeSum += GoldChange;
        // The chance builds up: the first eligible roll succeeds if the 0 to 99 value is at most
        // 50, and after a failure the sum is 100, which always succeeds.
        if (GoldChangeSum >= random)
        {
            GoldChangeSum = 0;
            Cold_Gold = Time_Gold;

            //隨機產生左中右位置
            pos = Ways [Random.Range (0, 3)];
            // Five coins, 5 units apart, start 0 or 10 into the segment in a single lane.
            int initz = initLine + Random.Range (0, 2) * 10;
            for (int i = 0; i < GoldCount; i++)
            {
                GameObject gold = PoolManager.GetObject (ResourceManager.Gold);
                gold.transform.position = new Vector3 (pos, 0.5f, initz + i * 5);
                gold.transform.rotation = Quaternion.Euler (0, 0, 0);
                gold.SetActive (true);
            }
        }

		//磚塊.
		GoldBrickChangeSum ++;
		// The brick chance also builds: the count of segments since the last brick is compared
		// with a 0 to 199 roll, checked only on segments past the gold cooldown.
		if (GoldBrickChangeSum >= Random.Range (0, 200))
		{
			GoldBrickChangeSum = 0;
			int pos2 = Ways [Random.Range (0, 3)];
			// Keeps the brick out of the gold lane. When no gold was placed, pos is -1, which
			// matches no lane, so the loop ends at once.
			while (pos == pos2)
			{
				pos2 = Ways [Random.Range (0, 3)];
			}
			GameObject gold = null;
			// Size odds: 50% small, 30% normal, 20% big.
			random = Random.Range (0, 100);
			if (random < 50)
			{
				gold = PoolManager.GetObject (ResourceManager.GoldBrickSmall);
			}
			else if (random < 80)
			{
				gold = PoolManager.GetObject (ResourceManager.GoldBrick);
			}
			else
			{
				gold = PoolManager.GetObject (ResourceManager.GoldBrickBig);
			}

			gold.transform.position = new Vector3 (pos2, 0.3f, initLine + 20);
			gold.transform.rotation = Quaternion.Euler (0, 0, 0);
			gold.SetActive (true);
		}
	}

    //產生道具.
	private void GenerateItem(int initLine)
	{
		// Cold_Item is decremented before the tunnel test, so the cooldown still runs down inside
		// a tunnel, and items are simply skipped there.
		if ((--Cold_Item) > 0 || isChangeLevel) return;

		int random = Random.Range(0, 25);

        // A 1 in 25 chance per eligible segment. The flag keeps the last roll and is read by
        // GenerateGate.
        Gene_Item = random == 0;

        if(Gene_Item)
        {
			int pos = Ways [Random.Range (0, 3)];
			// Offset 0 to 40 into the segment, in steps of 5.
			int initz = initLine + Random.Range (0, 9) * 5;
			GameObject item = PoolManager.GetObject(ResourceManager.RandomItem);
            //位置左中右
			item.transform.position = new Vector3 (pos, 0.5f, initz);
			item.transform.rotation = Quaternion.Euler (0, 0, 0);
			item.SetActive (true);
			Cold_Item = Time_Item;
		}
	}

	//產生路障.
	private void GenerateRoadBlock(int initLine)
	{
		// Unlike the other obstacles, blocks are also rolled during a tunnel, at 1 in 15 once the
		// cooldown ends.
		if((--Cold_Block) > 0) return;

		int random = Random.Range(0, 15);

        Gene_Block = random == 0;

        if(Gene_Block)
        {
			int pos = Ways [Random.Range (0, 3)];
			int initz = initLine + 30;
			for (int i = 0, time = 4; i < time; i++)
			{
			    // Four blocks one unit apart, centred on the lane: x runs from lane-1.5 to
			    // lane+1.5, 30 into the segment.
			    Vector3 offset = new Vector3(pos - 1.5f + i, 0.2f, initz);

			    GameObject block = PoolManager.GetObject(ResourceManager.RoadBlock);
			    block.transform.position = offset;
			    block.transform.rotation = Quaternion.identity;
			    // Velocity is zeroed so a reused block starts at rest.
			    block.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
			    block.SetActive(true);
			}
			
			Cold_Block = Time_Block;
		}
	}

	//產生加速區.
	private void GenerateDashArea(int initLine)
	{
		if((--Cold_DashArea) > 0 || isChangeLevel) return;

		int random = Random.Range(0, 10);

        // Skipped when the last block roll succeeded. Generate calls the block helper first, so on
        // a segment where both roll, the flag is current.
        Gene_DashArea = (random == 0) && !Gene_Block;

        if(Gene_DashArea)
        {
			GameObject dash = PoolManager.GetObject(ResourceManager.DashArea);
			dash.transform.position = new Vector3 (Ways [Random.Range (0, 3)], 0.2f, initLine + 20);
			dash.transform.rotation = Quaternion.Euler (0, 0, 0);
			dash.SetActive (true);

			Cold_DashArea = Time_DashArea;
		}
	}

	//產生彈跳板.
	private void GenerateSpringBoard(int initLine)
	{
		if((--Cold_SpringBoard) > 0 || isChangeLevel) return;

		// A 1 in 20 chance, rejected when the last block or dash roll succeeded.
		int random = Random.Range(0, 20);

        //絕對不會在加速區或道路阻擋之上.
        Gene_SpringBoard = (random == 0) && !Gene_Block && !Gene_DashArea;

        if(Gene_SpringBoard)
        {
			GameObject board = PoolManager.GetObject(ResourceManager.SpringBoard);
			int pos = Ways [Random.Range (0, 3)];
			board.transform.position = new Vector3(pos, 0.2f, initLine + 30);
			board.transform.rotation = Quaternion.Euler(0, 0, 0);
			board.SetActive(true);

			//生成一條金幣線讓彈簧容易獲得。
			int initz = initLine + 30;
			// Ten coins rising 0.45 per 5 units along the board's lane: the first is at height
			// 1.85 and 35 into the segment, the last at 5.9 and 80 in.
			float highz = 1.4f;
			for(int i = 0, time = 10; i < time; i++)
			{
				initz += 5;
				highz += 0.45f;
				GameObject gold = PoolManager.GetObject(ResourceManager.Gold);
				gold.transform.position = new Vector3(pos, highz, initz);
				gold.transform.rotation = Quaternion.Euler(0, 0, 0);
				gold.SetActive(true);
			}

			// The next springboard can be rolled only after 20 more segments.
			Cold_SpringBoard = Time_SpringBoard;
		}
	}

	//產生傳送門.
	private void GenerateGate(int initLine)
	{
		if((--Cold_Gate) > 0 || isChangeLevel) return;

		// A 1 in 30 chance once the cooldown allows, rejected when the last item or springboard
		// roll succeeded.
		int random = Random.Range(0, 30);

        //絕對不會在道具或彈跳版之上.
		Gene_Gate = (random == 0) && !Gene_Item && !Gene_SpringBoard;

        if(Gene_Gate)
        {
			GameObject gate = PoolManager.GetObject(ResourceManager.WarpGate);
			int pos = Ways [Random.Range (0, 3)];
			gate.transform.position = new Vector3 (pos, 0.2f, initLine + 30);
			gate.transform.rotation = Quaternion.Euler (0, 0, 0);
			gate.SetActive (true);
			Cold_Gate = Time_Gate * (++GateCount);
		}
	}

	private void GenerateGateGold(int initLine)
	{
		// A random walk of -1, 0 or +1 steps. Stepping past either end bounces back one, so 5
		// becomes 3 and -1 becomes 1.
		GateWay += Random.Range (-1, 2);
		if (GateWay > 4) GateWay = 3;
		if (GateWay < 0) GateWay = 1;
		Vector2 pos = GateGoldPos [GateWay];

		// i steps by 10 (GoldCount * 2) while below 50, giving coins at 0, 10, 20, 30 and 40 at
		// the chosen arc point.
		for (int i = 0; i < Width; i += GoldCount * 2)
		{
			GameObject gate = PoolManager.GetObject(ResourceManager.GateGold);
			// A null from the pool just skips that coin.
			if (gate != null)
			{
				gate.transform.position = new Vector3 (pos.x, pos.y, initLine + i);
				gate.transform.rotation = Quaternion.identity;
				gate.SetActive (true);
			}
		}
	}
	//目前關卡進度文字
	public string GetLevelStr()
	{
		// Example: at level 2 this returns 1500-3225.
		return string.Format ("{0}-{1}", Levels [Level - 1], Levels [Level]);
	}
}
